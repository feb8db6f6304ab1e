// Stand-in replacement for DevExpress XtraGrid (GridControl, GridView, GridColumn): written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
	// A DataGridView in virtual mode; the view (MainView) supplies rows, values and painting.
	// Cell editors are child controls of this control.
	public class GridControl : DataGridView
	{
		public const int InvalidRowHandle = int.MinValue;
		BaseView view;
		ToolTipController tips;

		public GridControl()
		{
			VirtualMode = true;
			ReadOnly = true;
			EditMode = DataGridViewEditMode.EditProgrammatically;
			AllowUserToAddRows = AllowUserToDeleteRows = AllowUserToResizeRows = AllowUserToOrderColumns = false;
			SelectionMode = DataGridViewSelectionMode.CellSelect;
			MultiSelect = false;
			BackgroundColor = SystemColors.Window;
			BorderStyle = BorderStyle.None;
			DoubleBuffered = true;
			MainView = new GridView();
		}

		internal GridView View => view as GridView;

		public BaseView MainView
		{
			get => view;
			set
			{
				if (view == value) return;
				(view as ColumnView)?.Attach(null);
				view = value;
				(view as ColumnView)?.Attach(this);
			}
		}

		public BaseView DefaultView => view;

		public new object DataSource
		{
			get => (view as ColumnView)?.DataSource;
			set => (view as ColumnView)?.SetDataSource(value);
		}

		public ToolTipController ToolTipController
		{
			get => tips;
			set { tips = value; ShowCellToolTips = value == null; }
		}

		public void BeginUpdate() => view?.BeginUpdate();
		public void EndUpdate() => view?.EndUpdate();
		public void RefreshDataSource() => (view as ColumnView)?.RefreshData();

		// Mono's DataGridView clears the current cell when its handle or binding context is (re)made; the focused cell and editor stay.
		protected override void OnHandleCreated(EventArgs e) => KeepCell(() => base.OnHandleCreated(e));
		protected override void OnBindingContextChanged(EventArgs e) => KeepCell(() => base.OnBindingContextChanged(e));

		void KeepCell(Action a)
		{
			var v = View;
			var p = CurrentCellAddress;
			if (v == null || v.Quiet) { a(); return; }
			v.Quiet = true;
			try
			{
				a();
				if (p.Y >= 0 && CurrentCellAddress != p && p.Y < RowCount && p.X < ColumnCount) CurrentCell = this[p.X, p.Y];
			}
			catch (InvalidOperationException) { }
			finally { v.Quiet = false; }
		}

		protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
		{
			base.OnCellValueNeeded(e);
			if (View != null) e.Value = View.CellText(e.RowIndex, e.ColumnIndex);
		}

		protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
		{
			base.OnCellPainting(e);
			if (!e.Handled) View?.PaintCell(e);
		}

		protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnCellMouseClick(e);
			var v = View;
			if (v != null && e.Button == MouseButtons.Left && e.RowIndex >= 0 && e.ColumnIndex >= 0 && CurrentCellAddress == new Point(e.ColumnIndex, e.RowIndex))
				v.ShowEditor(true);
		}

		protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnColumnHeaderMouseClick(e);
			if (e.Button == MouseButtons.Left) View?.HeaderClick(e.ColumnIndex);
		}

		// Skips columns that may not take the focus, and posts an open editor before the focus moves.
		protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
		{
			var v = View;
			if (v != null && !v.Quiet)
			{
				if (columnIndex >= 0) columnIndex = v.FocusableIndex(columnIndex, CurrentCellAddress.X);
				if (v.IsEditing && (columnIndex != CurrentCellAddress.X || rowIndex != CurrentCellAddress.Y))
				{
					v.CloseEditor();
					if (v.IsEditing) return false;
				}
			}
			return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
		}

		protected override void OnCurrentCellChanged(EventArgs e)
		{
			base.OnCurrentCellChanged(e);
			View?.OnCurrentCellChanged();
		}

		protected override void OnScroll(ScrollEventArgs e)
		{
			base.OnScroll(e);
			View?.EndEditing();
		}

		protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
		{
			base.OnColumnWidthChanged(e);
			View?.ColumnResized(e.Column);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			tips?.Poll(this, e.Location);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			tips?.HideHint(this);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			View?.CheckLostFocus();
		}

		// Enter posts an open editor, or else is raised as KeyDown (it does not move the focus); Escape cancels the editor; F2 opens it.
		protected override bool ProcessDialogKey(Keys keyData)
		{
			var v = View;
			var k = keyData & Keys.KeyCode;
			if (v != null && v.IsEditing)
			{
				if (k == Keys.Escape) { v.HideEditor(); return true; }
				if (k == Keys.Enter) { v.CloseEditor(); return true; }
				if (k == Keys.Tab) { v.CloseEditor(); if (v.IsEditing) return true; }
			}
			else if (k == Keys.Enter)
			{
				OnKeyDown(new KeyEventArgs(keyData));
				return true;
			}
			else if (k == Keys.F2 && v != null)
			{
				v.ShowEditor();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		// Enter reaches KeyDown handlers but does not move to the next row.
		protected override bool ProcessDataGridViewKey(KeyEventArgs e) => e.KeyCode != Keys.Enter && base.ProcessDataGridViewKey(e);

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			var v = View;
			if (e.Handled || v == null || v.IsEditing || char.IsControl(e.KeyChar)) return;
			v.ShowEditor();
			v.ActiveEditor?.TypeChar(e.KeyChar);
			e.Handled = true;
		}
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public enum FixedStyle { None, Left, Right }

	public class OptionsColumn
	{
		public bool AllowFocus { get; set; } = true;
		public bool AllowEdit { get; set; } = true;
		public bool AllowSort { get; set; } = true;
		public bool ReadOnly { get; set; }
	}

	public class GridColumn : Component
	{
		string caption = "", fieldName = "", tip;
		int imageIndex = -1;
		internal int width = 75, visibleIndex = -1;
		bool visible = true;
		FixedStyle fix;
		internal ColumnSortOrder sort;
		RepositoryItem edit;
		internal DataGridViewColumn Col;

		public GridColumn()
		{
			AppearanceHeader.Changed += (s, e) => Changed(false);
			AppearanceCell.Changed += (s, e) => View?.InvalidateAll();
		}

		public ColumnView View { get; internal set; }
		public string Name { get; set; }
		public string Caption { get => caption; set { caption = value ?? ""; Changed(false); } }
		public string FieldName { get => fieldName; set => fieldName = value ?? ""; }
		public string ToolTip { get => tip; set { tip = value; Changed(false); } }
		public int Width { get => Col?.Width ?? width; set { width = value; Changed(false); } }
		public bool Visible { get => visible; set { visible = value; Changed(true); } }
		public int VisibleIndex { get => visible ? visibleIndex : -1; set { visibleIndex = value; visible = value >= 0; Changed(true); } }
		public FixedStyle Fixed { get => fix; set { fix = value; Changed(true); } }
		public ColumnSortOrder SortOrder { get => sort; set { sort = value; View?.OnSortChanged(this); } }
		public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
		public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
		public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
		public RepositoryItem ColumnEdit { get => edit; set { edit = value; View?.InvalidateAll(); } }
		public StringAlignment ImageAlignment { get; set; }
		public int ImageIndex { get => imageIndex; set { imageIndex = value; Changed(false); } }
		public UnboundColumnType UnboundType { get; set; }

		// The position in the view's Columns.
		public int AbsoluteIndex => View?.Columns.IndexOf(this) ?? -1;

		public void BestFit() => (View as GridView)?.BestFit(this);

		void Changed(bool layout) => View?.OnColumnChanged(this, layout);
	}

	public class GridColumnCollection : CollectionBase
	{
		readonly ColumnView view;
		public GridColumnCollection(ColumnView view) { this.view = view; }

		public GridColumn this[int index] => (GridColumn)InnerList[index];
		public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);
		public GridColumn ColumnByFieldName(string fieldName) => InnerList.Cast<GridColumn>().FirstOrDefault(c => c.FieldName == fieldName);
		public GridColumn ColumnByName(string name) => InnerList.Cast<GridColumn>().FirstOrDefault(c => c.Name == name);
		public int IndexOf(GridColumn column) => InnerList.IndexOf(column);
		public bool Contains(GridColumn column) => InnerList.Contains(column);
		public void Add(GridColumn column) => List.Add(column);
		public void Remove(GridColumn column) => List.Remove(column);

		public void AddRange(GridColumn[] columns)
		{
			view?.BeginUpdate();
			foreach (var c in columns) Add(c);
			view?.EndUpdate();
		}

		public GridColumn AddField(string fieldName)
		{
			var c = new GridColumn { FieldName = fieldName, Caption = fieldName };
			Add(c);
			return c;
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((GridColumn)value).View = view;
			view?.OnColumnChanged(null, true);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((GridColumn)value).View = null;
			view?.OnColumnChanged(null, true);
		}

		protected override void OnClear()
		{
			foreach (GridColumn c in InnerList) c.View = null;
		}

		protected override void OnClearComplete() => view?.OnColumnChanged(null, true);
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public class FocusedRowChangedEventArgs : EventArgs
	{
		public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
		public int PrevFocusedRowHandle { get; }
		public int FocusedRowHandle { get; }
	}

	public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

	public class FocusedColumnChangedEventArgs : EventArgs
	{
		public FocusedColumnChangedEventArgs(GridColumn prevFocusedColumn, GridColumn focusedColumn) { PrevFocusedColumn = prevFocusedColumn; FocusedColumn = focusedColumn; }
		public GridColumn PrevFocusedColumn { get; }
		public GridColumn FocusedColumn { get; }
	}

	public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

	public class CellValueChangedEventArgs : EventArgs
	{
		public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
		public int RowHandle { get; }
		public GridColumn Column { get; }
		public object Value { get; }
	}

	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

	// Reads (IsGetData) or writes (IsSetData) the value of a column that is not a property of the row object.
	public class CustomColumnDataEventArgs : EventArgs
	{
		public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row, bool isGetData, object value)
		{
			Column = column;
			ListSourceRowIndex = listSourceRowIndex;
			Row = row;
			IsGetData = isGetData;
			Value = value;
		}

		public GridColumn Column { get; }
		public int ListSourceRowIndex { get; }
		public object Row { get; }
		public bool IsGetData { get; }
		public bool IsSetData => !IsGetData;
		public object Value { get; set; }
	}

	public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

	public class CustomColumnDisplayTextEventArgs : EventArgs
	{
		public CustomColumnDisplayTextEventArgs(GridColumn column, int listSourceRowIndex, object value, string displayText)
		{
			Column = column;
			ListSourceRowIndex = listSourceRowIndex;
			Value = value;
			DisplayText = displayText;
		}

		public GridColumn Column { get; }
		public int ListSourceRowIndex { get; }
		public object Value { get; }
		public string DisplayText { get; set; }
	}

	public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

	// The handler paints the cell itself and sets Handled.
	public class RowCellCustomDrawEventArgs : EventArgs
	{
		public RowCellCustomDrawEventArgs(Graphics graphics, Rectangle bounds, AppearanceObject appearance, GridColumn column, int rowHandle, object cellValue, string displayText)
		{
			Graphics = graphics;
			Bounds = bounds;
			Appearance = appearance;
			Column = column;
			RowHandle = rowHandle;
			CellValue = cellValue;
			DisplayText = displayText;
		}

		public Graphics Graphics { get; }
		public Rectangle Bounds { get; }
		public AppearanceObject Appearance { get; }
		public GridColumn Column { get; }
		public int RowHandle { get; }
		public object CellValue { get; }
		public string DisplayText { get; set; }
		public bool Handled { get; set; }
	}

	public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

	public class ColumnViewOptionsBehavior
	{
		public bool Editable { get; set; } = true;
	}

	public abstract class BaseView : Component
	{
		int locks;
		internal bool Locked => locks > 0;
		public GridControl GridControl { get; internal set; }
		public abstract bool IsEditing { get; }
		public abstract void ShowEditor();
		public abstract void HideEditor();
		public abstract bool PostEditor();
		public abstract bool ValidateEditor();

		// Posts the editor's value (through the unbound-data event for virtual columns) and closes it; an invalid value keeps it open.
		public void CloseEditor()
		{
			if (PostEditor()) HideEditor();
		}

		public event EventHandler LostFocus;
		protected void OnLostFocus() => LostFocus?.Invoke(this, EventArgs.Empty);

		public void BeginUpdate() => locks++;

		// Repaints with freshly read values; an empty Begin/EndUpdate pair forces that.
		public void EndUpdate()
		{
			if (locks > 0) locks--;
			if (locks == 0) OnEndUpdate();
		}

		protected abstract void OnEndUpdate();
	}

	// Rows come from DataSource (an IList); a column shows the property named FieldName, or asks CustomUnboundColumnData.
	// A row handle is the visible row position; ListSourceRowIndex the index in the data source.
	public class ColumnView : BaseView
	{
		IList list;
		object source;
		int[] map = new int[0];
		bool dirtyColumns;
		internal bool Quiet;
		BaseEdit editor;
		int editRow;
		GridColumn editCol, lastCol;
		int lastRow = GridControl.InvalidRowHandle;
		bool modified;
		readonly RepositoryItemTextEdit textEdit = new RepositoryItemTextEdit();

		public ColumnView() { Columns = new GridColumnCollection(this); }

		internal DataGridView G => GridControl;
		public GridColumnCollection Columns { get; }
		public ColumnViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();
		public object DataSource => source;
		public int RowCount => map.Length;

		public event CustomColumnDataEventHandler CustomUnboundColumnData;
		public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
		public event FocusedRowChangedEventHandler FocusedRowChanged;
		public event FocusedColumnChangedEventHandler FocusedColumnChanged;
		public event CancelEventHandler ShowingEditor;
		public event EventHandler ShownEditor;
		public event EventHandler HiddenEditor;
		public event BaseContainerValidateEditorEventHandler ValidatingEditor;
		public event CellValueChangedEventHandler CellValueChanging;
		public event CellValueChangedEventHandler CellValueChanged;

		internal void Attach(GridControl g)
		{
			HideEditor();
			GridControl = g;
			if (g == null) return;
			ApplyOptions();
			SyncColumns();
		}

		internal virtual void ApplyOptions() { }

		internal void SetDataSource(object value)
		{
			if (list is IBindingList old) old.ListChanged -= OnListChanged;
			source = value;
			list = value as IList ?? (value as IListSource)?.GetList() ?? (value is IEnumerable e ? new ArrayList(e.Cast<object>().ToArray()) : null);
			if (list is IBindingList bl) bl.ListChanged += OnListChanged;
			lastRow = GridControl.InvalidRowHandle;
			RefreshData();
		}

		void OnListChanged(object sender, ListChangedEventArgs e) => RefreshData();

		GridColumn SortColumn => Columns.Cast<GridColumn>().FirstOrDefault(c => c.sort != ColumnSortOrder.None && c.Visible);

		void BuildMap()
		{
			int n = list?.Count ?? 0;
			var order = Enumerable.Range(0, n);
			var sc = SortColumn;
			if (sc != null)
			{
				var keys = order.Select(i => ListValue(i, sc)).ToArray();
				var cmp = Comparer<int>.Create((a, b) => Compare(keys[a], keys[b]));
				order = sc.sort == ColumnSortOrder.Ascending ? order.OrderBy(i => i, cmp) : order.OrderByDescending(i => i, cmp);
			}
			map = order.ToArray();
		}

		static int Compare(object a, object b)
		{
			if (a == null || a is DBNull) return b == null || b is DBNull ? 0 : -1;
			if (b == null || b is DBNull) return 1;
			if (a.GetType() == b.GetType() && a is IComparable c) return c.CompareTo(b);
			return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
		}

		// Re-reads the rows of the data source.
		public void RefreshData()
		{
			BuildMap();
			if (G == null || Locked) return;
			HideEditor();
			if (G.Columns.Count > 0 && G.RowCount != map.Length) G.RowCount = map.Length;
			if (G.CurrentCellAddress.Y < 0 && map.Length > 0)
			{
				int c = FocusableIndex(0, -1);
				if (c >= 0) Try(() => G.CurrentCell = G[c, 0]);
			}
			G.Invalidate();
			CheckFocus();
		}

		protected override void OnEndUpdate()
		{
			if (dirtyColumns) SyncColumns();
			else RefreshData();
		}

		static void Try(Action a)
		{
			try { a(); }
			catch (InvalidOperationException) { }
		}

		internal void OnColumnChanged(GridColumn c, bool layout)
		{
			if (layout) SyncColumns();
			else if (c?.Col != null) UpdateColumn(c);
		}

		// Rebuilds the grid's columns from the visible GridColumns: fixed-left ones first (frozen), then by VisibleIndex.
		internal void SyncColumns()
		{
			if (G == null) return;
			if (Locked) { dirtyColumns = true; return; }
			dirtyColumns = false;
			HideEditor();
			int li = GetDataSourceRowIndex(FocusedRowHandle);
			var fc = FocusedColumn;
			Quiet = true;
			try
			{
				foreach (GridColumn c in Columns) c.Col = null;
				G.Columns.Clear();
				var shown = Columns.Cast<GridColumn>().Where(c => c.Visible)
					.OrderBy(c => c.Fixed == FixedStyle.Left ? 0 : c.Fixed == FixedStyle.Right ? 2 : 1)
					.ThenBy(c => c.visibleIndex < 0 ? int.MaxValue : c.visibleIndex).ThenBy(c => c.AbsoluteIndex).ToList();
				foreach (var c in shown)
				{
					c.Col = new DataGridViewTextBoxColumn { Tag = c, SortMode = DataGridViewColumnSortMode.Programmatic, MinimumWidth = 8 };
					G.Columns.Add(c.Col);
					UpdateColumn(c);
					if (c.Fixed == FixedStyle.Left) c.Col.Frozen = true;
				}
				RefreshData();
				if (li >= 0) FocusedRowHandle = GetRowHandle(li);
				if (fc?.Col != null) FocusedColumn = fc;
			}
			finally { Quiet = false; }
			CheckFocus();
		}

		internal virtual void UpdateColumn(GridColumn c)
		{
			var d = c.Col;
			d.HeaderText = c.Caption;
			d.ToolTipText = c.ToolTip ?? "";
			d.HeaderCell.Style.Alignment = c.AppearanceHeader.Options.UseTextOptions ? (DataGridViewContentAlignment)c.AppearanceHeader.TextOptions.Content : DataGridViewContentAlignment.NotSet;
			d.HeaderCell.SortGlyphDirection = c.sort == ColumnSortOrder.Ascending ? SortOrder.Ascending : c.sort == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
		}

		internal GridColumn ColOf(int index) => G != null && index >= 0 && index < G.Columns.Count ? G.Columns[index].Tag as GridColumn : null;

		// The nearest column at or after index (in the direction of the move) that may take the focus.
		internal int FocusableIndex(int index, int from)
		{
			int n = G.Columns.Count;
			int step = index >= from ? 1 : -1;
			for (int pass = 0; pass < 2; pass++, step = -step)
				for (int i = index; i >= 0 && i < n; i += step)
					if (ColOf(i)?.OptionsColumn.AllowFocus != false) return i;
			return index < n ? index : -1;
		}

		internal void InvalidateAll() => G?.Invalidate();

		internal void ColumnResized(DataGridViewColumn d)
		{
			EndEditing();
			if (d.Tag is GridColumn c && d.AutoSizeMode != DataGridViewAutoSizeColumnMode.Fill) c.width = d.Width;
		}

		internal virtual void OnSortChanged(GridColumn c)
		{
			// Only one column sorts at a time in this stub. Giving a column a sort order clears
			// every other column's order, and BuildMap orders rows by the first visible sorted
			// column alone, whereas DevExpress keeps the other columns' sort orders and sorts by
			// all of them.
			if (c.sort != ColumnSortOrder.None)
				foreach (GridColumn o in Columns)
					if (o != c) o.sort = ColumnSortOrder.None;
			foreach (GridColumn o in Columns)
				if (o.Col != null) UpdateColumn(o);
			int li = GetDataSourceRowIndex(FocusedRowHandle);
			RefreshData();
			if (li >= 0) FocusedRowHandle = GetRowHandle(li);
		}

		public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < map.Length;
		public int GetDataSourceRowIndex(int rowHandle) => IsValidRowHandle(rowHandle) ? map[rowHandle] : -1;

		public int GetRowHandle(int dataSourceIndex)
		{
			int h = Array.IndexOf(map, dataSourceIndex);
			return h < 0 ? GridControl.InvalidRowHandle : h;
		}

		public object GetRow(int rowHandle) => IsValidRowHandle(rowHandle) && map[rowHandle] < list.Count ? list[map[rowHandle]] : null;
		public object GetFocusedRow() => GetRow(FocusedRowHandle);

		static PropertyDescriptor Prop(object row, GridColumn col) =>
			row != null && col.UnboundType == UnboundColumnType.Bound && col.FieldName.Length > 0 ? TypeDescriptor.GetProperties(row).Find(col.FieldName, false) : null;

		object ListValue(int index, GridColumn col)
		{
			if (list == null || index >= list.Count) return null;
			var row = list[index];
			var p = Prop(row, col);
			if (p != null) return p.GetValue(row);
			var e = new CustomColumnDataEventArgs(col, index, row, true, null);
			CustomUnboundColumnData?.Invoke(this, e);
			return e.Value;
		}

		public object GetRowCellValue(int rowHandle, GridColumn column) => IsValidRowHandle(rowHandle) && column != null ? ListValue(map[rowHandle], column) : null;
		public object GetFocusedRowCellValue(GridColumn column) => GetRowCellValue(FocusedRowHandle, column);

		public void SetRowCellValue(int rowHandle, GridColumn column, object value)
		{
			if (!IsValidRowHandle(rowHandle) || column == null) return;
			int i = map[rowHandle];
			var row = list[i];
			var p = Prop(row, column);
			if (p != null)
			{
				if (p.IsReadOnly) return;
				p.SetValue(row, ConvertTo(value, p.PropertyType));
			}
			else
				CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, i, row, false, value));
			CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
			if (rowHandle < G?.RowCount) G.InvalidateRow(rowHandle);
		}

		static object ConvertTo(object v, Type t)
		{
			if (v == null || t.IsInstanceOfType(v)) return v;
			var u = Nullable.GetUnderlyingType(t) ?? t;
			if (v is string s && s.Length == 0 && u != typeof(string)) return null;
			var conv = TypeDescriptor.GetConverter(u);
			return conv.CanConvertFrom(v.GetType()) ? conv.ConvertFrom(null, CultureInfo.CurrentCulture, v) : Convert.ChangeType(v, u, CultureInfo.CurrentCulture);
		}

		internal RepositoryItem EditorOf(GridColumn c) => c.ColumnEdit ?? textEdit;

		public string GetRowCellDisplayText(int rowHandle, GridColumn column) => DisplayText(rowHandle, column, GetRowCellValue(rowHandle, column));

		internal string DisplayText(int rowHandle, GridColumn col, object value)
		{
			string t = EditorOf(col).GetDisplayText(value);
			if (CustomColumnDisplayText == null) return t;
			var e = new CustomColumnDisplayTextEventArgs(col, GetDataSourceRowIndex(rowHandle), value, t);
			CustomColumnDisplayText(this, e);
			return e.DisplayText;
		}

		internal string CellText(int rowHandle, int colIndex)
		{
			var c = ColOf(colIndex);
			return c == null ? "" : GetRowCellDisplayText(rowHandle, c);
		}

		public int FocusedRowHandle
		{
			get => G != null && IsValidRowHandle(G.CurrentCellAddress.Y) ? G.CurrentCellAddress.Y : GridControl.InvalidRowHandle;
			set
			{
				if (G == null || !IsValidRowHandle(value) || value >= G.RowCount) return;
				int c = G.CurrentCellAddress.X >= 0 ? G.CurrentCellAddress.X : FocusableIndex(0, -1);
				if (c >= 0) Try(() => G.CurrentCell = G[c, value]);
			}
		}

		public GridColumn FocusedColumn
		{
			get => G != null ? ColOf(G.CurrentCellAddress.X) : null;
			set
			{
				int r = G == null ? -1 : G.CurrentCellAddress.Y >= 0 ? G.CurrentCellAddress.Y : G.RowCount > 0 ? 0 : -1;
				if (value?.Col != null && r >= 0) Try(() => G.CurrentCell = G[value.Col.Index, r]);
			}
		}

		internal void OnCurrentCellChanged()
		{
			if (Quiet) return;
			if (IsEditing && (editRow != FocusedRowHandle || editCol != FocusedColumn)) EndEditing();
			CheckFocus();
		}

		void CheckFocus()
		{
			if (Quiet) return;
			int r = FocusedRowHandle;
			var c = FocusedColumn;
			if (r != lastRow)
			{
				int p = lastRow;
				lastRow = r;
				FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(p, r));
			}
			if (c != lastCol)
			{
				var p = lastCol;
				lastCol = c;
				FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(p, c));
			}
		}

		public BaseEdit ActiveEditor => editor;
		public override bool IsEditing => editor != null;
		public object EditingValue => editor?.EditValue;

		bool CanEdit(int h, GridColumn c) => c?.Col != null && IsValidRowHandle(h) && OptionsBehavior.Editable
			&& c.OptionsColumn.AllowEdit && !c.OptionsColumn.ReadOnly && c.OptionsColumn.AllowFocus;

		public override void ShowEditor() => ShowEditor(false);

		// Opens the column's repository editor over the focused cell, as a child control of the grid.
		internal void ShowEditor(bool byMouse)
		{
			int h = FocusedRowHandle;
			var c = FocusedColumn;
			if (IsEditing || !CanEdit(h, c)) return;
			var e = new CancelEventArgs();
			ShowingEditor?.Invoke(this, e);
			if (e.Cancel) return;
			var ed = EditorOf(c).CreateEditor();
			ed.SetInPlace();
			ed.EditValue = GetRowCellValue(h, c);
			ed.Bounds = G.GetCellDisplayRectangle(c.Col.Index, h, false);
			ed.BackColor = G.DefaultCellStyle.BackColor;
			ed.EditValueChanged += OnEditorValueChanged;
			ed.InnerLostFocus += OnEditorLostFocus;
			editor = ed;
			editRow = h;
			editCol = c;
			modified = false;
			G.Controls.Add(ed);
			ed.Focus();
			ShownEditor?.Invoke(this, EventArgs.Empty);
			if (byMouse) ed.OpenByMouse();
		}

		void OnEditorValueChanged(object sender, EventArgs e)
		{
			modified = true;
			CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(editRow, editCol, editor?.EditValue));
		}

		void OnEditorLostFocus(object sender, EventArgs e)
		{
			var ed = (BaseEdit)sender;
			G.BeginInvoke((Action)(() =>
			{
				if (ed == editor && !ed.ContainsFocus && !ed.PopupOpen) EndEditing();
				CheckLostFocus();
			}));
		}

		internal void CheckLostFocus()
		{
			if (G != null && G.IsHandleCreated)
				G.BeginInvoke((Action)(() => { if (!G.ContainsFocus && !(editor?.PopupOpen ?? false)) OnLostFocus(); }));
		}

		// Posts and closes the editor; an invalid value is dropped.
		internal void EndEditing()
		{
			CloseEditor();
			HideEditor();
		}

		public override bool ValidateEditor()
		{
			if (editor == null || !modified) return true;
			var e = new BaseContainerValidateEditorEventArgs(editor.EditValue);
			ValidatingEditor?.Invoke(this, e);
			return e.Valid;
		}

		public override bool PostEditor()
		{
			if (editor == null || !modified) return true;
			var e = new BaseContainerValidateEditorEventArgs(editor.EditValue);
			ValidatingEditor?.Invoke(this, e);
			if (!e.Valid) return false;
			modified = false;
			try { SetRowCellValue(editRow, editCol, e.Value); }
			catch (Exception x) when (x is FormatException || x is InvalidCastException || x is NotSupportedException || x is ArgumentException || x is OverflowException)
			{
				modified = true;
				return false;
			}
			return true;
		}

		public override void HideEditor()
		{
			var ed = editor;
			if (ed == null) return;
			editor = null;
			editCol = null;
			ed.EditValueChanged -= OnEditorValueChanged;
			ed.InnerLostFocus -= OnEditorLostFocus;
			bool focus = ed.ContainsFocus;
			G.Controls.Remove(ed);
			if (G.IsHandleCreated) G.BeginInvoke((Action)ed.Dispose);
			else ed.Dispose();
			if (focus) G.Focus();
			if (editRow < G.RowCount) G.InvalidateRow(editRow);
			HiddenEditor?.Invoke(this, EventArgs.Empty);
		}

		public bool UpdateCurrentRow()
		{
			CloseEditor();
			int h = FocusedRowHandle;
			if (h >= 0 && h < G?.RowCount) G.InvalidateRow(h);
			return !IsEditing;
		}

		public void DeleteRow(int rowHandle)
		{
			if (!IsValidRowHandle(rowHandle) || list.IsReadOnly || list.IsFixedSize) return;
			HideEditor();
			list.RemoveAt(map[rowHandle]);
			if (!(list is IBindingList)) RefreshData();
		}

		public int[] GetSelectedRows() => G == null ? new int[0]
			: G.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex).Distinct().OrderBy(i => i).ToArray();
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public class GridOptionsCustomization
	{
		public bool AllowSort { get; set; } = true;
	}

	public class GridOptionsView
	{
		internal Action Changed;
		bool indicator = true, autoWidth = true, headers = true;
		public bool ShowIndicator { get => indicator; set { indicator = value; Changed?.Invoke(); } }
		public bool ColumnAutoWidth { get => autoWidth; set { autoWidth = value; Changed?.Invoke(); } }
		public bool ShowColumnHeaders { get => headers; set { headers = value; Changed?.Invoke(); } }
	}

	public class GridOptionsSelection
	{
		internal Action Changed;
		bool multi;
		public bool MultiSelect { get => multi; set { multi = value; Changed?.Invoke(); } }
		public bool EnableAppearanceFocusedCell { get; set; } = true;
		public bool EnableAppearanceFocusedRow { get; set; } = true;
	}

	public class RowCellStyleEventArgs : EventArgs
	{
		public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance) { RowHandle = rowHandle; Column = column; Appearance = appearance; }
		public int RowHandle { get; }
		public GridColumn Column { get; }
		public AppearanceObject Appearance { get; }
	}

	public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

	public class GridView : ColumnView
	{
		static readonly Color FocusedRowBack = Color.FromArgb(222, 232, 248);
		int indicatorWidth = -1;

		public GridView()
		{
			OptionsView.Changed = () =>
			{
				ApplyOptions();
				foreach (GridColumn c in Columns)
					if (c.Col != null) UpdateColumn(c);
			};
			OptionsSelection.Changed = ApplyOptions;
		}

		public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
		public GridOptionsView OptionsView { get; } = new GridOptionsView();
		public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
		public int IndicatorWidth { get => indicatorWidth; set { indicatorWidth = value; ApplyOptions(); } }

		// The ImageList of the column header glyphs (GridColumn.ImageIndex).
		public object Images { get; set; }

		public event RowCellStyleEventHandler RowCellStyle;
		public event RowCellCustomDrawEventHandler CustomDrawCell;
		public event EventHandler EndSorting;

		internal override void ApplyOptions()
		{
			if (G == null) return;
			G.RowHeadersVisible = OptionsView.ShowIndicator;
			// DevExpress reads the default of -1 as an automatic indicator width. In this stub any
			// value under 4 leaves the DataGridView's current row header width unchanged, and a
			// value of 4 or more sets it in pixels.
			if (indicatorWidth >= 4) G.RowHeadersWidth = indicatorWidth;
			G.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
			G.MultiSelect = OptionsSelection.MultiSelect;
			G.SelectionMode = OptionsSelection.MultiSelect ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
		}

		internal override void UpdateColumn(GridColumn c)
		{
			base.UpdateColumn(c);
			var d = c.Col;
			if (OptionsView.ColumnAutoWidth)
			{
				d.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				d.FillWeight = Math.Max(1, c.width);
			}
			else
			{
				d.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
				d.Width = Math.Max(d.MinimumWidth, c.width);
			}
		}

		public void InvalidateRows() => G?.Invalidate();

		public void InvalidateRow(int rowHandle)
		{
			if (rowHandle >= 0 && rowHandle < G?.RowCount) G.InvalidateRow(rowHandle);
		}

		public void RefreshRow(int rowHandle) => InvalidateRow(rowHandle);

		public void InvalidateRowCell(int rowHandle, GridColumn column)
		{
			if (column?.Col != null && rowHandle >= 0 && rowHandle < G.RowCount) G.InvalidateCell(column.Col.Index, rowHandle);
		}

		public GridHitInfo CalcHitInfo(int x, int y) => CalcHitInfo(new Point(x, y));

		public GridHitInfo CalcHitInfo(Point pt)
		{
			var hi = new GridHitInfo { HitPoint = pt };
			if (G == null) return hi;
			var t = G.HitTest(pt.X, pt.Y);
			if (t.Type == DataGridViewHitTestType.ColumnHeader) { hi.HitTest = GridHitTest.Column; hi.Column = ColOf(t.ColumnIndex); }
			else if (t.Type == DataGridViewHitTestType.Cell) { hi.HitTest = GridHitTest.RowCell; hi.Column = ColOf(t.ColumnIndex); hi.RowHandle = t.RowIndex; }
			else if (t.Type == DataGridViewHitTestType.RowHeader) { hi.HitTest = GridHitTest.RowIndicator; hi.RowHandle = t.RowIndex; }
			return hi;
		}

		// Sorts by the clicked column (ascending, then descending) unless sorting is off.
		internal void HeaderClick(int colIndex)
		{
			var c = ColOf(colIndex);
			if (c == null || !OptionsCustomization.AllowSort || !c.OptionsColumn.AllowSort) return;
			EndEditing();
			c.SortOrder = c.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
		}

		internal override void OnSortChanged(GridColumn c)
		{
			base.OnSortChanged(c);
			EndSorting?.Invoke(this, EventArgs.Empty);
		}

		// Widens a column to its header and cell texts.
		internal void BestFit(GridColumn c)
		{
			if (G == null) return;
			int w = TextRenderer.MeasureText(c.Caption, G.ColumnHeadersDefaultCellStyle.Font ?? G.Font).Width + 24;
			for (int h = 0; h < RowCount; h++)
				w = Math.Max(w, TextRenderer.MeasureText(GetRowCellDisplayText(h, c), G.Font).Width + 8);
			c.Width = w;
		}

		public void BestFitColumns()
		{
			foreach (GridColumn c in Columns)
				if (c.Visible) BestFit(c);
		}

		internal void PaintCell(DataGridViewCellPaintingEventArgs e)
		{
			var col = ColOf(e.ColumnIndex);
			if (col == null) return;
			var g = e.Graphics;
			if (e.RowIndex < 0)
			{
				var img = col.ImageIndex >= 0 && Images is ImageList il && col.ImageIndex < il.Images.Count ? il.Images[col.ImageIndex] : null;
				if (img == null) return;
				e.Paint(e.ClipBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
				var b = e.CellBounds;
				int x = col.ImageAlignment == StringAlignment.Center ? b.X + (b.Width - img.Width) / 2 : col.ImageAlignment == StringAlignment.Far ? b.Right - img.Width - 4 : b.X + 4;
				g.DrawImage(img, x, b.Y + (b.Height - img.Height) / 2, img.Width, img.Height);
				e.Handled = true;
				return;
			}
			int h = e.RowIndex;
			object v = GetRowCellValue(h, col);
			var app = new AppearanceObject { Font = G.Font, ForeColor = G.DefaultCellStyle.ForeColor, BackColor = G.DefaultCellStyle.BackColor };
			app.Combine(col.AppearanceCell);
			bool row = h == FocusedRowHandle, cell = row && col == FocusedColumn;
			if (cell && OptionsSelection.EnableAppearanceFocusedCell)
			{
				app.BackColor = SystemColors.Highlight;
				app.ForeColor = SystemColors.HighlightText;
			}
			else if ((row && OptionsSelection.EnableAppearanceFocusedRow) || (OptionsSelection.MultiSelect && (e.State & DataGridViewElementStates.Selected) != 0))
				app.BackColor = FocusedRowBack;
			RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(h, col, app));
			var r = new Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width - 1, e.CellBounds.Height - 1);
			var state = g.Save();
			g.SetClip(r);
			var cd = new RowCellCustomDrawEventArgs(g, r, app, col, h, v, DisplayText(h, col, v));
			CustomDrawCell?.Invoke(this, cd);
			if (!cd.Handled)
			{
				using (var bb = new SolidBrush(app.BackColor)) g.FillRectangle(bb, r);
				EditorOf(col).DrawCell(g, r, v, cd.DisplayText, app);
			}
			g.Restore(state);
			using (var p = new Pen(G.GridColor))
			{
				g.DrawLine(p, r.Left, r.Bottom, r.Right, r.Bottom);
				g.DrawLine(p, r.Right, r.Top, r.Right, r.Bottom);
			}
			e.Handled = true;
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	public enum GridHitTest { None, Column, RowCell, RowIndicator }

	public class GridHitInfo
	{
		public GridHitTest HitTest { get; internal set; }
		public GridColumn Column { get; internal set; }
		public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;
		public Point HitPoint { get; internal set; }
		public bool InColumn => HitTest == GridHitTest.Column;
		public bool InRowCell => HitTest == GridHitTest.RowCell;
		public bool InRow => HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator;
	}
}
