using System.Runtime.InteropServices; // ComVisibleAttribute

using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;

namespace CYNOVIO.Controls
{
    /// <summary>
    /// This class provides some additional functionality to the default
    /// image combo box editor that is used in data tables.
    /// </summary>
    [ComVisible(true)]
    public class CYNOVIO_ImageComboBoxEditor : RepositoryItemImageComboBox
    {
        public CYNOVIO_ImageComboBoxEditor()
        {
        }

        /// <summary>
        /// This property retrieves/sets, if the displayed image has to be
        /// centered or not.
        /// </summary>
        public bool CenterImage
        {
            // Any alignment other than Center reads as false. Setting false resets to Default
            // rather than to the previous alignment.
            get
            {
                return (HorzAlignment.Center == this.GlyphAlignment);
            }
            set
            {
                if (true == value)
                {
                    this.GlyphAlignment = HorzAlignment.Center;
                }
                else
                {
                    this.GlyphAlignment = HorzAlignment.Default;
                }
            }
        }
    }
}
