/*
 * Three colours for field validation state, numbered 0 to 2 in the order written.
 */
using System.Runtime.InteropServices;

namespace CYNOVIO.Controls
{
    [ComVisible(true)]
    public enum FieldValidationType
    {
        WHITE,
        YELLOW,
        RED
    }
}
