/*
 * Shows a project's influences for its current period as a factor-by-factor matrix in a virtual
 * grid, in impact or delay mode as chosen by Type. ShowData builds VirtualRowObject and
 * VirtualColumnObject lists from the project's factors. The grid then pulls every cell through
 * OnGetVirtualCellValue, writes edits back through OnSetVirtualCellValue and paints cells in
 * OnCustomDrawCell. All three resolve the row and column factors to an Influence in the lazily
 * loaded InfluenceMatrix. The m_bInitializingData flag, set while ShowData runs, keeps those
 * handlers from reading or writing while rows and columns are replaced. Focus changes and cleared
 * cells are reported through FocusedCellChanged, and a right-click menu exports the matrix as an
 * image while raising the progress events.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using WELVAVEX.Configuration;
using Resources;


namespace CYNOVIO.Views
{
	/// <summary>Implements an Matrix Grid representing impact and delay matrices.</summary>
    [ComVisible(true)]
	public partial class MatrixGridControl : CYNOVIO.Controls.CYNOVIO_GridControl
	{
        /// <summary>
        /// Cached matrix for the current period. The InfluenceMatrix getter fills it on first read,
        /// and ShowData resets it to null so the next read resolves it again.
        /// </summary>
        private Data.InfluenceMatrix m_aInfluenceMatrix = null;
        /// <summary>
        /// Project assigned through the WorkingProject setter. While it is null, the getter falls
        /// back to the parent's working project.
        /// </summary>
        private Data.Project         m_oWorkingProject  = null;

		/// <summary>
		/// Determine the working Project for this control.
		/// If both the Project property and the working project of the parent 
		/// are Null the function will return Null.
        /// Used to access the current period in context paints.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CYNOVIO.Data.Project WorkingProject
        {
            // An explicitly assigned project always wins. DVHelper is asked for the parent's
            // project only when none was set, and the result is not cached, so every read asks
            // again.
            get {
	            Data.Project oProj = m_oWorkingProject;
	            if (oProj == null)
	            {
		            oProj = DVHelper.GetParentWorkingProject(this);
	            }
	            return oProj;
            }
            set {
	            m_oWorkingProject = value;
            }
        }


        /// <summary>Determine the influence for the focused cell.</summary>
        public Data.Influence FocusedInfluence
        {
            // Returns null unless the focused column is a VirtualColumnObject. GetInfluence also
            // yields null for rows or columns without a factor, when no matrix exists, or when the
            // matrix has no entry for the pair.
            get {
                CYNOVIO.Data.Influence oInfluence = null;
                VirtualRowObject    oRow       = FocusedRow as VirtualRowObject;
                VirtualColumnObject oColumn    = FocusedColumn as VirtualColumnObject;
                if (oColumn is VirtualColumnObject)
                {
                    oInfluence = GetInfluence(oRow, oColumn);
                }

                return oInfluence;
            }
        }
        
        private const Boolean m_cbNeedExtension = true;
        /// <summary>Determine the influence matrix for this grid.</summary>
        public CYNOVIO.Data.InfluenceMatrix InfluenceMatrix
        {
            // Lazily resolves the matrix in three steps: the project, then its CurrentPeriod, then
            // InfluencesForPeriod. When the period has no matrix yet, AddNewMatrix creates one, so
            // merely reading this property can add a matrix to the project. With no project or no
            // period the result stays null and the lookup is retried on the next read.
            get	{
	            if (m_aInfluenceMatrix == null)
	            {
		            CYNOVIO.Data.Project oProj = WorkingProject;
		            if (oProj != null)
		            {
			            CYNOVIO.Data.Period oPeriod = oProj.CurrentPeriod;
			            if (oPeriod != null)
			            {
				            m_aInfluenceMatrix = oProj.InfluencesForPeriod(oPeriod);
				            if (m_aInfluenceMatrix == null)
				            {
					            m_aInfluenceMatrix = oProj.AddNewMatrix(oPeriod);
				            }
			            }
		            }
	            }
	            return m_aInfluenceMatrix;
            }
        }

        /// <summary>
        /// True only while ShowData rebuilds the grid. The get, set and draw handlers check it so
        /// they don't read or change influences while the columns and rows are being replaced.
        /// </summary>
        private Boolean m_bInitializingData = false;

        /// <summary>Determine the type of the matrix represented by this control.</summary>
        CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType m_eMatrixType = CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType.Impact;

        /// <summary>Determine the type of the matrix represented by this control.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType Type
        {
            get	{
                return m_eMatrixType;
            }
            // Setting the type also switches CaptionColor between the impact and delay colors from
            // Config. The columns, validators and total row follow only after the next ShowData,
            // because they are built there from m_eMatrixType.
            set {
	            m_eMatrixType = value;
	            switch (m_eMatrixType)
	            {
	            case CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType.Impact:
		            CaptionColor = Config.Colors.ImpactMatrix;
		            break;
	            case CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType.Delay:
		            CaptionColor = Config.Colors.DelayMatrix;
		            break;
	            }
            }
        }


        /// <summary>
        /// Factor of the focused row. It is null when no VirtualRowObject is focused or the focused
        /// row carries no factor, such as the Total row.
        /// </summary>
        public CYNOVIO.Data.Factor RowFactor
        {
            get	{
                CYNOVIO.Data.Factor oFactor = null;
                VirtualRowObject oRow = FocusedRow as VirtualRowObject;
                if (oRow != null)
                {
                    oFactor = oRow.Factor;
                }
                return oFactor;
            }
        }

        /// <summary>
        /// Factor of the focused column. It is null for the ID, Name and Total columns, which are
        /// built without a factor.
        /// </summary>
        public CYNOVIO.Data.Factor ColumnFactor
        {
            get	{
                CYNOVIO.Data.Factor oFactor = null;
                VirtualColumnObject oColumn = FocusedColumn as VirtualColumnObject;
                if (oColumn != null)
                {
                    oFactor = oColumn.Factor;
                }
                return oFactor;
            }
        }

        /// <summary>
        /// Read once from Config when the control is created. While false, right-clicks show no
        /// export menu.
        /// </summary>
        Boolean m_bShowExport = Config.ExpertMode.EnableGraphicsExport;
        Boolean m_bShowExportMessage = true;

        /// <summary>
        /// StartProgressDisplay gets a title and a message before an export starts.
        /// FinishProgressDisplay gets null after the export ends, both on success and when it
        /// throws.
        /// </summary>
        public event Action<string, string>      StartProgressDisplay;
        public event Action<string, string, int> UpdateProgressDisplay;
        public event Action<string>              FinishProgressDisplay;

        /// <summary>
        /// Raised when the focused row or column changes, passing the view's event args. It is also
        /// raised after OnDeleteCell processes a cell, passing EventArgs.Empty.
        /// </summary>
        public event EventHandler FocusedCellChanged;

        //----------------------------------------------------------------------
        // METHODS                                                          
        //----------------------------------------------------------------------

        public MatrixGridControl ()
        {
            // InitializeComponent must run first: it creates the bar manager that the export menu
            // is shown with, and wires the virtual value, draw, delete and editor events on this
            // control.
            InitializeComponent();

            // Initialize this
            m_oGridControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnGridControlMouseClick);

            // Focus-related handlers go on the inner view, while the cell handlers are wired on
            // this control by the designer code.
            m_oGridView.LostFocus += new EventHandler(OnMatrixLostFocus);
            m_oGridView.FocusedColumnChanged += new FocusedColumnChangedEventHandler(OnFocusedColumnChanged);
            m_oGridView.FocusedRowChanged += new FocusedRowChangedEventHandler(OnFocusedRowChanged);
            // With sorting disabled, the rows keep the order ShowData builds: factor rows first,
            // and the Total row last in the impact matrix.
            m_oGridView.OptionsCustomization.AllowSort = false;
        }

        /// <summary>Determine the number of visible factors in the grid.</summary>
        public int ShowData()
        {
            // Rebuilds all rows and columns from the working project, between BeginUpdate and
            // EndUpdate. It returns the number of factor rows created, one per non-null factor. If
            // an exception is logged, it returns what had been counted up to that point.
            this.BeginUpdate();
            ColumnAutoWidth = false;
            int iResult = 0;
            m_bInitializingData = true;

            // Same color choice as the Type setter, repeated here so a rebuild always matches
            // m_eMatrixType.
            CaptionColor = Config.Colors.ImpactMatrix;
            if (m_eMatrixType != CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType.Impact)
            {
	            CaptionColor = Config.Colors.DelayMatrix;
            }

            try
            {
	            // Dropping the cached matrix makes the next read of InfluenceMatrix resolve the
	            // project's current period again, so a period change shows up after ShowData.
	            m_aInfluenceMatrix = null;

	            // Create the data structures
	            ArrayList aRows = new ArrayList();
	            ArrayList aFixedColumns = new ArrayList();
	            ArrayList aColumns = new ArrayList();

	            // Add a virtual indicator column
	            VirtualColumnObject oVirtualID = new VirtualColumnObject(" ", "Spalte:ID" , VirtualColumnObject.VColumnType.ID);
	            // The ID and Name columns are kept in their own list so they are added before
	            // every factor column.
	            VirtualColumnObject oVirtualName = new VirtualColumnObject(Resource.Matrix, "Spalte:Name" , VirtualColumnObject.VColumnType.Name);
	            aFixedColumns.Add(oVirtualID);
	            aFixedColumns.Add(oVirtualName);

	            // Add a column for every factor in the project
	            CYNOVIO.Data.FactorList aFactors = WorkingProject.FactorsByType(true);
	
	            // A missing WorkingProject throws on the line above and ends in the catch, which
	            // logs the exception.
	            if (aFactors != null)
	            {
		            // The list is sorted before the loop builds both rows and columns from it. Row
		            // i and column i therefore hold the same factor, and a factor meets itself on
		            // the diagonal.
		            aFactors.SortByType2();
		            foreach(CYNOVIO.Data.Factor oFactor in aFactors) {
			            if (oFactor != null)
			            {
				            VirtualColumnObject oVirtualColumn = new VirtualColumnObject(oFactor, m_eMatrixType);
				            aColumns.Add(oVirtualColumn);

				            // Create the corresponding row
				            VirtualRowObject oVirtualRow = new VirtualRowObject(oFactor);
				            aRows.Add(oVirtualRow);
				            iResult++;
			            }
		            }
	            }

	            // Only the impact matrix gets totals. They are a Total column of active sums, a
	            // row of type unknown that no value branch fills, and a Total row of passive sums.
	            // For N factors the impact grid has N + 2 rows and N + 3 columns, and the delay
	            // grid has N rows and N + 2 columns.
	            if (m_eMatrixType == CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType.Impact)
	            {
		            // Add a row to display the total of every column
		            VirtualColumnObject oColumn = new VirtualColumnObject(Resource.TotalActiveSum, "Spalte:Aktivsumme" , VirtualColumnObject.VColumnType.Total);
		            aColumns.Add(oColumn);
		            aRows.Add(new VirtualRowObject(VirtualRowObject.VRowType.unknown));
		            aRows.Add(new VirtualRowObject(VirtualRowObject.VRowType.Total));
	            }

	            // The old data source is dropped before the columns are cleared, and the new rows
	            // are bound only after all new columns exist.
	            BeginInit();
	            this.DataSource = null;
	            this.Columns.Clear();

	            // Show Columns in right order
	            foreach (CYNOVIO.Controls.CYNOVIO_GridControlColumn oColumn in aFixedColumns) {
					AddColumn(oColumn, 0);
	            }

	            foreach (CYNOVIO.Controls.CYNOVIO_GridControlColumn oColumn in aColumns) {
		            AddColumn(oColumn, 1);
	            }

	            FixLeft();
	            this.DataSource = aRows;
	            EndInit();
            }
            catch (Exception oEx)
            {
	            Log.LogException(oEx);
            }
            // The flag is cleared after the catch as well, so the handlers resume even when
            // building failed. InvalidateRows then repaints the grid with real values.
            m_bInitializingData = false;
            m_oGridView.InvalidateRows();
            EndUpdate();
            return iResult;
        }

        /// <summary>
        /// Column widths keyed by caption. GetFactorColumnWidths captures them and
        /// SetFactorColumnWidths reapplies them, for example around a ShowData that recreates the
        /// columns.
        /// </summary>
        Dictionary<string, int> m_aColumnWidths;

        /// <summary>
        /// AbsoluteIndex &gt; 1 skips the first two columns, which ShowData fills with the ID and
        /// Name columns. When two columns share a caption, only the first width is kept.
        /// </summary>
        public void GetFactorColumnWidths()
        {
            m_aColumnWidths = new Dictionary<string, int>();
            foreach (CYNOVIO.Controls.CYNOVIO_GridControlColumn oColumn in m_oGridView.Columns) {
                if (oColumn != null && oColumn.AbsoluteIndex > 1 && !m_aColumnWidths.ContainsKey(oColumn.Caption))
                {
                    m_aColumnWidths[oColumn.Caption] = oColumn.Width;
                }
            }
        }

        /// <summary>
        /// A column whose caption was captured gets that width back. New captions, or every column
        /// when nothing was captured, are auto-sized.
        /// </summary>
        public void SetFactorColumnWidths()
        {
            foreach (CYNOVIO.Controls.CYNOVIO_GridControlColumn oColumn in m_oGridView.Columns) {
                if (oColumn != null && oColumn.AbsoluteIndex > 1)
                {
                    if (m_aColumnWidths != null && m_aColumnWidths.ContainsKey(oColumn.Caption))
                    {
                        oColumn.Width = m_aColumnWidths[oColumn.Caption];
                    }
                    else
                    {
                        AutoSizeColumn(oColumn);
                    }
                }
            }
        }

        /// <summary>Fill the String for that influence.</summary>
        public Object GetValue(CYNOVIO.Data.Influence oInfluence)
        {
	        // A null result from the helper is replaced by the NonEditableCellValue marker.
	        // OnCustomDrawCell compares against that marker to paint the read-only background.
	        Object oResult = CYNOVIO.Controls.InfluenceMatrixHelper.GetValue(oInfluence, m_eMatrixType);
	        if (oResult == null)
	        {
		        oResult = CYNOVIO.Controls.CYNOVIO_GridControl.NonEditableCellValue;
	        }
	        return oResult;
        }

        /// <summary>
        /// Data-source element for one grid row. The grid hands it back through e.RowValue and
        /// GetRow, and its Type picks the branch that fills or paints each cell.
        /// </summary>
        public class VirtualRowObject
        {
	        public enum VRowType { unknown, Factor, Head, Total}
	
	        private CYNOVIO.Data.Factor m_oFactor = null;
	        private VRowType         m_eRowType;

	        /// <summary>Construct a row with the specified special type.</summary>
	        public VirtualRowObject (VRowType eRowType)
	        {
		        // Rows built this way carry no factor. ShowData uses this constructor for the
		        // unknown and Total rows of the impact matrix.
		        Type = eRowType;
	        }
	
	        /// <summary>Construct a row only containing the given factor.</summary>
	        public VirtualRowObject (CYNOVIO.Data.Factor oFactor)
	        {
		        Factor = oFactor;
		        Type = VRowType.Factor;
	        }
	
	        public CYNOVIO.Data.Factor Factor 
	        {
		        get	{
			        return m_oFactor;
		        }
		        set	{
			        m_oFactor = value;
		        }
	        }
	
	        public VRowType Type
	        {
		        get	{
			        return m_eRowType;
		        }
		        set	{
			        m_eRowType = value;
		        }
	        }
	
        }// </class VirtualRowObject>

        //----- VirtualColumnObject --------------------------------------------------

        public class VirtualColumnObject : CYNOVIO.Controls.CYNOVIO_GridControlColumn
        {
	        /// <summary>
	        /// ShowData creates ID, Name, Factor and Total columns. OnCustomDrawCell paints Empty
	        /// columns the same way as Total columns.
	        /// </summary>
	        public enum VColumnType
	        {
		        unknown,
		        Factor,
		        ID,
		        Name,
		        Total,
		        Empty,
	        }
	        private CYNOVIO.Data.Factor m_oFactor;
			private VColumnType	    m_eColumnType;

	        /// <summary>Virtual Column object with special type.</summary>
	        public VirtualColumnObject (String sCaption, String sFieldName, VColumnType eColumnType)
	        {
		        // The caller supplies the field name. OnGetVirtualCellValue and
		        // OnSetVirtualCellValue look the column up again by this name. m_eColumnType must
		        // be set before InitColumn, which reads Type.
		        Caption = sCaption;
		        FieldName = sFieldName;
		        m_eColumnType = eColumnType;
				ToolTip = "";
        		InitColumn();
	        }

	        /// <summary>Virtual Column object with special type.</summary>
	        public VirtualColumnObject (String sFieldName, VColumnType eColumnType)
	        {
		        // Same as the constructor above, but without a caption.
		        FieldName = sFieldName;
		        m_eColumnType = eColumnType;
				ToolTip = "";
				InitColumn();
	        }
	
	        /// <summary>Virtual Column object with special type.</summary>
	        public VirtualColumnObject (CYNOVIO.Data.Factor oFactor, CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType eMatrixType)
	        {
		        // Factor columns are editable, 40 pixels wide and centered. InitColumn turns focus
		        // off for every virtual column, so AllowFocus is set back to true only after it
		        // runs, which leaves factor columns as the only focusable ones.
		        m_oFactor = oFactor;
		        m_eColumnType = VColumnType.Factor;
		        Editable = true;
		        Width = 40;
		        AppearanceCell.Options.UseTextOptions = true;
		        AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		        AppearanceHeader.Options.UseTextOptions = true;
				AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
				if (oFactor != null)
				{
					// The factor's ID text becomes the field name, and the cell handlers map it
					// back to this column through ColumnByFieldName. A null factor leaves both
					// caption and field name unset.
					Caption = oFactor.LogicalID;
					FieldName = oFactor.ID.ToString();
				}
				// Add a validator to the column depending on the type of the matrix
				if (eMatrixType == CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType.Impact)
				{
					// Impact cells accept integers from -3 to 3, the same range OnCustomDrawCell
					// shades by strength.
					Validator = new CYNOVIO.Controls.CYNOVIO_IntRangeValidator(-3, 3, true, true);
				}
				else if(eMatrixType == CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType.Delay)
				{
					Validator = new CYNOVIO.Controls.CYNOVIO_DelayValidator();
				}
				InitColumn();
				OptionsColumn.AllowFocus = true;
			}

	        public CYNOVIO.Data.Factor Factor
	        {
		        get	{
			        return m_oFactor;
		        }
			}

    	    public VColumnType Type { get { return m_eColumnType; } }

            /// <summary>
            /// Shared setup for every virtual column: marked virtual with string values, not
            /// focusable, and cell text aligned to the top. Total columns additionally align cell
            /// and header text to the far side.
            /// </summary>
            protected void InitColumn()
	        {
		        IsVirtualColumn = true;
		        VirtualType = typeof(String);
                OptionsColumn.AllowFocus = false;
                AppearanceCell.Options.UseTextOptions = true;
		        AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;

		        if (VColumnType.Total == Type)
		        {
			        AppearanceCell.Options.UseTextOptions = true;
			        AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			        AppearanceHeader.Options.UseTextOptions = true;
			        AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
		        }
	        }

        } // </class VirtualColumnObject>
		/// <summary>Determine the total active sum of the current row.</summary>
		protected int TotalOfRow(int iRowHandle)
        {
            // Active sum of the row's factor from the influence matrix. Rows without a factor give
            // 0, and so does any exception, including one from a null InfluenceMatrix.
            int iResult = 0;
            VirtualRowObject oRow = GetRow(iRowHandle) as VirtualRowObject;
            if (oRow != null && oRow.Factor != null)
            {
                try
                {
                    iResult = InfluenceMatrix.ActiveSum(oRow.Factor);
                }
                catch {}
            }
            return iResult;
        }

        /// <summary>Determine the influence using row and column.</summary>
        private CYNOVIO.Data.Influence GetInfluence(VirtualRowObject oVirtualRowObject, VirtualColumnObject oColumn)
        {
            // Looks up the row factor against the column factor, in that order. It returns null
            // when either side has no factor or no matrix exists; otherwise it returns whatever
            // the matrix returns for the pair.
            CYNOVIO.Data.Influence oResult = null;

            if (oVirtualRowObject != null && oColumn != null)
            {
	            CYNOVIO.Data.Factor oFactor1 = oVirtualRowObject.Factor;
	            CYNOVIO.Data.Factor oFactor2 = oColumn.Factor;
	            CYNOVIO.Data.InfluenceMatrix oInfluences = InfluenceMatrix;
	            if (oInfluences != null && oFactor1 != null && oFactor2 != null)
	            {
		            oResult = oInfluences.GetInfluence(oFactor1, oFactor2);
	            }
            }
            return oResult;
        }

        /// <summary>Determine the total passive sum of the current column.</summary>
        private int TotalOfColumn(VirtualColumnObject oColumn)
        {
            // Passive sum of the column's factor. Columns without a factor give 0, and so does any
            // exception.
            int iResult = 0;
            if (oColumn != null && oColumn.Factor != null)
            {
                try
                {
                    iResult = InfluenceMatrix.PassiveSum(oColumn.Factor);
                }
                catch {}
            }
            return iResult;
        }

        //----- REACTIONS ------------------------------------------------------------

        private void OnGetVirtualCellValue(CYNOVIO.Controls.CYNOVIO_GridControl sender, CYNOVIO.Controls.CYNOVIO_GridControl.VirtualValueEventArg e)
        {
            // Fills each cell on demand. It finds the column by the requested field name and picks
            // a branch by column type, then by row type. e.Handled is set before any branch runs,
            // so cells no branch fills get no value. These include the unknown row, Head cells in
            // the ID column, and factor and total cells while m_bInitializingData is set.
            if (sender == null || e == null || WorkingProject == null)
            {
	            return;
            }
            GridColumnCollection oGridColumns = Columns as GridColumnCollection;
            if (oGridColumns == null)
            {
	            return;
            }
            VirtualColumnObject oColumn = oGridColumns.ColumnByFieldName(e.Fieldname) as VirtualColumnObject;
            VirtualRowObject oRow = e.RowValue as VirtualRowObject;
            if (oColumn == null || oRow == null)
            {
	            return;
            }
            try
            {
	            e.Handled = true;
	            switch (oColumn.Type)
	            {
	            // Factor rows show their active sum through TotalOfRow, and a Head row shows the
	            // caption resource. All other rows stay empty in this column.
	            case VirtualColumnObject.VColumnType.Total:
		            if (!m_bInitializingData)
		            {
			            if (VirtualRowObject.VRowType.Factor == oRow.Type)
			            {
				            e.CellValue = TotalOfRow(e.RowHandle);
			            }
			            else if (VirtualRowObject.VRowType.Head == oRow.Type)
			            {
				            e.CellValue = Resource.TotalActiveSum;
			            }
		            }
		            break;
	            case VirtualColumnObject.VColumnType.Factor:
		            if (!m_bInitializingData)
		            {
			            CYNOVIO.Data.Factor oColumnFactor = oColumn.Factor;
			            if (oColumnFactor != null)
			            {
				            switch (oRow.Type)
				            {
				            case VirtualRowObject.VRowType.Factor:
				        
				            CYNOVIO.Data.Factor oRowFactor = oRow.Factor;
				            // The diagonal cell of a factor with itself shows m_csDiagonalValue.
				            // OnStartingCellEditor never opens an editor there.
				            if (oColumnFactor.Equals(oRowFactor))
				            {
					            e.CellValue = m_csDiagonalValue;
				            }
				            else
				            {
					            CYNOVIO.Data.InfluenceMatrix oInfluences = InfluenceMatrix;
					            if (oInfluences != null)
					            {
						            Data.FactorExtension oRowExtension, oColumnExtension;
						            // Both factors need an extension for the current period. If
						            // either lacks one, the cell gets the NonEditableCellValue
						            // marker and is painted with the read-only background.
						            oRowExtension = oRowFactor.ExtensionForPeriod(WorkingProject.CurrentPeriod, true);
						            oColumnExtension = oColumnFactor.ExtensionForPeriod(WorkingProject.CurrentPeriod, true);
						            if (oRowExtension == null || oColumnExtension == null)
						            {
							            e.CellValue = CYNOVIO.Controls.CYNOVIO_GridControl.NonEditableCellValue;
						            }
						            else
						            {
							            // GetValue turns the influence into this matrix type's
							            // value. It also yields the marker when the helper has no
							            // value, for example when no influence exists.
							            CYNOVIO.Data.Influence oInfluence = oInfluences.GetInfluence(oRowFactor, oColumnFactor);
							            e.CellValue = GetValue(oInfluence);
						            }
					            }
					            else
					            {
						            e.CellValue = CYNOVIO.Controls.CYNOVIO_GridControl.NonEditableCellValue;
					            }
				            }
				            break;
				            case VirtualRowObject.VRowType.Head:
				            {
					            CYNOVIO.Data.Factor oFactor = oColumn.Factor;
					            if (oFactor != null)
					            {
						            e.CellValue = oFactor.LogicalID;
					            }
					            break;
				            }
				            case VirtualRowObject.VRowType.Total:
				            {
					            // Bottom row of the impact matrix: the passive sum of this
					            // column's factor.
					            e.CellValue = TotalOfColumn(oColumn);
					            break;
				            }
				            }
			            }
		            }
		            break;
	            // The Name column shows the factor's name on factor rows and the Sum resource on
	            // the Total row. Other rows stay empty.
	            case VirtualColumnObject.VColumnType.Name:
		            switch (oRow.Type)
		            {
		            case VirtualRowObject.VRowType.Factor:
		            {
			            CYNOVIO.Data.Factor oFactor = oRow.Factor;
			            if (oFactor != null)
			            {
				            e.CellValue = oFactor.Name;
			            }
			            break;
		            }
		            case VirtualRowObject.VRowType.Total:
			            e.CellValue = Resource.Sum;
			            break;
		            }
		            break;
	            case VirtualColumnObject.VColumnType.ID:
		            switch (oRow.Type)
		            {
		            case VirtualRowObject.VRowType.Factor:
		            {
			            CYNOVIO.Data.Factor oFactor = oRow.Factor;
			            if (oFactor != null)
			            {
				            e.CellValue = oFactor.LogicalID;
			            }
			            break;
		            }
		            case VirtualRowObject.VRowType.Head:
			            break;
		            }
		            break;
	            }
            }
            catch (Exception oEx)
            {
	            Log.LogException(oEx);
            }
        }

        /// <summary>
        /// Writes an edited value back. Only factor-row by factor-column cells off the diagonal are
        /// stored; every other cell is still marked handled and its value is dropped. A missing
        /// influence is created for the pair, and SetValue then applies the value for the current
        /// matrix type. A true result stores the influence with SetInfluence, and false removes the
        /// pair with DeleteInfluence.
        /// </summary>
        private void OnSetVirtualCellValue(CYNOVIO.Controls.CYNOVIO_GridControl sender, CYNOVIO.Controls.CYNOVIO_GridControl.VirtualValueEventArg e)
        {
            if (m_bInitializingData)
            {
	            return;
            }
            if (sender == null || e == null || WorkingProject == null)
            {
	            return;
            }
            GridColumnCollection oGridColumns = Columns as GridColumnCollection;
            if (oGridColumns == null)
            {
	            return;
            }
            VirtualColumnObject oColumn = oGridColumns.ColumnByFieldName(e.Fieldname) as VirtualColumnObject;
            VirtualRowObject oRow = e.RowValue as VirtualRowObject;
            if (oColumn == null || oRow == null)
            {
	            return;
            }
            try
            {
	            e.Handled = true;

	            if ((oColumn.Type == VirtualColumnObject.VColumnType.Factor) && (oRow.Type == VirtualRowObject.VRowType.Factor))
	            {
		            CYNOVIO.Data.Factor oFactor1 = oRow.Factor;
		            CYNOVIO.Data.Factor oFactor2 = oColumn.Factor;
		            // The diagonal is detected here by reference, while OnGetVirtualCellValue uses
		            // Equals.
		            if (oFactor1 != oFactor2)
		            {
			            if (oFactor1 != null && oFactor2 != null)
			            {
				            CYNOVIO.Data.InfluenceMatrix oInfluences = InfluenceMatrix;
				            if (oInfluences != null)
				            {
					            CYNOVIO.Data.Influence oInfluence = oInfluences.GetInfluence(oFactor1, oFactor2);
					            if (oInfluence == null)
					            {
						            oInfluence = new CYNOVIO.Data.Influence(oInfluences, oFactor1, oFactor2);
					            }
					            if (oInfluence != null)
					            {
						            // The store or delete is bracketed by BeginUpdate and
						            // EndUpdate, so the grid redraws afterwards and picks up new
						            // sums from TotalOfRow and TotalOfColumn.
						            BeginUpdate();
						            if (CYNOVIO.Controls.InfluenceMatrixHelper.SetValue(oInfluence, m_eMatrixType, e.CellValue))
						            {
							            oInfluences.SetInfluence(oInfluence);
						            }
						            else // delete
						            {
							            oInfluences.DeleteInfluence(oFactor1, oFactor2);
						            }
						            EndUpdate();
					            }
				            }
			            }
		            }
	            }
            }
            catch (Exception oEx)
            {
	            Log.LogException(oEx);
            }
        }

        /// <summary>
        /// Text placed in diagonal cells by OnGetVirtualCellValue.
        /// </summary>
        String  m_csDiagonalValue = "";

        /// <summary>
        /// The diagonal, read-only and total backgrounds all use the same light gray.
        /// </summary>
        private readonly Color     m_coDiagonalBkColor = Color.FromArgb(232, 232, 232);
        private readonly Color     m_coReadonlyBkColor = Color.FromArgb(232, 232, 232);
        private readonly Color     m_coTotalBkColor    = Color.FromArgb(232, 232, 232);

        /// <summary>
        /// Chooses a background and text color from the column type, row type and cell value, and
        /// calls SetCellColor with each chosen background. Only when a brush was chosen does it
        /// fill the cell, outline the focused cell, mark comments, draw the text and set e.Handled.
        /// Otherwise the grid paints the cell itself.
        /// </summary>
        private void OnCustomDrawCell(CYNOVIO.Controls.CYNOVIO_GridControl sender, CYNOVIO.Controls.CYNOVIO_GridControl.CustowDrawCellEventArg e)
        {
            if (m_bInitializingData)
            {
	            return;
            }
            if (e == null)
            {
	            return;
            }
            if (e.Graphics == null || e.Appearance == null)
            {
	            return;
            }

            VirtualColumnObject oColumn = e.Column as VirtualColumnObject;
            VirtualRowObject oRow = GetRow(e.RowHandle) as VirtualRowObject;
            if (oColumn == null || oRow == null)
            {
	            return;
            }

            // While the focused cell's editor is open, painting of that cell is left to the grid.
            if (IsEditing && (FocusedColumn == oColumn) && (FocusedRowHandle == e.RowHandle)) // Hack because gridview doesn't paint the rect of the focused cell !?
            {
	            return;
            }

	        Rectangle oRect = e.Bounds;
	
	        Color oBkColor = Color.White;
	        Brush oBkBrush = null;
	        Boolean bTextInverted  = false;
            Boolean bCommentExists = false;
	        switch (oColumn.Type)
	        {
	        case VirtualColumnObject.VColumnType.Total:
	        case VirtualColumnObject.VColumnType.Empty:
		        oBkBrush = CYNOVIO.Controls.InfluenceMatrixHelper.CreateBrush(m_coTotalBkColor, Rectangle.Empty);
		        // Prepare Cell to be painted with the standard color used in total column
                SetCellColor(e.RowHandle, e.Column, m_coTotalBkColor);
		        // Each branch decides the text color with UseWhiteTextOn for the background it
		        // chose.
		        bTextInverted = CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(m_coTotalBkColor);
		        break;
	        case VirtualColumnObject.VColumnType.Name:
	        case VirtualColumnObject.VColumnType.ID:
		        oBkColor = Color.Transparent;
		        // Name and ID cells start transparent. The Total row uses the total gray, and
		        // factor rows use the factor's color when ColorOfFactor returns true. Otherwise no
		        // brush is chosen and the grid paints these cells.
		        if (VirtualRowObject.VRowType.Total == oRow.Type)
		        {
                    oBkBrush = CYNOVIO.Controls.InfluenceMatrixHelper.CreateBrush(m_coTotalBkColor, Rectangle.Empty);
			        // Prepare Cell to be painted with the standard color used in total column
                    SetCellColor(e.RowHandle, e.Column, m_coTotalBkColor);
			        bTextInverted = CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(m_coTotalBkColor);
		        }
		        else if(CYNOVIO.Controls.InfluenceMatrixHelper.ColorOfFactor(oRow.Factor, ref oBkColor))
		        {
			        oBkBrush = CYNOVIO.Controls.InfluenceMatrixHelper.CreateBrush(oBkColor, e.Bounds);
			        SetCellColor(e.RowHandle, e.Column, oBkColor);
			        bTextInverted = CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(oBkColor);
		        }
		        break;
	        case VirtualColumnObject.VColumnType.Factor:
		        if (VirtualRowObject.VRowType.Factor == oRow.Type)
		        {
			        CYNOVIO.Data.Influence oInfluence = GetInfluence(oRow, oColumn);
                    // The diagonal check runs before the value checks, so a diagonal cell is
                    // always gray whatever its value. It compares factors by reference.
                    if (oRow.Factor != null && oRow.Factor == oColumn.Factor)
			        {
				        oBkBrush = CYNOVIO.Controls.InfluenceMatrixHelper.CreateBrush(m_coDiagonalBkColor, Rectangle.Empty);
				        // Prepare cell to be painted with correct color for a diagonal
                        SetCellColor(e.RowHandle, e.Column, m_coDiagonalBkColor);
				        bTextInverted = CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(m_coDiagonalBkColor);
				        // Make sure cell is a little bigger than others
				        oRect.Height += 2;
				        // For bounds X=10, Y=20, 40 by 18, the fill becomes X=9, Y=19, 42 by 20,
				        // reaching one pixel past each edge.
				        oRect.Width  += 2;
				        oRect.X -= 1;
				        oRect.Y -= 1;
			        }
			        else if(CYNOVIO.Controls.CYNOVIO_GridControl.NonEditableCellValue == e.CellValue)
			        {
				        // Reference comparison against the marker returned by GetValue, or set for
				        // factors without an extension in the current period.
				        oBkBrush = CYNOVIO.Controls.InfluenceMatrixHelper.CreateBrush(m_coReadonlyBkColor, Rectangle.Empty);
				        // Prepare cell using the correct color for readonly cells
                        SetCellColor(e.RowHandle, e.Column, m_coReadonlyBkColor);
				        bTextInverted = CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(m_coReadonlyBkColor);
			        }
			        else if((e.DisplayText.Length == 0) || (e.CellValue == null))
			        {
				        // A cell with empty text or a null value gets a plain white background.
				        oBkBrush = Brushes.White;
				        // Prepare cell using the correct color for impact cells
                        SetCellColor(e.RowHandle, e.Column, Color.White);
			        }
			        else // handle  impact or delay matrix
			        {
				        if (m_eMatrixType == CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType.Impact)
				        {
					        if (oInfluence != null)
					        {
						        // Impact cells check CommentStrength for a comment; the delay
						        // branch checks CommentDelay instead.
						        bCommentExists = !CYNOVIO.Data.FString.IsNullOrEmpty(oInfluence.CommentStrength);
					        }
					        // ConvertToInt falls back to 0 when the cell value can't be converted,
					        // so the cell is then painted white.
					        int iValue = CYNOVIO.Controls.CYNOVIO_ControlHelper.ConvertToInt(e.CellValue, 0);
					        if (iValue == 0)
					        {
						        oBkBrush = Brushes.White;
				                // Prepare cell using the correct color for impact cells
                                SetCellColor(e.RowHandle, e.Column, Color.White);
					        }
					        else if(0 < iValue)
					        {
						        oBkColor = Config.Colors.PositiveImpact;
						        // For values 1 and 2, ChangeColor gets (3 - v) / 3, which is 2/3
						        // and 1/3. At 3 the configured PositiveImpact color is used
						        // unchanged.
						        if (iValue < 3)
						        {
							        oBkColor = Netron.GraphLib.GraphicsHelper.ChangeColor(oBkColor, (3f - iValue)/3f);
						        }
						        bTextInverted = CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(oBkColor);
						        oBkBrush = CYNOVIO.Controls.InfluenceMatrixHelper.CreateBrush(oBkColor, e.Bounds);
                                // Prepare cell using the correct color for impact cells with positive values
                                SetCellColor(e.RowHandle, e.Column, oBkColor);
					        }
					        else
					        {
						        oBkColor = Config.Colors.NegativeImpact;
						        // Mirror of the positive case: -1 gives 2/3, -2 gives 1/3, and -3
						        // uses NegativeImpact unchanged.
						        if (iValue > -3)
						        {
							        oBkColor = Netron.GraphLib.GraphicsHelper.ChangeColor(oBkColor, (iValue + 3f)/3f);
						        }
						        bTextInverted = CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(oBkColor);
						        oBkBrush = CYNOVIO.Controls.InfluenceMatrixHelper.CreateBrush(oBkColor, e.Bounds);
                                // Prepare cell using the correct color for impact cells with negative values
                                SetCellColor(e.RowHandle, e.Column, oBkColor);
					        }
				        }
				        else if(CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType.Delay == m_eMatrixType)
				        {
					        if (oInfluence != null)
					        {
						        bCommentExists = !CYNOVIO.Data.FString.IsNullOrEmpty(oInfluence.CommentDelay);
					        }
					        // CellValue can't be null here, because the empty-or-null branch above
					        // caught it. The lower-cased text goes to StringToDelay. Positive
					        // delays pass the Delay color through ChangeColor with (4 - v) / 4,
					        // for example 1 gives 0.75, 2 gives 0.5 and 4 gives 0. Zero or
					        // negative delays are painted white.
					        int iValue = CYNOVIO.Controls.InfluenceMatrixHelper.StringToDelay(e.CellValue.ToString().ToLower());
					        oBkColor = Config.Colors.Delay;
					        if (0 < iValue)
					        {
						        oBkColor = Netron.GraphLib.GraphicsHelper.ChangeColor(oBkColor, (4f - iValue)/4f);
						        oBkBrush = CYNOVIO.Controls.InfluenceMatrixHelper.CreateBrush(oBkColor, e.Bounds);
				                // Prepare cell using the correct color for delay cells
                                SetCellColor(e.RowHandle, e.Column, oBkColor);
					        }
					        else
					        {
						        oBkBrush = Brushes.White;
				                // Prepare cell using the correct color for impact cells
                                SetCellColor(e.RowHandle, e.Column, Color.White);
					        }
					        bTextInverted = CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(oBkColor);
				        }
			        }
		        }
		        else if(VirtualRowObject.VRowType.Total == oRow.Type)
		        {
			        oBkBrush = CYNOVIO.Controls.InfluenceMatrixHelper.CreateBrush(m_coTotalBkColor, Rectangle.Empty);
			        // Prepare cell using the standard color used in total column
                    SetCellColor(e.RowHandle, e.Column, m_coTotalBkColor);
			        bTextInverted = CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(m_coTotalBkColor);
		        }
		        break;
	        }
	
	        // Only cells that got a brush are painted here and marked handled.
	        if (oBkBrush != null)
	        {
                e.Graphics.FillRectangle(oBkBrush, oRect);
		        // Handle the case when we are not in editing mode but
		        // the cell is the current cell (and does not get selected
		        // without any current editors)
		        if (!IsEditing && (FocusedColumn == oColumn) && (FocusedRowHandle == e.RowHandle))
		        {
			        // The outline is drawn one pixel outside the cell bounds, so the fill doesn't
			        // cover it.
			        e.Graphics.DrawRectangle(Pens.Black, e.Bounds.Left - 1, e.Bounds.Top - 1, e.Bounds.Width + 1, e.Bounds.Height + 1);
		        }
                if (bCommentExists)
                {
                    // A comment is marked by a red triangle in the top-right corner with 4-pixel
                    // legs. For Right=100 and Top=20 the points are (95,20), (99,20) and (99,24).
                    // The two checks below clamp the points into narrow or short cells.
                    Point oTopRight = new Point(oRect.Right - 1 - 4, oRect.Top);
                    Point oRight    = new Point(oRect.Right - 1, oRect.Top);
                    Point oCenter   = new Point(oRect.Right - 1, oRect.Top + 4);
                    if (oRect.Left > oTopRight.X)
                    {
                        oTopRight.X = oRect.Left;
                    }
                    if (oRect.Bottom < oCenter.Y)
                    {
                        oCenter.Y = oRect.Bottom;
                    }
                    Brush oBrush = CYNOVIO.Controls.InfluenceMatrixHelper.CreateBrush(Color.FromArgb(255, 64, 64), Rectangle.Empty);
                    Pen oPen = new Pen(oBrush, 1);
                    e.Graphics.FillClosedCurve(oBrush, new Point[] { oTopRight, oRight, oCenter });
                    e.Graphics.DrawLines(oPen, new Point[] { oTopRight, oRight, oCenter });
                    oPen.Dispose();
                    oPen = null;
                    oBrush.Dispose();
                    oBrush = null;
                }
                // Slightly move the text to the right
                oRect.X += 1;
                // The text is shifted one pixel right and drawn in white or black according to
                // bTextInverted. The brush made here is disposed right after drawing.
                Brush oBrush2 = new SolidBrush(
                        bTextInverted ? Color.White : Color.Black);
                // The font and string format come from the cell's appearance, so the column's
                // alignment settings apply to hand-drawn text too.
                StringFormat oFormat = e.Appearance.GetStringFormat(e.Appearance.GetTextOptions());
                e.Graphics.DrawString(e.DisplayText, e.Appearance.Font, oBrush2, oRect, oFormat);
                oBrush2.Dispose();
                oBrush2 = null;
		        // Handled stops the grid from drawing its default content over this cell.
		        e.Handled = true;
		        oBkBrush = null;
	        }
        }

        void OnStartingCellEditor(object sender, CancelEventArgs e)
        {
            // Cancels editing everywhere except factor-row by factor-column cells off the
            // diagonal. When no virtual row or column is focused, or e is null, it returns without
            // cancelling.
            VirtualColumnObject oColumn = FocusedColumn as VirtualColumnObject;
	        VirtualRowObject    oRow    = FocusedRow as VirtualRowObject;
	        if (oColumn == null || e == null || oRow == null)
	        {
		        return;
	        }

            if (VirtualRowObject.VRowType.Factor == oRow.Type && VirtualColumnObject.VColumnType.Factor == oColumn.Type)
	        {
		        // Factors are compared by reference, as in OnSetVirtualCellValue.
		        if (oColumn.Factor == oRow.Factor)
		        {
			        e.Cancel = true;
			        return;
		        }
	        }
	        else
	        {
		        e.Cancel = true;
		        return;
	        }
        }

        private void OnFocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
	        // Both focus changes funnel into the single FocusedCellChanged event.
	        if (FocusedCellChanged != null)
	        {
		        FocusedCellChanged(this, e);
	        }
        }

        private void OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
	        if (FocusedCellChanged != null)
	        {
		        FocusedCellChanged(this, e);
	        }
        }

        private void OnDeleteCell(CYNOVIO.Controls.CYNOVIO_GridControl sender)
        {
	        // Handles the grid's delete request for the focused cell. It follows the same path as
	        // OnSetVirtualCellValue, but passes an empty string to SetValue. A false result
	        // removes the pair from the matrix.
	        try
	        {
		        VirtualColumnObject oColumn = FocusedColumn as VirtualColumnObject;
		        VirtualRowObject    oRow    = FocusedRow as VirtualRowObject;
		        if (oRow != null && oColumn != null &&
			        VirtualColumnObject.VColumnType.Factor == oColumn.Type &&
			        VirtualRowObject.VRowType.Factor == oRow.Type)
		        {
			        CYNOVIO.Data.Factor oFactor1 = oRow.Factor;
			        CYNOVIO.Data.Factor oFactor2 = oColumn.Factor;
			        if (oFactor1 != oFactor2)
			        {
				        if (oFactor1 != null && oFactor2 != null)
				        {
					        CYNOVIO.Data.InfluenceMatrix oInfluences = InfluenceMatrix;
					        if (oInfluences != null)
					        {
						        CYNOVIO.Data.Influence oInfluence = oInfluences.GetInfluence(oFactor1, oFactor2);
						        if (oInfluence == null)
						        {
							        oInfluence = new CYNOVIO.Data.Influence(oInfluences, oFactor1, oFactor2);
						        }
						        if (oInfluence != null)
						        {
                                    BeginUpdate();
							        if (CYNOVIO.Controls.InfluenceMatrixHelper.SetValue(oInfluence, m_eMatrixType, ""))
							        {
								        oInfluences.SetInfluence(oInfluence);
							        }
							        else // delete
							        {
								        oInfluences.DeleteInfluence(oFactor1, oFactor2);
							        }
                                    EndUpdate();
					        
					        
					        // Raised only when an influence was processed, so listeners showing
					        // the focused influence see the changed cell.
					        if (FocusedCellChanged != null)
					        {
						        FocusedCellChanged(this, EventArgs.Empty);
					        }
						        }
					        }
				        }
			        }
		        }
	        }
	        catch (Exception oEx)
	        {
		        Log.LogException(oEx);
	        }
        }

        //----- EVENTS ---------------------------------------------------------------

        void OnMatrixLostFocus(object sender, EventArgs e)
        {
	        // The focused row and column are read before the editor closes. An open editor is
	        // closed only when ValidateEditor accepts its value.
	        int iRowHandle = FocusedRowHandle;
	        CYNOVIO.Controls.CYNOVIO_GridControlColumn oColumn = FocusedColumn;
	        if (IsEditing)
	        {
		        if (ValidateEditor())
		        {
			        CloseEditor(false);
		        }
	        }
	        // The focused cell, or the whole row when no column is focused, is invalidated.
	        // OnCustomDrawCell then repaints it and draws the focus outline, which it draws only
	        // when no editor is open.
	        if (iRowHandle != CYNOVIO.Controls.CYNOVIO_GridControl.InvalidRowHandle)
	        {
		        if (oColumn != null)
		        {
			        m_oGridView.InvalidateRowCell(iRowHandle, oColumn);
		        }
		        else
		        {
			        m_oGridView.InvalidateRow(iRowHandle);
		        }
	        }
        }

        /// <summary>
        /// Created on the first right-click and reused after that.
        /// </summary>
        DXPopupMenu m_oContextMenuExport = null;

        /// <summary>
        /// Builds a one-item menu whose item runs OnMenuItemClicked. Exceptions are logged, and
        /// whatever had been built so far is returned.
        /// </summary>
        private DXPopupMenu CreateContextMenuExport()
        {
            DXPopupMenu oResult = null;
            try
            {
	            oResult = new DXPopupMenu();
	            oResult.MenuViewType = DevExpress.Utils.Menu.MenuViewType.Menu;
	
                DXMenuItem oItemGridExportXls = new DXMenuItem(Resources.Resource.Export, new EventHandler(this.OnMenuItemClicked));
	            oResult.Items.Add(oItemGridExportXls);
            }
            catch (Exception oEx)
            {
	            Log.LogException(oEx);
            }
            return oResult;
        }

        private void OnGridControlMouseClick(object sender, MouseEventArgs e)
        {
            // When CreateContextMenuExport returns null, nothing is shown and nothing is cached,
            // so the next right-click tries again.
            if (e.Button == MouseButtons.Right &&  m_bShowExport)
            {
	            if (m_oContextMenuExport == null)
	            {
		            if ((m_oContextMenuExport = CreateContextMenuExport()) != null)
		            {
			            ((IDXDropDownControl)m_oContextMenuExport).Show(m_oBarManager, this, e.Location);
		            }
	            }
	            else
	            {
		            ((IDXDropDownControl)m_oContextMenuExport).Show(m_oBarManager, this, e.Location);
	            }
            }
        }

        void OnMenuItemClicked(object sender, EventArgs e)
        {
            // The popup is hidden before ExportMatrix opens its file dialog.
            m_oContextMenuExport.HidePopup();
            ExportMatrix();
        }

        private void ExportMatrix()
        {
            // Shows the image export dialog and does nothing unless it returns OK. It then raises
            // the progress events, exports through MatrixExporter for the current period, and
            // shows either an error or an information message. Any exception also closes the
            // progress display, shows the generic export error and is logged.
            String csSubject = String.Empty;
            Boolean bSearchLegend = true;
            try
            {
	            String sErrorMessage = String.Empty;
	            String csFileTypeMatrix = "";
	            // Suggests the impact or delay file-type label in the dialog, depending on the
	            // matrix type.
	            switch (m_eMatrixType)
	            {
	            case CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType.Impact:
		            csFileTypeMatrix = Resource.ImpactMatrix;
		            break;
	            case CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType.Delay:
		            csFileTypeMatrix = Resource.DelayMatrix;
		            break;
	            }
	
	            CYNOVIO.Controls.ImageExportDialogResult oResult = CYNOVIO.Controls.ImageExportHelper.ShowImageExportDialog(Resources.Resource.ExportMatrix, csFileTypeMatrix, CYNOVIO.ComponentDefs.ImageFileType.ALLBUTGIF, CYNOVIO.ComponentDefs.ImageFileType.UNKNOWN, null);
	            if (oResult.DlgResult == DialogResult.OK)
	            {
		            if (StartProgressDisplay != null && m_bShowExportMessage)
		            {
			            StartProgressDisplay(Resources.Resource.ExportMatrix, Resources.Resource.ExportMatrixMessage);
		            }
		
		            // Walks up the parent chain to the first DVImpactMatrix or DVDelayMatrix and
		            // uses its LegendText for the export. Reaching the top without one leaves the
		            // legend empty.
		            Control oParent = this;
		            while (bSearchLegend)
		            {
			            oParent = oParent.Parent;
			            if (oParent != null)
			            {
				            if (oParent is DVImpactMatrix || oParent is DVDelayMatrix)
				            {
					            bSearchLegend = false;
					            if (oParent is DVImpactMatrix)
					            {
						            csSubject = ((DVImpactMatrix)oParent).LegendText;
					            }
					            else
					            {
						            csSubject = ((DVDelayMatrix)oParent).LegendText;
					            }
				            }
			            }
			            else
			            {
				            bSearchLegend = false;
			            }
		            }

		            // The exporter gets WorkingProject, so the parent's working project is used
		            // when no project was assigned explicitly.
		            MatrixExporter oExporter = new MatrixExporter(WorkingProject,WorkingProject.CurrentPeriod, m_eMatrixType);
		            // The export resolution comes from the chart settings in Config. A false
		            // result from ExportMatrix turns into the error message shown below.
		            oExporter.Resolution = Config.Charts.ExportResolution;
		            oExporter.LegendText = csSubject;
		            if (!oExporter.ExportMatrix(oResult.FileName, Caption, 0, CYNOVIO.Controls.ImageExportHelper.ToIF(oResult.Format)))
		            {
			            sErrorMessage = Resources.Resource.ErrorExportMatrix;
		            }
		            // The progress display is closed before any message box opens.
		            if (FinishProgressDisplay != null && m_bShowExportMessage)
		            {
			            FinishProgressDisplay(null);
		            }
		            if (!String.IsNullOrEmpty(sErrorMessage))
		            {
			            CYNOVIO.Controls.MBH.Error(ParentForm, sErrorMessage);
		            }
		            else
                    {
			            // On success, the user gets an information message naming the exported
			            // file.
			            String csMessageToShow = String.Format(Resources.Resource.QuestionOpenResult, oResult.FileName);
			            CYNOVIO.Controls.MBH.Information(ParentForm, csMessageToShow, Resources.Resource.ExportMatrix);
		            }
	            }
            }
            catch (Exception oEx)
            {
	            // The exception path also closes the progress display before the error box is
	            // shown.
	            if (FinishProgressDisplay != null && m_bShowExportMessage)
	            {
		            FinishProgressDisplay(null);
	            }
	            CYNOVIO.Controls.MBH.Error(ParentForm, Resources.Resource.ErrorExportMatrix);
	            Log.LogException(oEx);
            }
        }
    }//</class>
}//</namespace>
