/*
 * A control with a settable caption that can be cleared.
 */
using System.Runtime.InteropServices;

namespace CYNOVIO.Controls
{
    [ComVisible(true)]
    public interface IfcCaptionCtrl
    {
        string Caption
        {
            get;
            set;
        }


        void Clear();
    }
}
