// Replacement for the program's missing grid of this name: written from this project's callers.
namespace CYNOVIO.Views
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;
	using DevExpress.Utils;
	using WELVAVEX.Configuration;

	// The indicators of the current period, in the manner of EFGridControl and ActionGridControl. The
	// project is the one of the parent view.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class IndGridControl : CYNOVIO_GridControl
	{
		/// <summary>
		/// With None only the final column is added. Basic adds the indicator columns.
		/// </summary>
		public enum ColumnLayoutType
		{
			None = 0,
			Basic
		}

		private ColumnLayoutType m_eColumnLayout;

		/// <summary>
		/// The virtual cell handlers are attached between BeginInit and EndInit.
		/// </summary>
		public IndGridControl()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(IndGridControl));
			BeginInit();
			Appearance.BorderColor = (System.Drawing.Color)resources.GetObject("IndGridControl.Appearance.BorderColor");
			Name = "IndGridControl";
			GetVirtualCellValue += OnGetVirtualCellValue;
			SetVirtualCellValue += OnSetVirtualCellValue;
			EndInit();
			CaptionColor = Config.Colors.IndicatorList;
		}

		/// <summary>
		/// The project is looked up from the parent view on every access. Without one the grid
		/// shows an empty list and the cell handlers do nothing.
		/// </summary>
		private Project WorkingProject => DVHelper.GetParentWorkingProject(this);

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColumnLayoutType ColumnLayout
		{
			get => m_eColumnLayout;
			// Setting the layout rebuilds the columns at once.
			set
			{
				m_eColumnLayout = value;
				SetColumnLayout();
			}
		}

		/// <summary>
		/// The columns are cleared and added again inside BeginUpdate and EndUpdate.
		/// </summary>
		private void SetColumnLayout()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(IndGridControl));
			BeginUpdate();
			Columns.Clear();
			if (m_eColumnLayout == ColumnLayoutType.Basic)
			{
				// Name, Units, AsIs and ToBe can be edited only when expert mode allows editable
				// lists. Factor and Rating are never editable.
				bool bEditable = Config.ExpertMode.EditableLists;
				AddColumn(resources, "Name", false, bEditable, CYNOVIO_EmptyValidator.NonEmptyValidator);
				AddColumn(resources, "Units", false, bEditable, null);
				AddColumn(resources, "Factor", true, false, null);
				AddColumn(resources, "AsIs", true, bEditable, NumberValidator.Instance);
				AddColumn(resources, "ToBe", true, bEditable, NumberValidator.Instance);
				AddColumn(resources, "Rating", true, false, null);
			}
			// The final column is added for every layout, including None.
			AddLastColumn(false, true);
			EndUpdate();
		}

		/// <summary>
		/// The resource key is "m_oCol" plus the field name. A column whose validator is
		/// NumberValidator.Instance gets the double type and right-aligned text.
		/// </summary>
		private void AddColumn(ComponentResourceManager resources, string psFieldname, bool pbVirtual, bool pbEditable, IfcValidator poValidator)
		{
			CYNOVIO_GridControlColumn oColumn = new CYNOVIO_GridControlColumn();
			resources.ApplyResources(oColumn, "m_oCol" + psFieldname);
			oColumn.Fieldname = psFieldname;
			oColumn.IsVirtualColumn = pbVirtual;
			oColumn.Editable = pbEditable;
			oColumn.Validator = poValidator;
			if (poValidator == NumberValidator.Instance)
			{
				oColumn.VirtualType = typeof(double);
				oColumn.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
				oColumn.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
			}
			AddColumn(oColumn);
		}

		public void UpdateFilter()
		{
			try
			{
				// Without a project the data source is an empty IndicatorList. If an exception
				// occurs, it is logged and the data source is left as it was.
				DataSource = WorkingProject?.ValidIndicatorsForCurrentPeriod() ?? new IndicatorList();
			}
			catch (Exception oEx)
			{
				Log.LogException(oEx);
			}
		}

		// null: the focused row, whose pending edit is written first (an invalid one shows no dialog).
		public DialogResult ShowDetails(Indicator oIndicator)
		{
			// None is returned when no dialog is shown, for example when no indicator row is
			// focused.
			DialogResult eResult = DialogResult.None;
			try
			{
				if (oIndicator == null)
				{
					oIndicator = FocusedRow as Indicator;
					if (oIndicator != null && IsEditing)
					{
						if (!ValidateEditor())
							return eResult;
						CloseEditor(false);
					}
				}
				if (oIndicator != null)
					using (DlgIndicatorDetails oDlg = new DlgIndicatorDetails(WorkingProject, oIndicator))
						eResult = oDlg.ShowDialog(this);
				if (DialogResult.OK == eResult)
				{
					// repaint with the values changed in the dialog
					BeginUpdate();
					EndUpdate();
				}
			}
			catch (Exception oEx)
			{
				Log.LogException(oEx);
			}
			return eResult;
		}

		private void OnGetVirtualCellValue(CYNOVIO_GridControl sender, VirtualValueEventArg e)
		{
			// Rows that are not indicators, or a grid without a project, leave the event
			// unhandled.
			Indicator oIndicator = e.RowValue as Indicator;
			Project oProject = WorkingProject;
			if (oIndicator == null || oProject == null)
				return;
			e.Handled = true;
			// without a period extension there are no values to edit
			IndicatorExtension oExt = oIndicator.ExtensionForPeriod(oProject.CurrentPeriod, true);
			switch (e.Fieldname)
			{
				case "Factor":
					// The Factor column shows the logical ID of the reference factor, or null when
					// there is none.
					e.CellValue = oIndicator.ReferenceFactor?.LogicalID;
					break;
				case "AsIs":
					// Without an extension, the value cells show the base class's non-editable
					// value.
					e.CellValue = oExt == null ? NonEditableCellValue : NumberValidator.ToCell(oExt.ValueAsIs);
					break;
				case "ToBe":
					e.CellValue = oExt == null ? NonEditableCellValue : NumberValidator.ToCell(oExt.ValueToBe);
					break;
				case "Rating":
					// The rating is looked up in ComboBoxItems. A rating that is not found gives
					// null.
					e.CellValue = oExt == null ? null : ComboBoxItems.FindByIndicatorRating(oExt.Rating)?.ToString();
					break;
			}
		}

		private void OnSetVirtualCellValue(CYNOVIO_GridControl sender, VirtualValueEventArg e)
		{
			Indicator oIndicator = e.RowValue as Indicator;
			Project oProject = WorkingProject;
			// Only indicators that have a current-period extension take edits here. Name and Units
			// are not virtual, so this handler never sees them.
			IndicatorExtension oExt = oProject == null ? null : oIndicator?.ExtensionForPeriod(oProject.CurrentPeriod, true);
			if (oExt == null)
				return;
			e.Handled = true;
			// the rating in the same row follows the values
			BeginUpdate();
			// Only AsIs and ToBe are stored. Text that is empty or does not parse is stored as
			// DH.INVALID_DOUBLE, which ToCell shows as an empty cell.
			if (e.Fieldname == "AsIs")
				oExt.ValueAsIs = NumberValidator.FromCell(e.CellValue);
			else if (e.Fieldname == "ToBe")
				oExt.ValueToBe = NumberValidator.FromCell(e.CellValue);
			EndUpdate();
		}
	}
}
