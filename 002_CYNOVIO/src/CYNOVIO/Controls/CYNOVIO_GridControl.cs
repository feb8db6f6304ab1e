// Replacement for the program's missing control of this name: written from this project's callers.
namespace CYNOVIO.Controls
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using DevExpress.Data;
	using DevExpress.Utils;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraGrid;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraGrid.Views.Base;
	using DevExpress.XtraGrid.Views.Grid;
	using WELVAVEX.Configuration;

	// A caption strip over a grid whose rows are the objects of DataSource. A column shows the row's
	// property named by its Fieldname; a virtual column asks the owner through GetVirtualCellValue and
	// hands edits back through SetVirtualCellValue. The column's validator refuses invalid edits.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class CYNOVIO_GridControl : DevExpress.XtraEditors.XtraUserControl, ISupportInitialize
	{
		public static readonly int InvalidRowHandle = GridControl.InvalidRowHandle;
		// A cell with this value is shown empty and grey and cannot be edited.
		public static readonly object NonEditableCellValue = new object();

		protected GridControl m_oGridControl;
		protected GridView m_oGridView;
		/// <summary>
		/// Owns the tooltip controller created in the constructor, which is disposed with this
		/// control.
		/// </summary>
		private readonly IContainer components = new Container();
		private readonly Label m_oCaption;
		private bool m_bShowCaption, m_bStretchLast;
		/// <summary>
		/// m_oEditColumn is the column of the editor opened last and is set when the editor is
		/// shown; the validation handlers use it. m_oSortColumn and m_eSortOrder remember the last
		/// header click, so a second click on the same column reverses the order.
		/// </summary>
		private CYNOVIO_GridControlColumn m_oEditColumn, m_oSortColumn;
		private ColumnSortOrder m_eSortOrder;
		/// <summary>
		/// Keyed by row handle and column. Handles refer to positions in the current data source,
		/// so the map is cleared whenever DataSource is set.
		/// </summary>
		private readonly Dictionary<Tuple<int, GridColumn>, Color> m_aCellColors = new Dictionary<Tuple<int, GridColumn>, Color>();

		/// <summary>
		/// For reads, the owner must set Handled for its CellValue to be shown; for writes,
		/// CellValue carries the edited value and Handled is not looked at.
		/// </summary>
		public class VirtualValueEventArg : EventArgs
		{
			public VirtualValueEventArg(object poRow, int piRowHandle, string psFieldname, object poValue)
			{
				RowValue = poRow;
				RowHandle = piRowHandle;
				Fieldname = psFieldname;
				CellValue = poValue;
			}

			public object RowValue { get; }
			public int RowHandle { get; }
			public string Fieldname { get; }
			public object CellValue { get; set; }
			public bool Handled { get; set; }
		}

		/// <summary>
		/// Column is null when the grid column is not a CYNOVIO_GridControlColumn.
		/// </summary>
		public class CellValueChangedEventArg : EventArgs
		{
			public CellValueChangedEventArg(int piRowHandle, CYNOVIO_GridControlColumn poColumn)
			{
				RowHandle = piRowHandle;
				Column = poColumn;
			}

			public int RowHandle { get; }
			public CYNOVIO_GridControlColumn Column { get; }
		}

		// The owner paints the cell itself and sets Handled.
		public class CustowDrawCellEventArg : EventArgs
		{
			/// <summary>
			/// Wraps the grid's own arguments, so setting Handled here sets it on the grid's event.
			/// </summary>
			private readonly RowCellCustomDrawEventArgs m_oArgs;
			public CustowDrawCellEventArg(RowCellCustomDrawEventArgs poArgs) { m_oArgs = poArgs; }

			public Graphics Graphics => m_oArgs.Graphics;
			public AppearanceObject Appearance => m_oArgs.Appearance;
			public Rectangle Bounds => m_oArgs.Bounds;
			public CYNOVIO_GridControlColumn Column => m_oArgs.Column as CYNOVIO_GridControlColumn;
			public int RowHandle => m_oArgs.RowHandle;
			public object CellValue => m_oArgs.CellValue;
			public string DisplayText => m_oArgs.DisplayText;
			public bool Handled { get => m_oArgs.Handled; set => m_oArgs.Handled = value; }
		}

		/// <summary>
		/// The class has no members.
		/// </summary>
		public class FocusedRowChangingEventArg : EventArgs { }

		public event GetSetVirtualValueEventHandler GetVirtualCellValue, SetVirtualCellValue;
		public event CellValueChangedEventHandler CellValueChanging, CellValueChanged;
		public event CustomDrawCellEventHandler CustomDrawCell;
		public event CancelEventHandler StartingCellEditor;
		public event GridControlEventHandler FocusedRowChanged, ReturnPressed, InsertRow, DeleteRow;
		public event ToolTipEventHandler BeforeShowToolTip;
		public event Action<string, ColumnSortOrder> GridColumnSort;

		/// <summary>
		/// Builds the grid and the caption label and routes the grid's events to this control's
		/// events.
		/// </summary>
		public CYNOVIO_GridControl()
		{
			m_oGridControl = new GridControl { Dock = DockStyle.Fill, Name = "m_oGridControl" };
			m_oGridView = (GridView)m_oGridControl.MainView;
			m_oCaption = new Label { Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft, Visible = false };
			m_oCaption.Font = new Font(m_oCaption.Font, FontStyle.Bold);
			Controls.Add(m_oGridControl);
			// The caption is added after the grid, and WinForms docks later-added controls first.
			// The caption therefore takes the top strip and the grid fills the rest.
			Controls.Add(m_oCaption);
			Name = "CYNOVIO_GridControl";

			// the owner sorts its list itself (GridColumnSort)
			m_oGridView.OptionsCustomization.AllowSort = false;
			m_oGridView.CustomUnboundColumnData += OnUnboundColumnData;
			// The sentinel is shown as an empty cell instead of as the object's text.
			m_oGridView.CustomColumnDisplayText += (s, e) => { if (e.Value == NonEditableCellValue) e.DisplayText = ""; };
			m_oGridView.ShowingEditor += OnShowingEditor;
			// The column is recorded before colouring, since ColourEditor reads the validator from
			// it.
			m_oGridView.ShownEditor += (s, e) => { m_oEditColumn = FocusedColumn; ColourEditor(); };
			m_oGridView.ValidatingEditor += OnValidatingEditor;
			// The open editor is coloured again on every change of its value, before the owner is
			// told.
			m_oGridView.CellValueChanging += (s, e) =>
			{
				ColourEditor();
				CellValueChanging?.Invoke(this, new CellValueChangedEventArg(e.RowHandle, e.Column as CYNOVIO_GridControlColumn));
			};
			m_oGridView.CellValueChanged += (s, e) => CellValueChanged?.Invoke(this, new CellValueChangedEventArg(e.RowHandle, e.Column as CYNOVIO_GridControlColumn));
			m_oGridView.CustomDrawCell += (s, e) => CustomDrawCell?.Invoke(this, new CustowDrawCellEventArg(e));
			m_oGridView.RowCellStyle += OnRowCellStyle;
			m_oGridView.FocusedRowChanged += (s, e) => FocusedRowChanged?.Invoke(this);
			m_oGridControl.KeyDown += OnGridKeyDown;
			m_oGridControl.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) OnDoubleClick(e); };
			m_oGridControl.ColumnHeaderMouseClick += OnHeaderClick;
			m_oGridControl.SizeChanged += (s, e) => StretchFillColumn();
			// Created in components, so it is disposed together with this control.
			m_oGridControl.ToolTipController = new ToolTipController(components);
			// The owner gets the hit information of the mouse position, with the row and column
			// under it.
			m_oGridControl.ToolTipController.GetActiveObjectInfo += (s, e) => BeforeShowToolTip?.Invoke(m_oGridView.CalcHitInfo(e.ControlMousePosition), e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) components.Dispose();
			base.Dispose(disposing);
		}

		#region look

		public string Caption { get => m_oCaption.Text; set => m_oCaption.Text = value; }
		/// <summary>
		/// One assignment stores the flag and shows or hides the label.
		/// </summary>
		public bool ShowCaption { get => m_bShowCaption; set => m_oCaption.Visible = m_bShowCaption = value; }

		public Color CaptionColor
		{
			get => m_oCaption.BackColor;
			set
			{
				m_oCaption.BackColor = value;
				// The text colour contrasts with the background: navy (brightness 0.25) gets white
				// text, and yellow (brightness exactly 0.5) gets black.
				m_oCaption.ForeColor = value.GetBrightness() < 0.5f ? Color.White : Color.Black;
			}
		}

		public bool ShowIndicator { get => m_oGridView.OptionsView.ShowIndicator; set => m_oGridView.OptionsView.ShowIndicator = value; }
		public int IndicatorWidth { get => m_oGridView.IndicatorWidth; set => m_oGridView.IndicatorWidth = value; }
		public bool AllowMultiSelect { get => m_oGridView.OptionsSelection.MultiSelect; set => m_oGridView.OptionsSelection.MultiSelect = value; }
		public bool ColumnAutoWidth { get => m_oGridView.OptionsView.ColumnAutoWidth; set => m_oGridView.OptionsView.ColumnAutoWidth = value; }

		#endregion

		#region data and focus

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DataSource
		{
			get => m_oGridControl.DataSource;
			set
			{
				// Cleared before the new source is set, because the stored row handles would point
				// at the new rows.
				m_aCellColors.Clear();
				m_oGridControl.DataSource = value;
			}
		}

		[Browsable(false)]
		public GridColumnCollection Columns => m_oGridView.Columns;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FocusedRowHandle { get => m_oGridView.FocusedRowHandle; set => m_oGridView.FocusedRowHandle = value; }

		public object FocusedRow => m_oGridView.GetFocusedRow();
		public CYNOVIO_GridControlColumn FocusedColumn => m_oGridView.FocusedColumn as CYNOVIO_GridControlColumn;
		public object GetRow(int piRowHandle) => m_oGridView.GetRow(piRowHandle);

		// Focuses the row that shows the object.
		public void SelectObject(object poObject)
		{
			// A linear scan with Equals where the first matching row wins; when nothing matches,
			// the focus stays where it was.
			for (int h = 0; h < m_oGridView.RowCount; h++)
				if (Equals(m_oGridView.GetRow(h), poObject))
				{
					FocusedRowHandle = h;
					return;
				}
		}

		// Removes the focused row's object from the data source.
		public void DeleteFocusedRow() => m_oGridView.DeleteRow(FocusedRowHandle);

		// -1: the focused row
		public void RefreshRow(int piRowHandle) => m_oGridView.RefreshRow(piRowHandle == -1 ? FocusedRowHandle : piRowHandle);

		// The cell is shown in this colour until the data source changes.
		public void SetCellColor(int piRowHandle, GridColumn poColumn, Color oColor) => m_aCellColors[Tuple.Create(piRowHandle, poColumn)] = oColor;

		#endregion

		#region editing

		public bool IsEditing => m_oGridView.IsEditing;

		// False when the open editor holds a value its column's validator refuses.
		public bool ValidateEditor() => m_oGridView.ValidateEditor();

		// Writes the open editor's value to the row and closes it; pbCancel drops the value.
		public void CloseEditor(bool pbCancel)
		{
			// HideEditor closes without writing the value, and CloseEditor writes it to the row
			// first.
			if (pbCancel) m_oGridView.HideEditor();
			else m_oGridView.CloseEditor();
		}

		private void OnShowingEditor(object sender, CancelEventArgs e)
		{
			CYNOVIO_GridControlColumn oColumn = FocusedColumn;
			// An editor opens only for a CYNOVIO column that is Editable and whose cell does not
			// hold the sentinel.
			e.Cancel = oColumn == null || !oColumn.Editable || m_oGridView.GetFocusedRowCellValue(oColumn) == NonEditableCellValue;
			// The owner is asked only when the grid would open the editor, and it can still refuse
			// by setting Cancel.
			if (!e.Cancel) StartingCellEditor?.Invoke(this, e);
		}

		private void OnValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
		{
			IfcValidator oValidator = m_oEditColumn?.Validator;
			// Only red refuses the value; yellow is accepted, and so is any value when the column
			// has no validator.
			if (oValidator != null && oValidator.Validate(e.Value) == FieldValidateResultType.red)
			{
				e.Valid = false;
				e.ErrorText = oValidator.ErrorText;
			}
		}

		// The open editor shows the validation state of its value.
		private void ColourEditor()
		{
			// Needs m_oEditColumn from ShownEditor; before any editor has been shown, nothing is
			// coloured.
			IfcValidator oValidator = m_oEditColumn?.Validator;
			if (oValidator != null && m_oGridView.ActiveEditor != null)
				CYNOVIO_ControlHelper.ValidateAction(m_oGridView.ActiveEditor, oValidator.Validate(m_oGridView.EditingValue));
		}

		private void OnUnboundColumnData(object sender, CustomColumnDataEventArgs e)
		{
			CYNOVIO_GridControlColumn oColumn = e.Column as CYNOVIO_GridControlColumn;
			if (oColumn == null || !oColumn.IsVirtualColumn)
				return;
			// The list index is turned into the view's row handle, so the owner receives the same
			// handles that the other events use.
			VirtualValueEventArg oArg = new VirtualValueEventArg(e.Row, m_oGridView.GetRowHandle(e.ListSourceRowIndex), oColumn.Fieldname, e.Value);
			if (e.IsSetData)
				SetVirtualCellValue?.Invoke(this, oArg);
			else
			{
				GetVirtualCellValue?.Invoke(this, oArg);
				// When the owner does not handle the read, the grid keeps its own value for the
				// cell.
				if (oArg.Handled)
					e.Value = oArg.CellValue;
			}
		}

		// Cells set by SetCellColor, non-editable cells grey, and editable cells in their validation colour.
		private void OnRowCellStyle(object sender, RowCellStyleEventArgs e)
		{
			CYNOVIO_GridControlColumn oColumn = e.Column as CYNOVIO_GridControlColumn;
			// The focused cell is skipped, so it keeps the grid's focus appearance.
			if (oColumn == null || (e.RowHandle == FocusedRowHandle && e.Column == m_oGridView.FocusedColumn))
				return;
			Color oColor;
			// A colour set by SetCellColor wins over the grey and the validation colours.
			if (m_aCellColors.TryGetValue(Tuple.Create(e.RowHandle, e.Column), out oColor))
			{
				e.Appearance.BackColor = oColor;
				return;
			}
			bool bValidate = oColumn.Editable && oColumn.Validator != null;
			// Columns that are neither validated nor virtual keep the default look; virtual
			// columns are read here only to find the sentinel.
			if (!bValidate && !oColumn.IsVirtualColumn)
				return;
			object oValue = m_oGridView.GetRowCellValue(e.RowHandle, oColumn);
			if (oValue == NonEditableCellValue)
				e.Appearance.BackColor = SystemColors.Control;
			else if (bValidate)
				switch (oColumn.Validator.Validate(oValue))
				{
					// Red cells show the must-fill colour and yellow cells the should-fill colour;
					// other results keep the default background.
					case FieldValidateResultType.red: e.Appearance.BackColor = Config.Colors.EditBgMust; break;
					case FieldValidateResultType.yellow: e.Appearance.BackColor = Config.Colors.EditBgShould; break;
				}
		}

		#endregion

		#region columns

		public void AddColumn(CYNOVIO_GridControlColumn poColumn) => Columns.Add(poColumn);

		// Columns of band 0 are the ones FixLeft freezes.
		public void AddColumn(CYNOVIO_GridControlColumn poColumn, int piBand)
		{
			// The band is stored on the column before it is added; FixLeft reads it later.
			poColumn.Band = piBand;
			Columns.Add(poColumn);
		}

		public void FixLeft()
		{
			// Only band 0 is frozen to the left, and other columns are left unchanged, so bands
			// unfrozen earlier are not reset.
			foreach (GridColumn oColumn in Columns)
				if ((oColumn as CYNOVIO_GridControlColumn)?.Band == 0)
					oColumn.Fixed = FixedStyle.Left;
		}

		// Ends a column layout: with pbPercentEnabled the widths are shares of the grid's width; otherwise
		// they are pixels and the fill column (or, with pbHasLastColumn, the last one) takes the rest.
		public void AddLastColumn(bool pbHasLastColumn, bool pbPercentEnabled)
		{
			m_bStretchLast = pbHasLastColumn;
			// Percent layout is the grid's auto width, which makes StretchFillColumn return at
			// once.
			ColumnAutoWidth = pbPercentEnabled;
			StretchFillColumn();
		}

		private void StretchFillColumn()
		{
			// The fill column takes the width the other visible columns leave. With a client width
			// of 600 and iUsed = 2 + 100 + 150 + 200, where 200 is the fill column, it becomes
			// max(40, 600 − 452 + 200) = 348. It never gets narrower than 40.
			if (ColumnAutoWidth || Columns.Count == 0)
				return;
			GridColumn oFill = null;
			int iUsed = (m_oGridControl.RowHeadersVisible ? m_oGridControl.RowHeadersWidth : 0) + 2;
			foreach (GridColumn oColumn in Columns)
			{
				// A column marked as fill column wins over the last column; if several are marked,
				// the last of them in order is used.
				if ((oColumn as CYNOVIO_GridControlColumn)?.IsFillColumn == true)
					oFill = oColumn;
				// The fill column's width is counted as well, which is why it is added back when
				// the new width is computed.
				iUsed += oColumn.Visible ? oColumn.Width : 0;
			}
			if (oFill == null && m_bStretchLast)
				oFill = Columns[Columns.Count - 1];
			if (oFill != null)
				oFill.Width = Math.Max(40, m_oGridControl.ClientSize.Width - iUsed + oFill.Width);
		}

		public void AutoSizeColumn(CYNOVIO_GridControlColumn poColumn) => poColumn.BestFit();

		// The widths of the first piCount columns (-1: all).
		public int[] GetColumnsWidth(int piCount)
		{
			// A negative count means all columns, and a larger one is clipped: with 5 columns, 8
			// gives 5 widths.
			int n = piCount < 0 ? Columns.Count : Math.Min(piCount, Columns.Count);
			int[] aWidths = new int[n];
			for (int i = 0; i < n; i++)
				aWidths[i] = Columns[i].Width;
			return aWidths;
		}

		public void SetColumnsWidth(int[] paWidths)
		{
			if (paWidths == null)
				return;
			// Entries of 0 or less keep the column's width, and entries beyond the column count
			// are ignored.
			for (int i = 0; i < paWidths.Length && i < Columns.Count; i++)
				if (paWidths[i] > 0)
					Columns[i].Width = paWidths[i];
			// Done afterwards so the fill column takes up whatever width remains.
			StretchFillColumn();
		}

		private void OnHeaderClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			CYNOVIO_GridControlColumn oColumn = e.ColumnIndex >= 0 ? m_oGridControl.Columns[e.ColumnIndex].Tag as CYNOVIO_GridControlColumn : null;
			if (e.Button != MouseButtons.Left || oColumn == null || !oColumn.IsSortable)
				return;
			// A second click on the column sorted ascending switches it to descending; any other
			// click sorts ascending. The grid does not sort; the owner reorders its list on
			// GridColumnSort.
			m_eSortOrder = oColumn == m_oSortColumn && m_eSortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
			m_oSortColumn = oColumn;
			GridColumnSort?.Invoke(oColumn.Fieldname, m_eSortOrder);
		}

		#endregion

		#region updates and keys

		public void BeginUpdate() => m_oGridView.BeginUpdate();

		public void EndUpdate()
		{
			m_oGridView.EndUpdate();
			// Columns may have changed during the update, so the fill column is stretched again.
			StretchFillColumn();
		}

		/// <summary>
		/// Initialisation in the designer's code is bracketed like an update, so EndInit also
		/// stretches the fill column.
		/// </summary>
		public void BeginInit() => BeginUpdate();
		public void EndInit() => EndUpdate();

		// Enter, Insert and Delete outside an editor.
		private void OnGridKeyDown(object sender, KeyEventArgs e)
		{
			// Keys typed into an open editor and keys with modifiers are left to the grid.
			if (IsEditing || e.Modifiers != Keys.None)
				return;
			// An event without subscribers is null here, so the key then passes on to the grid
			// unhandled.
			GridControlEventHandler oHandler = e.KeyCode == Keys.Enter ? ReturnPressed : e.KeyCode == Keys.Insert ? InsertRow : e.KeyCode == Keys.Delete ? DeleteRow : null;
			if (oHandler != null)
			{
				e.Handled = true;
				oHandler(this);
			}
		}

		#endregion
	}
}
