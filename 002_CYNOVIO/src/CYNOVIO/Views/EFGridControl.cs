/*
 * Shows a project's factors in a DevExpress-based grid whose columns are chosen by a layout value,
 * and computes most cells on demand from each factor's extension and QQS record for the project's
 * current period rather than from bound properties. UpdateFilter collects the factors of the
 * selected types from the working project, optionally keeps only those with an extension or a QQS
 * record for that period, and assigns the result as the data source. Setting ColumnLayout rebuilds
 * the columns; the grid then asks OnGetVirtualCellValue for each virtual cell and passes edits to
 * OnSetVirtualCellValue, which writes into the factor, its extension or its record. Toggling a
 * check column restarts a short timer whose tick closes the open editor, so the toggle takes
 * effect without the user leaving the cell. ShowDetails opens a details dialog for the focused
 * factor's record, and WorkingProject falls back to the parent control's project when none was
 * assigned.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;

using System.Drawing; 
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using System.Runtime.InteropServices;
using DevExpress.XtraGrid.Columns;
using CYNOVIO.Controls;
using CYNOVIO.Data;

namespace CYNOVIO.Views
{ 
	/// <summary>
	/// Grid of Factor rows. Column state lives in m_eColumnLayout plus the flags SetColumnLayout
	/// reads; row state is whatever UpdateFilter last assigned as DataSource. Every virtual value
	/// is resolved against WorkingProject.CurrentPeriod at the moment the grid asks for it, so
	/// displayed values follow the current period on the next repaint, while the set of rows
	/// changes only when UpdateFilter runs again.
	/// </summary>
	[ComVisible(true)] 
	public class EFGridControl : CYNOVIO_GridControl
    {
        /// <summary>
        /// Selects the column set SetColumnLayout builds. Basic and All show LID, Name, a used flag
        /// and Definition; QQS and QQSPlus show the quantity, quality and systematics values of
        /// each factor's QQS record.
        /// </summary>
        public enum ColumnLayoutType
        {
            /// <summary>
            /// Has no case in SetColumnLayout, so choosing it leaves the grid with no columns at
            /// all.
            /// </summary>
            None,
            /// <summary>
            /// LID is bound directly to the LogicalID property and cannot be edited, so the factor
            /// type cannot be changed in this layout.
            /// </summary>
            Basic,
            /// <summary>
            /// Shows flags, Ist values and smileys, but no Soll columns.
            /// </summary>
            QQS,
            /// <summary>
            /// Like QQS, but also adds the three Soll columns and makes ShowDetails ask the dialog
            /// to show all values.
            /// </summary>
            QQSPlus,
            /// <summary>
            /// Like Basic, but LID is a virtual column edited through FactorTypeEditor, so an edit
            /// there changes the factor's type.
            /// </summary>
            All
        }

        /// <summary>
        /// Rating images loaded from resources in InitializeComponent; QQSRatingEditor maps BAD,
        /// MEDIUM and GOOD to the images at indexes 0, 1 and 2 of this list.
        /// </summary>
        private System.Windows.Forms.ImageList m_aQQSRatingImages;

        #region --- Properties ---

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// When true, AddFactorsFromCollection keeps only factors for which ExtensionForPeriod with
        /// the current period and true returns an extension.
        /// </summary>
        private bool m_bNeedExtension;

        /// <summary>
        /// When true, AddFactorsFromCollection keeps only factors that have a QQS record for the
        /// current period.
        /// </summary>
        private bool m_bNeedQQSRecord;
        
        /// <summary>
        /// Created on the first read of QQSRatingEditor and shared by all three smiley columns.
        /// </summary>
        private CYNOVIO_ImageComboBoxEditor m_oQQSRatingEditor;

        /// <summary>
        /// Created on the first read of FactorTypeEditor; the PossibleTypes setter refills its
        /// items once it exists.
        /// </summary>
        private CYNOVIO_ComboBoxEditor m_oFactorTypeEditor;

        #endregion
		
		#region --- Privates ---
		
        /// <summary>
        /// Selected factor-type items; an empty list makes UpdateFilter fall back to PossibleTypes.
        /// </summary>
        private System.Collections.IList m_aFilter = new System.Collections.ArrayList();

        /// <summary>
        /// Copy of the combo items for every factor type; it feeds both the type editor's items and
        /// UpdateFilter's fallback when Filter is empty.
        /// </summary>
        private System.Collections.IList m_aPossibleTypes = new System.Collections.ArrayList(ComboBoxItems.CBIFactorTypes);

        /// <summary>
        /// Passed to Project.FactorsByType by UpdateFilter.
        /// </summary>
        private bool m_bShowOnlyActiveFactors;

        /// <summary>
        /// Current layout; only assignment through ColumnLayout rebuilds the columns.
        /// </summary>
        private EFGridControl.ColumnLayoutType m_eColumnLayout;

        /// <summary>
        /// Whether the Soll columns are added; SetColumnLayout overwrites it for the QQS layouts,
        /// so it is true only for QQSPlus when read.
        /// </summary>
        private bool m_bShowToBe;

        /// <summary>
        /// Whether the Qn?, Ql? and S? flag columns are added; SetColumnLayout assigns it from the
        /// EditableLists setting just before reading it, so this initial true is never what
        /// decides.
        /// </summary>
        private bool m_bShowUsed = true;

        private const bool m_bShowAsIs = true;

        /// <summary>
        /// Editability of the LID column in the QQS layouts; read only when SetColumnLayout runs.
        /// </summary>
        private bool m_bTypeEditable;

        private const bool m_bShowSmiley = true;

        /// <summary>
        /// One-shot 40 ms timer: OnCellValueChanging restarts it and OnUpdateRowTimer stops it on
        /// its first tick.
        /// </summary>
        private System.Windows.Forms.Timer m_oUpdateRowTimer;

        /// <summary>
        /// Explicitly assigned project; while null, WorkingProject looks up the parent's project on
        /// every read.
        /// </summary>
        private Project m_oWorkingProject;

        /// <summary>
        /// Field name of the virtual LID column; OnGetVirtualCellValue answers it with the factor's
        /// LogicalID and OnSetVirtualCellValue treats an edit of it as a type change.
        /// </summary>
        private const string csVirtLogicalID = "virtLogicalID";

		#endregion

		#region --- Ctor / Dtor ---

		/// <summary>
		/// Default constructor 
		/// </summary>
		public EFGridControl()
		{
			// Required for Win Form Designer support 
			m_bShowToBe = false;            
			// Creates the image list and timer and wires the grid events, so the handlers below
			// are active from construction onwards.
			InitializeComponent();

            // The caption colour is read from configuration once, at construction.
            CaptionColor = WELVAVEX.Configuration.Config.Colors.FactorList;
        }


		#endregion

        #region --- Properties ---

        /// <summary>
        /// Plain flag with no side effect; its effect shows only after the next UpdateFilter call.
        /// </summary>
        public bool ShowOnlyActiveFactors
        {
            get
            {
                return m_bShowOnlyActiveFactors;
            }
            set
            {
                m_bShowOnlyActiveFactors = value;
            }
        }

        #endregion

        #region --- Methods ---

        #region -> Private

		/// <summary>
		/// This method is called from the constructor to initialize the control.
		/// It sets the visual aspects of the control. 
		/// Do not add initializations of component 
		/// into it or one of its called methods; add it 
		/// either to the constructor (before 'InitializeComponent()') 
		/// or instead of 'Init...()' methods instead.  
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EFGridControl));
            this.m_aQQSRatingImages = new System.Windows.Forms.ImageList();
            this.m_oUpdateRowTimer = new System.Windows.Forms.Timer();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // m_aQQSRatingImages
            // 
            this.m_aQQSRatingImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_aQQSRatingImages.ImageStream")));
            this.m_aQQSRatingImages.TransparentColor = System.Drawing.Color.Transparent;
            this.m_aQQSRatingImages.Images.SetKeyName(0, "");
            this.m_aQQSRatingImages.Images.SetKeyName(1, "");
            this.m_aQQSRatingImages.Images.SetKeyName(2, "");
            this.m_aQQSRatingImages.Images.SetKeyName(3, "");
            this.m_oUpdateRowTimer.Interval = 40;
            this.m_oUpdateRowTimer.Tick += new System.EventHandler(this.OnUpdateRowTimer);
            // 
            // EFGridControl
            // 
            this.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("EFGridControl.Appearance.BorderColor")));
            this.Appearance.Options.UseBorderColor = true;
            resources.ApplyResources(this, "$this");
            this.Name = "EFGridControl";
            this.StartingCellEditor += new System.ComponentModel.CancelEventHandler(this.OnStartingCellEditor);
            this.GetVirtualCellValue += new CYNOVIO.Controls.GetSetVirtualValueEventHandler(this.OnGetVirtualCellValue);
            this.SetVirtualCellValue += new CYNOVIO.Controls.GetSetVirtualValueEventHandler(this.OnSetVirtualCellValue);
            this.CellValueChanged += new CYNOVIO.Controls.CellValueChangedEventHandler(this.OnCellValueChanged);
            this.CellValueChanging += new CYNOVIO.Controls.CellValueChangedEventHandler(this.OnCellValueChanging);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
		}


		/// <summary>
        /// Sets the columns of the grid
		/// </summary>
		protected void SetColumnLayout()
		{
		    // Rebuilds every column from scratch between BeginUpdate and EndUpdate. The
		    // editability of most columns follows the ExpertMode EditableLists setting as read
		    // now, so a later change of that setting needs another rebuild. Exceptions are logged.
		    try
			{
                BeginUpdate();
                // Clearing first means a repeated call with the same layout still leaves exactly
                // one set of columns.
                Columns.Clear();
				// None matches no case, so the grid keeps no columns.
				switch (m_eColumnLayout)
				{

                    case ColumnLayoutType.All:
                     {
                        // Virtual LID column: its value comes from OnGetVirtualCellValue, and a
                        // value picked in FactorTypeEditor reaches OnSetVirtualCellValue as a type
                        // change for the row.
                        CYNOVIO_GridControlColumn oFactIDSortableColumn = new CYNOVIO_GridControlColumn();
                        oFactIDSortableColumn.Caption = cs20.S20057;        // LID
                        oFactIDSortableColumn.Fieldname = csVirtLogicalID;
                        oFactIDSortableColumn.Editable = true;
                        oFactIDSortableColumn.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
						oFactIDSortableColumn.IsVirtualColumn = true;
						oFactIDSortableColumn.VirtualType = typeof(FactorType);
						oFactIDSortableColumn.Editor = FactorTypeEditor;

                        // Name is bound directly to the factor property and can be edited only
                        // when EditableLists is on.
                        CYNOVIO_GridControlColumn oFactNameColumn = new CYNOVIO_GridControlColumn();
                        oFactNameColumn.Caption = cs20.S20058;            // Name
                        oFactNameColumn.Fieldname = "Name";
                        oFactNameColumn.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;

                        oFactNameColumn.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;

                        // A? is virtual: it reads true when the factor has an extension for the
                        // current period, and ticking it reactivates or creates one in
                        // OnSetVirtualCellValue.
                        CYNOVIO_GridControlColumn oFactUsedColumn = new CYNOVIO_GridControlColumn();
                        oFactUsedColumn.Caption = cs20.S20060;            // Used?
                        oFactUsedColumn.Fieldname = "A?";
                        oFactUsedColumn.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
						oFactUsedColumn.IsVirtualColumn = true;
						oFactUsedColumn.VirtualType = typeof(bool);
                        // The check editor is built with the column's own editability, so it is
                        // read-only whenever EditableLists is off.
                        oFactUsedColumn.ColumnEdit = CYNOVIO_GridControlColumn.DefaultCheckEditor(oFactUsedColumn.Editable);
                        oFactUsedColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        oFactUsedColumn.AppearanceHeader.Options.UseTextOptions = true;

                        // Definition is read-only and fills the remaining width; its text comes
                        // from the factor's extension for the current period.
                        CYNOVIO_GridControlColumn oDefinitionColumn = new CYNOVIO_GridControlColumn();
                        oDefinitionColumn.Caption = cs20.S20062;           // Definition
                        oDefinitionColumn.Fieldname = "Definition";
                        oDefinitionColumn.Editable = false;
						oDefinitionColumn.IsVirtualColumn = true;
						oDefinitionColumn.VirtualType = typeof(string);
                        oDefinitionColumn.IsFillColumn = true;

                        AddColumn(oFactIDSortableColumn);
                        AddColumn(oFactNameColumn);
                        AddColumn(oFactUsedColumn);
                        AddColumn(oDefinitionColumn);
                        AddLastColumn(true, false);
					} break;
                    // Same four columns as All, except that LID binds straight to LogicalID and is
                    // not editable.
                    case ColumnLayoutType.Basic:
                    {
                        CYNOVIO_GridControlColumn oFactIDSortableColumn = new CYNOVIO_GridControlColumn();
                        oFactIDSortableColumn.Caption = cs20.S20057;        // LID
                        oFactIDSortableColumn.Fieldname = "LogicalID";
                        oFactIDSortableColumn.Editable = false;
                        oFactIDSortableColumn.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;

                        CYNOVIO_GridControlColumn oFactNameColumn = new CYNOVIO_GridControlColumn();
                        oFactNameColumn.Caption = cs20.S20058;            // Name
                        oFactNameColumn.Fieldname = "Name";
                        oFactNameColumn.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;

                        oFactNameColumn.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;

                        CYNOVIO_GridControlColumn oFactUsedColumn = new CYNOVIO_GridControlColumn();
                        oFactUsedColumn.Caption = cs20.S20060;            // Used?
                        oFactUsedColumn.Fieldname = "A?";
                        oFactUsedColumn.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
						oFactUsedColumn.IsVirtualColumn = true;
						oFactUsedColumn.VirtualType = typeof(bool);
                        oFactUsedColumn.ColumnEdit = CYNOVIO_GridControlColumn.DefaultCheckEditor(oFactUsedColumn.Editable);
                        oFactUsedColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        oFactUsedColumn.AppearanceHeader.Options.UseTextOptions = true;

                        CYNOVIO_GridControlColumn oDefinitionColumn = new CYNOVIO_GridControlColumn();
                        oDefinitionColumn.Caption = cs20.S20062;           // Definition
                        oDefinitionColumn.Fieldname = "Definition";
                        oDefinitionColumn.Editable = false;
						oDefinitionColumn.IsVirtualColumn = true;
						oDefinitionColumn.VirtualType = typeof(string);
                        oDefinitionColumn.IsFillColumn = true;

                        AddColumn(oFactIDSortableColumn);
                        AddColumn(oFactNameColumn);
                        AddColumn(oFactUsedColumn);
                        AddColumn(oDefinitionColumn);
                        AddLastColumn(true, false);
                    } break;
                    case ColumnLayoutType.QQS:
                    case ColumnLayoutType.QQSPlus:
                    {
                        // Derived on each rebuild: QQSPlus shows the Soll columns, QQS hides them.
                        m_bShowToBe = (ColumnLayoutType.QQSPlus == m_eColumnLayout);
                        // The three flag columns appear only where they can also be edited.
                        m_bShowUsed = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;

                        CYNOVIO_GridControlColumn oFactIDSortableColumn = new CYNOVIO_GridControlColumn();
                        oFactIDSortableColumn.Caption = cs20.S20057;        // LID
                        oFactIDSortableColumn.Fieldname = csVirtLogicalID;
                        // TypeEditable decides whether the factor type can be changed from these
                        // layouts; unlike All, the virtual type of the column here is string.
                        oFactIDSortableColumn.Editable = m_bTypeEditable;
                        oFactIDSortableColumn.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
						oFactIDSortableColumn.IsVirtualColumn = true;
						oFactIDSortableColumn.VirtualType = typeof(string);
						oFactIDSortableColumn.Editor = FactorTypeEditor;

                        CYNOVIO_GridControlColumn oFactNameColumn = new CYNOVIO_GridControlColumn();
                        oFactNameColumn.Caption = cs20.S20058;            // Name
                        oFactNameColumn.Fieldname = "Name";
						// Name is read-only in the QQS layouts whatever the expert setting.
						oFactNameColumn.Editable = false;

                        oFactNameColumn.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;

                        // Each flag column decides per factor whether the matching Ist, Soll and
                        // smiley cells show values; see OnGetVirtualCellValue.
                        CYNOVIO_GridControlColumn oQuantUsedColumn = new CYNOVIO_GridControlColumn();
                        oQuantUsedColumn.Caption = cs20.S20075;            // Qn?
                        oQuantUsedColumn.Fieldname = "Qn?";
                        oQuantUsedColumn.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
                        oQuantUsedColumn.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
						oQuantUsedColumn.IsVirtualColumn = true;
						oQuantUsedColumn.VirtualType = typeof(bool);
                        oQuantUsedColumn.ColumnEdit = CYNOVIO_GridControlColumn.DefaultCheckEditor(oQuantUsedColumn.Editable);
                        oQuantUsedColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        oQuantUsedColumn.AppearanceHeader.Options.UseTextOptions = true;

                        CYNOVIO_GridControlColumn oQualUsedColumn = new CYNOVIO_GridControlColumn();
                        oQualUsedColumn.Caption = cs20.S20077;            // Ql?
                        oQualUsedColumn.Fieldname = "Ql?";
                        oQualUsedColumn.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
                        oQualUsedColumn.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
                        oQualUsedColumn.IsVirtualColumn = true;
                        oQualUsedColumn.VirtualType = typeof(bool);
                        oQualUsedColumn.ColumnEdit = CYNOVIO_GridControlColumn.DefaultCheckEditor(oQualUsedColumn.Editable);
                        oQualUsedColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        oQualUsedColumn.AppearanceHeader.Options.UseTextOptions = true;

                        CYNOVIO_GridControlColumn oSysUsedColumn = new CYNOVIO_GridControlColumn();
                        oSysUsedColumn.Caption = cs20.S20079;            // S?
                        oSysUsedColumn.Fieldname = "S?";
                        oSysUsedColumn.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
                        oSysUsedColumn.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
                        oSysUsedColumn.IsVirtualColumn = true;
                        oSysUsedColumn.VirtualType = typeof(bool);
                        oSysUsedColumn.ColumnEdit = CYNOVIO_GridControlColumn.DefaultCheckEditor(oSysUsedColumn.Editable);
                        oSysUsedColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        oSysUsedColumn.AppearanceHeader.Options.UseTextOptions = true;

                        // Ist and Soll columns are right-aligned integers checked by a range
                        // validator from 0 to 120, and are edited only when EditableLists is on.
                        CYNOVIO_GridControlColumn oQuantAsIsColumn = new CYNOVIO_GridControlColumn();
                        oQuantAsIsColumn.Caption = cs20.S20081;            // Qn-Ist
                        oQuantAsIsColumn.Fieldname = "Qn-Ist";
                        oQuantAsIsColumn.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
                        oQuantAsIsColumn.Validator = new CYNOVIO_IntRangeValidator(0, 120, true);
                        oQuantAsIsColumn.IsVirtualColumn = true;
                        oQuantAsIsColumn.VirtualType = typeof(int);
                        oQuantAsIsColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        oQuantAsIsColumn.AppearanceHeader.Options.UseTextOptions = true;
                        oQuantAsIsColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        oQuantAsIsColumn.AppearanceCell.Options.UseTextOptions = true;

                        // Smiley columns are never editable; they show the record's rating as an
                        // image through QQSRatingEditor.
                        CYNOVIO_GridControlColumn oQuantSmileyColumn = new CYNOVIO_GridControlColumn();
                        oQuantSmileyColumn.Caption = ".";
                        oQuantSmileyColumn.Fieldname = "Qn-Smiley";
                        oQuantSmileyColumn.Editable = false;
                        oQuantSmileyColumn.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
                        oQuantSmileyColumn.IsVirtualColumn = true;
                        oQuantSmileyColumn.VirtualType = typeof(QQSRating);
                        oQuantSmileyColumn.Editor = QQSRatingEditor;
                        oQuantSmileyColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        oQuantSmileyColumn.AppearanceHeader.Options.UseTextOptions = true;
                        oQuantSmileyColumn.ImageAlignment = System.Drawing.StringAlignment.Center;
                        oQuantSmileyColumn.ImageIndex = 0;

                        CYNOVIO_GridControlColumn oQuantToBeColumn = new CYNOVIO_GridControlColumn();
                        oQuantToBeColumn.Caption = cs20.S20084;            // Qn-Soll
                        oQuantToBeColumn.Fieldname = "Qn-Soll";
                        oQuantToBeColumn.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
                        oQuantToBeColumn.Validator = new CYNOVIO_IntRangeValidator(0, 120, true);
                        oQuantToBeColumn.IsVirtualColumn = true;
                        oQuantToBeColumn.VirtualType = typeof(int);
                        oQuantToBeColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        oQuantToBeColumn.AppearanceHeader.Options.UseTextOptions = true;
                        oQuantToBeColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        oQuantToBeColumn.AppearanceCell.Options.UseTextOptions = true;

                        CYNOVIO_GridControlColumn oQualAsIsColumn = new CYNOVIO_GridControlColumn();
                        oQualAsIsColumn.Caption = cs20.S20086;            // Ql-Ist
                        oQualAsIsColumn.Fieldname = "Ql-Ist";
                        oQualAsIsColumn.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
                        oQualAsIsColumn.Validator = new CYNOVIO_IntRangeValidator(0, 120, true);
                        oQualAsIsColumn.IsVirtualColumn = true;
                        oQualAsIsColumn.VirtualType = typeof(int);
                        oQualAsIsColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        oQualAsIsColumn.AppearanceHeader.Options.UseTextOptions = true;
                        oQualAsIsColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        oQualAsIsColumn.AppearanceCell.Options.UseTextOptions = true;

                        CYNOVIO_GridControlColumn oQualSmileyColumn = new CYNOVIO_GridControlColumn();
                        oQualSmileyColumn.Caption = ".";
                        oQualSmileyColumn.Fieldname = "Ql-Smiley";
                        oQualSmileyColumn.Editable = false;
                        oQualSmileyColumn.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
                        oQualSmileyColumn.IsVirtualColumn = true;
                        oQualSmileyColumn.VirtualType = typeof(CYNOVIO.Data.QQSRating);
                        oQualSmileyColumn.Editor = QQSRatingEditor;
                        oQualSmileyColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        oQualSmileyColumn.AppearanceHeader.Options.UseTextOptions = true;
                        oQualSmileyColumn.ImageAlignment = System.Drawing.StringAlignment.Center;
                        oQualSmileyColumn.ImageIndex = 0;

                        CYNOVIO_GridControlColumn oQualToBeColumn = new CYNOVIO_GridControlColumn();
                        oQualToBeColumn.Caption = cs20.S20089;            // Ql-Soll
                        oQualToBeColumn.Fieldname = "Ql-Soll";
                        oQualToBeColumn.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
                        oQualToBeColumn.Validator = new CYNOVIO_IntRangeValidator(0, 120, true);
                        oQualToBeColumn.IsVirtualColumn = true;
                        oQualToBeColumn.VirtualType = typeof(int);
                        oQualToBeColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        oQualToBeColumn.AppearanceHeader.Options.UseTextOptions = true;
                        oQualToBeColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        oQualToBeColumn.AppearanceCell.Options.UseTextOptions = true;

                        CYNOVIO_GridControlColumn oSysAsIsColumn = new CYNOVIO_GridControlColumn();
                        oSysAsIsColumn.Caption = cs20.S20091;            // S-Ist
                        oSysAsIsColumn.Fieldname = "S-Ist";
                        oSysAsIsColumn.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
                        oSysAsIsColumn.Validator = new CYNOVIO_IntRangeValidator(0, 120, true);
                        oSysAsIsColumn.IsVirtualColumn = true;
                        oSysAsIsColumn.VirtualType = typeof(int);
                        oSysAsIsColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        oSysAsIsColumn.AppearanceHeader.Options.UseTextOptions = true;
                        oSysAsIsColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        oSysAsIsColumn.AppearanceCell.Options.UseTextOptions = true;

                        CYNOVIO_GridControlColumn oSysSmileyColumn = new CYNOVIO_GridControlColumn();
                        oSysSmileyColumn.Caption = ".";
                        oSysSmileyColumn.Fieldname = "Sy-Smiley";
                        oSysSmileyColumn.Editable = false;
                        oSysSmileyColumn.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
                        oSysSmileyColumn.IsVirtualColumn = true;
                        oSysSmileyColumn.VirtualType = typeof(CYNOVIO.Data.QQSRating);
                        oSysSmileyColumn.Editor = QQSRatingEditor;
                        oSysSmileyColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        oSysSmileyColumn.AppearanceHeader.Options.UseTextOptions = true;
                        oSysSmileyColumn.ImageAlignment = System.Drawing.StringAlignment.Center;
                        oSysSmileyColumn.ImageIndex = 0;

                        CYNOVIO_GridControlColumn oSysToBeColumn = new CYNOVIO_GridControlColumn();
                        oSysToBeColumn.Caption = cs20.S20094;            // S-Soll
                        oSysToBeColumn.Fieldname = "S-Soll";
                        oSysToBeColumn.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
                        oSysToBeColumn.Validator = new CYNOVIO_IntRangeValidator(0, 120, true);
                        oSysToBeColumn.IsVirtualColumn = true;
                        oSysToBeColumn.VirtualType = typeof(int);
                        oSysToBeColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        oSysToBeColumn.AppearanceHeader.Options.UseTextOptions = true;
                        oSysToBeColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        oSysToBeColumn.AppearanceCell.Options.UseTextOptions = true;
                        
                        // Column order: LID, Name, the optional flags, then for quantity, quality
                        // and systematics in turn the Ist value, its smiley and the optional Soll
                        // value. For example QQS with EditableLists off gives 8 columns before the
                        // last one, and QQSPlus with it on gives 2 + 3 + 9 = 14.
                        AddColumn(oFactIDSortableColumn);
                        AddColumn(oFactNameColumn);
                        
                        if (m_bShowUsed)
                        {
                            AddColumn(oQuantUsedColumn);
                            AddColumn(oQualUsedColumn);
                            AddColumn(oSysUsedColumn);
                        }

                        AddColumn(oQuantAsIsColumn);
                        AddColumn(oQuantSmileyColumn);

                        if (m_bShowToBe)
                        {
                            AddColumn(oQuantToBeColumn);
                        }

                        AddColumn(oQualAsIsColumn);
                        AddColumn(oQualSmileyColumn);

                        if (m_bShowToBe)
                        {
                            AddColumn(oQualToBeColumn);
                        }

                        AddColumn(oSysAsIsColumn);
                        AddColumn(oSysSmileyColumn);

                        if (m_bShowToBe)
                        {
                            AddColumn(oSysToBeColumn);
                        }

                        AddLastColumn(true, true);
                     } break;
                }
                EndUpdate();
            }
			catch(Exception oException)
			{
				// A failure while building columns is only logged; the grid keeps whatever columns
				// were added before it.
				WELVAVEX.Configuration.Log.LogException(oException);
			}
        }

        /// <summary>
        /// Appends to paFactorsOut each non-null factor of paFactorsIn that passes the enabled
        /// checks for the current period; with NeedExtension and NeedQQSRecord both false every
        /// non-null factor is kept. Nothing is removed and duplicates are not checked, so a factor
        /// that arrives in two input lists is added twice.
        /// </summary>
        protected void AddFactorsFromCollection(FactorList paFactorsIn, FactorList paFactorsOut)
        {
            // A null list on either side makes the call do nothing rather than fail.
            if (paFactorsIn == null || paFactorsOut == null)
            {
                return;
            }
            try
            {
                foreach (Factor oFactor in paFactorsIn)
                {
                    if (oFactor == null)
                    {
                        continue;
                    }
                    bool bValid = true;
                    if (m_bNeedExtension)
                    {
                        // Called with true, as OnGetVirtualCellValue does for A?, so this keeps
                        // exactly the factors whose A? cell reads true.
                        FactorExtension oExtension = oFactor.ExtensionForPeriod(WorkingProject.CurrentPeriod, true);
                        bValid = (oExtension != null);
                    }
                    bool bValid2 = true;
                    if (m_bNeedQQSRecord)
                    {
                        // Without a record for the period, a factor would show only
                        // NonEditableCellValue in every QQS cell.
                        QQSRecord oRecord = oFactor.QQSForPeriod(WorkingProject.CurrentPeriod);
                        bValid2 = (null != oRecord);
                    }
                    if (bValid && bValid2)
                    {
                        paFactorsOut.Add(oFactor);
                    }
                }
            }
            catch (Exception oException)
            {
                // An exception stops the loop; factors already appended stay in paFactorsOut.
                WELVAVEX.Configuration.Log.LogException(oException);
            }
        }

		/// <summary>
        /// When the cell data is fetched from the QQS-Record, those values will be loaded fromt eh record
        /// even if the actual property is false. for unchanged values set the values to invalid.
		/// </summary>
		/// <param name="piRowHandle">the row of the value that is to be retrieved</param>
        /// <param name="psFieldname">the fieldname for which the value is to be retrieved.</param>
        /// <param name="pbDefault">The value to return</param>
		/// <returns>The value of pbDefault</returns>
		protected bool GetCellEditValue(int piRowHandle, string psFieldname, bool pbDefault)
		{
			// The five conditions pick out the one cell being edited right now: the focused row
			// and column, a real row handle and an open editor. Every path, including a failed
			// conversion, ends by returning pbDefault.
			try
			{
                CYNOVIO_GridControlColumn oCurrentColumn = FocusedColumn;
                if (oCurrentColumn != null &&
                    FocusedRowHandle == piRowHandle &&  // current cell?
                    CYNOVIO_GridControl.InvalidRowHandle != piRowHandle &&  // no filter row? 
                    oCurrentColumn.Fieldname.CompareTo(psFieldname) == 0 &&  // column match?
                    IsEditing)  // grid in Edit Mode currently?
				{
                    try
                    {
                        Convert.ToBoolean(m_oGridView.EditingValue);
                    }
                    catch
                    {
                        // leave it empty
                    }
                }
            }
			catch(Exception oException)
			{
				WELVAVEX.Configuration.Log.LogException(oException);
			}
			return pbDefault;
		}

		#endregion

        #region -> Public
        
        /// <summary>
        /// Rebuilds the data source from scratch: from Filter if it has entries, else from
        /// PossibleTypes, else from every entry of ComboBoxItems.CBIFactorTypes. UNKNOWN entries
        /// are skipped, each remaining type's factors come from FactorsByType with
        /// ShowOnlyActiveFactors, and they pass through AddFactorsFromCollection. Without a
        /// WorkingProject the grid gets an empty list.
        /// </summary>
        public void UpdateFilter()
        {
            try
            {
                // The Filter getter recreates the list if it was set to null, so Count can be read
                // directly.
                ICollection aFilter = Filter;
                if (aFilter.Count == 0)
                {
                    // An empty selection shows every possible type rather than nothing.
                    aFilter = PossibleTypes;
                }
                FactorList oFactors = new FactorList();
                if (null != WorkingProject)
                {
                    if (0 < aFilter.Count)
                    {
                        // Each entry must be a CYNOVIO_FactorComboBoxItem; any other object raises an
                        // invalid cast in the foreach, which is logged, and the data source is not
                        // replaced.
                        foreach (CYNOVIO_FactorComboBoxItem oFactType in aFilter)
                        {
                            // Null entries and UNKNOWN are skipped; a type listed twice has its
                            // factors added twice.
                            if (oFactType == null || oFactType.Type == FactorType.UNKNOWN)
                            {
                                continue;
                            }
                            // Each type is fetched separately, so rows are grouped in the order
                            // the types appear in the list.
                            FactorList oFactorsForType = WorkingProject.FactorsByType(m_bShowOnlyActiveFactors, oFactType.Type);
                            AddFactorsFromCollection(oFactorsForType, oFactors);
                        } 
                    }
                    else
                    {
                        // Fallback when both Filter and PossibleTypes are empty: every factor type
                        // known to ComboBoxItems.
                        foreach (CYNOVIO_FactorComboBoxItem oFactType in ComboBoxItems.CBIFactorTypes)
                        {
                            FactorType eType = oFactType.Type;
                            if (FactorType.UNKNOWN == eType)
                            {
                                continue;
                            }
                            FactorList oFactorsForType = WorkingProject.FactorsByType(m_bShowOnlyActiveFactors, eType);
                            AddFactorsFromCollection(oFactorsForType, oFactors);
                        }
                    }
                }
                // Assigned even when there is no project, which empties the grid; an exception
                // above leaves the previous data source in place.
                this.DataSource = oFactors;
            }
            catch (Exception oException)
            {
                WELVAVEX.Configuration.Log.LogException(oException);
            }
        }

        /// <summary>
        /// Returns None without opening anything when no Factor row is focused, the open editor
        /// fails validation, the factor has no QQS record for the current period, or an exception
        /// occurs; otherwise returns the dialog's result.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowDetails()
        {
            DialogResult eDialogResult = DialogResult.None;
            try
            {
                Factor oFactor = this.FocusedRow as Factor;
                if (oFactor != null)
                {
                    // A pending edit is validated and closed first so the dialog sees the
                    // committed value; an invalid edit cancels the whole call.
                    if (IsEditing)
                    {
                        if (!ValidateEditor())
                        {
                            return eDialogResult;
                        }
                        CloseEditor(false);
                    }

                    QQSRecord oRecord = oFactor.QQSForPeriod(WorkingProject.CurrentPeriod);
                    if (null != oRecord)
                    {
                        // The dialog is obtained from DlgQQSDetails.Instance() and filled through
                        // its properties before ShowData.
                        DlgQQSDetails oDlg = DlgQQSDetails.Instance();
                        {
                            oDlg.WorkingProject = WorkingProject;
                            oDlg.WorkingFactor = oFactor;
                            // Only QQSPlus asks the dialog to show all values, matching the Soll
                            // columns that layout adds.
                            oDlg.ShowAllValues = (ColumnLayoutType.QQSPlus == m_eColumnLayout);
                            // ShowData runs after the three assignments so it reads the project
                            // and factor set here.
                            oDlg.ShowData();

                            eDialogResult = oDlg.ShowDialog(this);
                            if (DialogResult.OK == eDialogResult)
                            {
                                // An empty BeginUpdate and EndUpdate pair makes the grid repaint,
                                // so the row shows values changed in the dialog.
                                BeginUpdate();
                                EndUpdate();
                            }
                        }
                    }
                }
            }
            catch(Exception oException)
            {
                WELVAVEX.Configuration.Log.LogException(oException);
            }
            return eDialogResult;
        }

		#endregion
		
		#region -> Event Handling

        /// <summary>
        /// Event Handler for CYNOVIO_Gridcontrol.GetVirtualCellValue
        /// </summary>
        /// <param name="poSender">Event sender</param>
        /// <param name="poEventArg">Event arguments</param>
        private void OnGetVirtualCellValue(CYNOVIO_GridControl poSender, CYNOVIO_GridControl.VirtualValueEventArg poEventArg)
        {
            // WorkingProject is read once because its getter may search the parent controls on
            // each access; with no project, no arguments or no Factor row the event is left
            // untouched.
            Project oProject = WorkingProject;
            if (poEventArg == null || null == oProject)
            {
                return;
            }
            Factor oRow = poEventArg.RowValue as Factor;
            if (null == oRow)
            {
                return;
            }

            // Per default we do not return a cell value. This will make sure that we cannot run into an invalid cast
            poEventArg.CellValue = CYNOVIO_GridControl.NonEditableCellValue;

            // Handled is set before any lookup, so a field that matches no case is still reported
            // as handled, with NonEditableCellValue as its value.
            poEventArg.Handled = true;
            string sFieldname = poEventArg.Fieldname;
            try
            {
                bool bHandled = true;
                // Ordinal comparison against the LID field name; the logical ID is returned as
                // stored, for both layouts that use this column.
                if (csVirtLogicalID.CompareTo(sFieldname) == 0)
                {
                    // Return the logical ID as it is stored with the factor
                    poEventArg.CellValue = oRow.LogicalID;
                }
                else
                {
                    bHandled = false;
                }
                // Lookup order is LID, then QQS record fields, then extension fields; each stage
                // runs only if the earlier one matched nothing.
                if (!bHandled)
                {
                    // get a cell from the QQSRecord
                    QQSRecord oRecord = oRow.QQSForPeriod(oProject.CurrentPeriod);
                    // Without a record for the period the QQS names match nothing here and nothing
                    // in the extension stage either, so those cells show NonEditableCellValue.
                    if (oRecord != null)
                    {
                        bHandled = true;
                        switch (sFieldname)
                        {
                            // systematics
                            case "S-Soll":
                                {
                                    // Pattern for every Ist and Soll value: if the area's Used
                                    // flag is off the cell is NonEditableCellValue; if it is on, a
                                    // stored DH.INVALID_INT shows as an empty string and any other
                                    // number as itself. Example: SystematicsUsed true and
                                    // SystematicsToBe 80 shows 80; SystematicsUsed false shows
                                    // NonEditableCellValue whatever is stored.
                                    if (GetCellEditValue(poEventArg.RowHandle, "S?", oRecord.SystematicsUsed))
                                    {
                                        if (DH.INVALID_INT != oRecord.SystematicsToBe)
                                        {
                                            poEventArg.CellValue = oRecord.SystematicsToBe;
                                        }
                                        else
                                        {
                                            poEventArg.CellValue = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        poEventArg.CellValue = CYNOVIO_GridControl.NonEditableCellValue;
                                    }
                                }
                                break;
                            case "Sy-Smiley":
                                {
                                    // Smileys follow the same flag but fall back to
                                    // QQSRating.UNKNOWN, which QQSRatingEditor maps to no image.
                                    if (GetCellEditValue(poEventArg.RowHandle, "S?", oRecord.SystematicsUsed))
                                    {
                                        poEventArg.CellValue = oRecord.SystematicsRating;
                                    }
                                    else
                                    {
                                        poEventArg.CellValue = QQSRating.UNKNOWN;
                                    }
                                }
                                break;
                            case "S-Ist":
                                {
                                    if (GetCellEditValue(poEventArg.RowHandle, "S?", oRecord.SystematicsUsed))
                                    {
                                        if (DH.INVALID_INT != oRecord.SystematicsAsIs)
                                        {
                                            poEventArg.CellValue = oRecord.SystematicsAsIs;
                                        }
                                        else
                                        {
                                            poEventArg.CellValue = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        poEventArg.CellValue = CYNOVIO_GridControl.NonEditableCellValue;
                                    }
                                }
                                break;
                            // Flag cells show the record's value directly, without the Used check.
                            case "S?":
                                {
                                    poEventArg.CellValue = oRecord.SystematicsUsed;
                                }
                                break;
                            // quality
                            case "Ql-Soll":
                                {
                                    // Quality follows the systematics pattern, keyed on the Ql?
                                    // flag and QualityUsed.
                                    if (GetCellEditValue(poEventArg.RowHandle, "Ql?", oRecord.QualityUsed))
                                    {
                                        if (DH.INVALID_INT != oRecord.QualityToBe)
                                        {
                                            poEventArg.CellValue = oRecord.QualityToBe;
                                        }
                                        else
                                        {
                                            poEventArg.CellValue = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        poEventArg.CellValue = CYNOVIO_GridControl.NonEditableCellValue;
                                    }
                                }
                                break;
                            case "Ql-Smiley":
                                {
                                    if (GetCellEditValue(poEventArg.RowHandle, "Ql?", oRecord.QualityUsed))
                                    {
                                        poEventArg.CellValue = oRecord.QualityRating;
                                    }
                                    else
                                    {
                                        poEventArg.CellValue = QQSRating.UNKNOWN;
                                    }
                                }
                                break;
                            case "Ql-Ist":
                                {
                                    if (GetCellEditValue(poEventArg.RowHandle, "Ql?", oRecord.QualityUsed))
                                    {
                                        if (DH.INVALID_INT != oRecord.QualityAsIs)
                                        {
                                            poEventArg.CellValue = oRecord.QualityAsIs;
                                        }
                                        else
                                        {
                                            poEventArg.CellValue = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        poEventArg.CellValue = CYNOVIO_GridControl.NonEditableCellValue;
                                    }
                                }
                                break;
                            case "Ql?":
                                {
                                    poEventArg.CellValue = oRecord.QualityUsed;
                                }
                                break;
                            // quantity
                            case "Qn-Soll":
                                {
                                    // Quantity follows the same pattern, keyed on the Qn? flag and
                                    // QuantityUsed.
                                    if (GetCellEditValue(poEventArg.RowHandle, "Qn?", oRecord.QuantityUsed))
                                    {
                                        if (DH.INVALID_INT != oRecord.QuantityToBe)
                                        {
                                            poEventArg.CellValue = oRecord.QuantityToBe;
                                        }
                                        else
                                        {
                                            poEventArg.CellValue = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        poEventArg.CellValue = CYNOVIO_GridControl.NonEditableCellValue;
                                    }
                                }
                                break;
                            case "Qn-Smiley":
                                {
                                    if (GetCellEditValue(poEventArg.RowHandle, "Qn?", oRecord.QuantityUsed))
                                    {
                                        poEventArg.CellValue = oRecord.QuantityRating;
                                    }
                                    else
                                    {
                                        poEventArg.CellValue = QQSRating.UNKNOWN;
                                    }
                                }
                                break;
                            case "Qn-Ist":
                                {
                                    if (GetCellEditValue(poEventArg.RowHandle, "Qn?", oRecord.QuantityUsed))
                                    {
                                        if (DH.INVALID_INT != oRecord.QuantityAsIs)
                                        {
                                            poEventArg.CellValue = oRecord.QuantityAsIs;
                                        }
                                        else
                                        {
                                            poEventArg.CellValue = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        poEventArg.CellValue = CYNOVIO_GridControl.NonEditableCellValue;
                                    }
                                }
                                break;
                            case "Qn?":
                                {
                                    poEventArg.CellValue = oRecord.QuantityUsed;
                                }
                                break;
                            // no hit
                            default:
                                {
                                    bHandled = false;
                                }
                                break;
                        }
                    }
                }
                // Extension stage: only A? and Definition are answered here; every other name
                // keeps NonEditableCellValue.
                if (!bHandled)
                {
                    // get a cell from the FactorExtension  
                     FactorExtension oExtension = oRow.ExtensionForPeriod(oProject.CurrentPeriod, true);
                     bHandled = true;
                     // An extension found with true counts as present, so A? reads true and
                     // Definition comes from that extension.
                     if (oExtension != null)
                     {
                         switch (sFieldname)
                         {
                             case "A?":
                                 {
                                     poEventArg.CellValue = true;
                                 } break;
                             case "Definition":
                                 {
                                     poEventArg.CellValue = oExtension.Definition;
                                 } break;
                             default:
                                 {
                                     bHandled = false;
                                 } break;
                         }

                     }
                     else
                     {
                         switch (poEventArg.Fieldname)
                         {
                             case "A?":
                                 {
                                     // No extension found with true, so A? reads false.
                                     poEventArg.CellValue = false;
                                 } break;
                             case "Definition":
                                 {
                                     // Definition still falls back to the extension returned when
                                     // false is passed, so a factor can show a definition while A?
                                     // is unticked; if that is null too the cell stays
                                     // NonEditableCellValue.
                                     FactorExtension oDefaultExtension = oRow.ExtensionForPeriod(oProject.CurrentPeriod, false);
                                     if (oDefaultExtension != null)
                                     {
                                         poEventArg.CellValue = oDefaultExtension.Definition;
                                     }
                                 } break;
                             default:
                                 {
                                     bHandled = false;
                                 } break;
                         }
                     }
                }
			}
			catch(Exception oException)
			{
				// An exception leaves the value set so far, at first NonEditableCellValue, and is
				// only logged.
				WELVAVEX.Configuration.Log.LogException(oException);
			}
        }

        /// <summary>
        /// Event Handler fot CYNOVIO_Gridcontrol.SetVirtualCellValue
        /// </summary>
        /// <param name="poSender">Event sender</param>
        /// <param name="poEventArg">Event arguments</param>
        private void OnSetVirtualCellValue(CYNOVIO_GridControl poSender, CYNOVIO_GridControl.VirtualValueEventArg poEventArg)
        {
            // Same guards as the getter: no project, no arguments or no Factor row leaves the
            // event untouched.
            Project oProject = WorkingProject;
            if (poEventArg == null || null == oProject)
            {
                return;
            }
            Factor oRow = poEventArg.RowValue as Factor;
            if (null == oRow)
            {
                return;
            }
            try
            {
                // Changes are made inside BeginUpdate and EndUpdate, and UpdateCurrentRow runs
                // after EndUpdate.
                this.BeginUpdate(); 

                poEventArg.Handled = true;
                // Extension and record are looked up once for the current period before either
                // switch, and both switches key on the same field name.
                FactorExtension oExtension = oRow.ExtensionForPeriod(oProject.CurrentPeriod, true);
                QQSRecord oRecord = oRow.QQSForPeriod(oProject.CurrentPeriod);
				string sField = poEventArg.Fieldname;
                switch (sField)
                {
					case csVirtLogicalID:
						{
							// The LID editor yields a CYNOVIO_FactorComboBoxItem; any other value
							// is ignored.
							CYNOVIO_FactorComboBoxItem poType = poEventArg.CellValue as CYNOVIO_FactorComboBoxItem;
							if (poType != null)
							{
								if (oRow.Type != poType.Type)
								{
									// A different type is applied only when
									// MBH.QuestionYesNo(cs20.S20121) returns Yes; RefreshRow(-1)
									// is called on the sender after either answer.
									if (DialogResult.Yes == MBH.QuestionYesNo(cs20.S20121))
									{
										oRow.Type = poType.Type;
									}
									if (null != poSender)
									{
										poSender.RefreshRow(-1);
									}
								}
							}
						} break;
                    case "A?":
                        {
							// Convert.ToBoolean turns the check editor's value into the requested
							// state.
							bool bActive = System.Convert.ToBoolean(poEventArg.CellValue);
							// Activating with no extension found for true: an extension returned
							// when false is passed is set active again, otherwise NewExtension
							// adds one for the current period. Ticking A? when an extension is
							// already found changes nothing.
							if (bActive && null == oExtension)
							{
								FactorExtension oDefaultExtension = oRow.ExtensionForPeriod(oProject.CurrentPeriod, false);
								if (null != oDefaultExtension)
								{
									oDefaultExtension.IsActive = true;
								}
								else
								{
									oRow.NewExtension(oProject.CurrentPeriod);
								}

								if (null != poSender)
								{
									poSender.RefreshRow(-1);
								}
							}
							else if (!bActive && null != oExtension)
							{
								// Deactivating only sets IsActive to false; the local reference is
								// dropped so nothing below edits that extension.
								oExtension.IsActive = false;
								oExtension = null; // Destroy old reference, so we don't try to edit something that does no longer exist
								if (null != poSender)
								{
									poSender.RefreshRow(-1);
								}
							}
						}
                        break;
                }
				// Handle changes to Qualitative/Quantitative/Systematic Factor values
                if (oRecord != null)
                {
                    // The record stage runs for every edit but matches only QQS names; LID and A?
                    // fall through it unchanged.
                    sField = poEventArg.Fieldname;
                    switch (sField)
                    {
                        // systematics
                        case "S-Soll":
                            {
                                // ConvertToInt turns the cell text into the stored integer. The
                                // 0..120 range is enforced earlier by the column's
                                // CYNOVIO_IntRangeValidator.
                                oRecord.SystematicsToBe = CYNOVIO_ControlHelper.ConvertToInt(poEventArg.CellValue);
                            } break;
                        case "S-Ist":
                            {
                                oRecord.SystematicsAsIs= CYNOVIO_ControlHelper.ConvertToInt(poEventArg.CellValue);
                            } break;
                        case "S?":
                            {
                                // Used flags come from check editors and are converted with
                                // Convert.ToBoolean; OnGetVirtualCellValue then shows or hides the
                                // area's Ist, Soll and smiley values according to this flag.
                                oRecord.SystematicsUsed = System.Convert.ToBoolean(poEventArg.CellValue);
                            } break;
                        // quality
                        case "Ql-Soll":
                            {
                                oRecord.QualityToBe = CYNOVIO_ControlHelper.ConvertToInt(poEventArg.CellValue);
                            } break;
                        case "Ql-Ist":
                            {
                                oRecord.QualityAsIs = CYNOVIO_ControlHelper.ConvertToInt(poEventArg.CellValue);
                            } break;
                        case "Ql?":
                            {
                                oRecord.QualityUsed = System.Convert.ToBoolean(poEventArg.CellValue);
                            } break;
                        // quantity
                        case "Qn-Soll":
                            {
                                oRecord.QuantityToBe = CYNOVIO_ControlHelper.ConvertToInt(poEventArg.CellValue);
                            } break;
                        case "Qn-Ist":
                            {
                                oRecord.QuantityAsIs = CYNOVIO_ControlHelper.ConvertToInt(poEventArg.CellValue);
                            } break;
                        case "Qn?":
                            {
                                oRecord.QuantityUsed = System.Convert.ToBoolean(poEventArg.CellValue);
                            } break;
                    }
                }

                EndUpdate();

				// Asks the view to update the current row once all changes above are made.
				m_oGridView.UpdateCurrentRow();
			}
			catch(Exception oException)
			{
				// An exception is only logged; changes already applied to the factor, extension or
				// record stay.
				WELVAVEX.Configuration.Log.LogException(oException);
			}
        }

        /// <summary>
        /// Cancels editing of the three Used flags when the focused factor has no QQS record for
        /// the current period, since OnSetVirtualCellValue writes them only into such a record.
        /// Every other column stays as editable as configured. Any exception, for instance when
        /// WorkingProject is null, is swallowed and editing goes ahead.
        /// </summary>
        private void OnStartingCellEditor(object sender, CancelEventArgs e)
        {
            try
            {
                Factor oRow = this.FocusedRow as Factor;
                CYNOVIO_GridControlColumn oColumn = this.FocusedColumn;
                // Only virtual columns are checked; bound columns such as Name are never cancelled
                // here.
                if (oRow != null && oColumn != null && oColumn.IsVirtualColumn)
                {
                    QQSRecord oRecord = oRow.QQSForPeriod(WorkingProject.CurrentPeriod);
                    // Only allow users to edit if the row playes an important role (S, Q, QQ) in this too
                    if (oRecord == null)
                    {
                        switch (oColumn.Fieldname)
                        {
                            case "S?":
                            case "Ql?":
                            case "Qn?":
                                {
                                    e.Cancel = true;
                                } break;
                        }
                    }
                }
            }
            catch { }
        }

        private void OnCellValueChanged(CYNOVIO_GridControl poSender, CYNOVIO_GridControl.CellValueChangedEventArg poEventArgs)
        {
            if (poSender == null || null == poEventArgs)
            {
                return;
            }
            // Invalidating the whole row makes the grid repaint it, so dependent virtual cells,
            // such as an area's values after its flag changes, are requested again.
            m_oGridView.InvalidateRow(poEventArgs.RowHandle);
        }

        private void OnCellValueChanging(CYNOVIO_GridControl poSender, CYNOVIO_GridControl.CellValueChangedEventArg poEventArgs)
        {
            if (poSender == null || null == poEventArgs)
            {
                return;
            }
            CYNOVIO_GridControlColumn oColumn = poEventArgs.Column;
            if (null == oColumn)
            {
                return;
            }
            // For the four check columns each change stops and restarts the 40 ms timer, so
            // several quick changes lead to a single tick of OnUpdateRowTimer.
            switch (oColumn.Fieldname)
            {
                case "S?":
                case "Qn?":
                case "Ql?":
                case "A?":
                    {
                        try
                        {
                            if (m_oUpdateRowTimer.Enabled)
                            {
                                m_oUpdateRowTimer.Stop();
                            }
                            m_oUpdateRowTimer.Start();
                        }
                        catch
                        {
                        }
                    } break;
            }
        }

        void OnUpdateRowTimer(object sender, EventArgs e)
        {
            try
            {
                // Stopped first so the timer ticks once per change; closing the editor saves the
                // toggled check value instead of waiting for the user to leave the cell.
                m_oUpdateRowTimer.Stop();
                if (IsEditing)
                {
                    m_oGridView.CloseEditor();
                }
            }
            catch
            {
            }
        }

        #endregion

        #endregion

        #region --- Properties ---

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Project WorkingProject
        {
            get
            {
                // Not cached: while no project was assigned, each read asks DVHelper for the
                // parent's project, which is why the handlers copy it into a local once.
                Project oProject = m_oWorkingProject;
                if (null == oProject)
                {
                    oProject = DVHelper.GetParentWorkingProject(this);
                }
                return oProject;
            }
            set
            {
                // Assigning null restores the lookup through the parent control.
                m_oWorkingProject = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.IList Filter
        {
            get
            {
                // Never returns null; setting null is allowed and gives an empty list on the next
                // read.
                if (m_aFilter == null)
                {
                    m_aFilter = new System.Collections.ArrayList();
                }
                return this.m_aFilter;
            }
            set
            {
                // A new filter takes effect only when UpdateFilter is called.
                m_aFilter = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.IList PossibleTypes
        {
            get
            {
                // Rebuilt from ComboBoxItems.CBIFactorTypes when it was set to null.
                if (m_aPossibleTypes == null)
                {
                    m_aPossibleTypes = new System.Collections.ArrayList(ComboBoxItems.CBIFactorTypes);
                }
                return this.m_aPossibleTypes;
            }
            set
            {
                m_aPossibleTypes = value;
                // Keeps an already built FactorTypeEditor in step by replacing its items; before
                // the editor exists, FactorTypeEditor copies the list when first read.
                if (m_oFactorTypeEditor != null)
                {
                    m_oFactorTypeEditor.Items.Clear();
                    // Setting null leaves the editor with no items, even though the getter later
                    // builds a new list.
                    if (m_aPossibleTypes != null)
                    {
                        foreach (object oType in m_aPossibleTypes)
                        {
                            m_oFactorTypeEditor.Items.Add(oType); 
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read by AddFactorsFromCollection, so it must be set before UpdateFilter runs.
        /// </summary>
        public bool NeedExtension
        {
            get
            {
                return m_bNeedExtension;
            }
            set
            {
                m_bNeedExtension = value;
            }
        }

        /// <summary>
        /// Read by AddFactorsFromCollection, so it must be set before UpdateFilter runs.
        /// </summary>
        public bool NeedQQSRecord
        {
            get
            {
                return m_bNeedQQSRecord;
            }
            set
            {
                m_bNeedQQSRecord = value;
            }
        }

        public CYNOVIO_ImageComboBoxEditor QQSRatingEditor
        {
            get
            {
                // Built once on first read, which SetColumnLayout triggers for the QQS layouts,
                // and shared by the three smiley columns; it draws from m_aQQSRatingImages, which
                // InitializeComponent fills.
                if (m_oQQSRatingEditor == null)
                {
                    m_oQQSRatingEditor = new CYNOVIO.Controls.CYNOVIO_ImageComboBoxEditor();
                    ((System.ComponentModel.ISupportInitialize)(m_oQQSRatingEditor)).BeginInit();
                    m_oQQSRatingEditor.AllowFocused = false;
                    m_oQQSRatingEditor.AutoHeight = false;
                    m_oQQSRatingEditor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                                            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
                    // Items map BAD, MEDIUM and GOOD to images 0, 1 and 2 and UNKNOWN to -1, which
                    // shows no image, so smileys of unused areas stay blank.
                    m_oQQSRatingEditor.Items.AddRange(new object[] {
                                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", CYNOVIO.Data.QQSRating.BAD, 0),
                                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", CYNOVIO.Data.QQSRating.MEDIUM, 1),
                                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", CYNOVIO.Data.QQSRating.GOOD, 2),
                                            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", CYNOVIO.Data.QQSRating.UNKNOWN, -1)});
                    m_oQQSRatingEditor.Name = "QQSRatingEditor";
                    m_oQQSRatingEditor.SmallImages = this.m_aQQSRatingImages;
                    m_oQQSRatingEditor.CenterImage = true;
                    ((System.ComponentModel.ISupportInitialize)(m_oQQSRatingEditor)).EndInit();
                }
                return m_oQQSRatingEditor;
            }
        }

        public CYNOVIO_ComboBoxEditor FactorTypeEditor
        {
			get
			{
				// Built on first read, which SetColumnLayout triggers for the All and QQS layouts;
				// its items are copied from the m_aPossibleTypes field as it is at that moment.
				if (m_oFactorTypeEditor == null)
				{
					m_oFactorTypeEditor = new CYNOVIO.Controls.CYNOVIO_ComboBoxEditor();
					((System.ComponentModel.ISupportInitialize)(m_oFactorTypeEditor)).BeginInit();
					m_oFactorTypeEditor.AllowFocused = false;
					m_oFactorTypeEditor.AutoHeight = false;
					m_oFactorTypeEditor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
											new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
					// Reads the field, not PossibleTypes, so a field left null gives an editor
					// with no items.
					if (m_aPossibleTypes != null)
					{
						foreach (object oType in m_aPossibleTypes)
						{
							m_oFactorTypeEditor.Items.Add(oType);
						}
					}
					m_oFactorTypeEditor.Name = "repositoryItemImageComboBox2";
					((System.ComponentModel.ISupportInitialize)(m_oFactorTypeEditor)).EndInit();
				}
				return m_oFactorTypeEditor;
			}
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EFGridControl.ColumnLayoutType ColumnLayout
        {
            get
            {
                return m_eColumnLayout;
            }
            set
            {
                // Every assignment rebuilds the columns, even with the current value, so
                // TypeEditable must be set before it to affect the LID column.
                m_eColumnLayout = value;
                this.SetColumnLayout();
            }
        }

		public bool TypeEditable
		{
			get
			{
				return m_bTypeEditable;
			}
			set
			{
				// Has no effect on existing columns; only the next SetColumnLayout reads it.
				m_bTypeEditable = value;
			}
		}

        #endregion
    }
}
