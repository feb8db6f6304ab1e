using System;
using System.Windows.Forms;
using System.Runtime.InteropServices; // ComVisibleAttribute

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls; // TextEditStyles
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;

namespace CYNOVIO.Controls
{
    /// <summary>
    /// This class provides some additional functionality to the default
    /// combo box editor that is used in data tables.
    /// </summary>
    [ComVisible(true)]
    public class CYNOVIO_ComboBoxEditor : RepositoryItemComboBox
    {
        /// <summary>
        /// This constructor sets the default values to some global settings
        /// that can be controlled for all combo boxes editors.
        /// </summary>
        public CYNOVIO_ComboBoxEditor()
        {
            // The hidden text editor means a value can only be chosen from the list, not typed.
            this.BeginUpdate();
            this.TextEditStyle = TextEditStyles.HideTextEditor;
            base.EditValueChanged += new EventHandler(OnEditValueChanged);
            this.EndUpdate();
        }

        /// <summary>
        /// The finalizer runs only after the object is already unreachable, so this unsubscription
        /// does not affect the subscription's lifetime.
        /// </summary>
        ~CYNOVIO_ComboBoxEditor()
        {
            base.EditValueChanged -= new EventHandler(OnEditValueChanged);
        } // CYNOVIO_ComboBoxEditor

        /// <summary>
        /// This event handler handles our special problems with the
        /// comboboxes.
        /// </summary>
        private void OnEditValueChanged(object sender, EventArgs e)
        {
            // All Rating fields have special handling in order to
            // fix a General, reproducable, hit-or-miss repaint issue 
            // found when opening, closing, and opening a comboBox editor 
            // on a grid view in edit mode. 

            // bug with close/open - missing refresh
            // (in case of long grids we must not do it for updating the
            // whole grid because the execution is too slow.
            // Instead we do the update only for the control that owns
            // the edit box and its parent control

            // the Editor shall call its own parent (actually the grid that
            // contains this editor) and shall close the Editor explicitly.
            // This will not invoke too much overhead, 
            // but will cover all accidental repaint issues.

            Control oSource = sender as Control;
            // Only an editor whose direct parent is a GridControl is closed. Editors inside other
            // containers are left open.
            if (null != oSource)
            {
                GridControl oGridControl = oSource.Parent as GridControl;
                if (null != oGridControl)
                {
                    if (null != oGridControl.MainView
                        && true == oGridControl.MainView.IsEditing)
                    {
                        // Closing only the active editor of this grid avoids refreshing the whole
                        // grid, which is slow for long grids.
                        oGridControl.MainView.CloseEditor();
                    }
                }
            } // if (sender is Control)
        }

    }
}
