// Replacement for the program's missing grid column of this name: written from this project's callers.
namespace CYNOVIO.Controls
{
	using System;
	using DevExpress.Data;
	using DevExpress.XtraEditors.Repository;

	// Fieldname is the property of the row object shown in the column, or, for a virtual column, the key
	// the grid's owner answers in GetVirtualCellValue and SetVirtualCellValue.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class CYNOVIO_GridControlColumn : DevExpress.XtraGrid.Columns.GridColumn
	{
		internal int Band = -1;

		public string Fieldname { get => FieldName; set => FieldName = value; }
		public bool Editable { get => OptionsColumn.AllowEdit; set => OptionsColumn.AllowEdit = value; }
		public IfcValidator Validator { get; set; }
		public Type VirtualType { get; set; }
		public bool IsFillColumn { get; set; }
		public bool IsSortable { get; set; }
		public RepositoryItem Editor { get => ColumnEdit; set => ColumnEdit = value; }

		// A virtual column is not read from the row object but through the grid's unbound data.
		public bool IsVirtualColumn
		{
			get => UnboundType != UnboundColumnType.Bound;
			set { if (value != IsVirtualColumn) UnboundType = value ? UnboundColumnType.Object : UnboundColumnType.Bound; }
		}

		// The column's Editable decides whether the check box can be changed.
		public static RepositoryItem DefaultCheckEditor(bool pbEditable) => new RepositoryItemCheckEdit();
	}
}
