/*
 * Each test gives a grid control the sample project, either directly or through a parent
 * ProjectView, shows it in a form, picks a column layout and calls UpdateFilter, in that order,
 * before reading the inner GridView. It then checks the cell display text against the model
 * objects. Finally it writes through the view and checks that the value reached the model.
 */
using System.Reflection;
using System.Windows.Forms;
using CYNOVIO.Controls;
using CYNOVIO.Data;
using CYNOVIO.Views;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace CYNOVIO.Tests
{
	// The grids shown in a window, with the project data of SampleProject.
	public class GridTests
	{
		// the parent view through which IndGridControl finds its project
		class ProjectView : UserControl
		{
			public Project WorkingProject { get; set; }
		}

		/// <summary>
		/// Showing the form creates the window handles the grid needs. The caller disposes the
		/// returned form with using, which closes it along with the control it holds.
		/// </summary>
		static Form Show(Control oControl)
		{
			Form oForm = new Form { Width = 700, Height = 300 };
			oControl.Dock = DockStyle.Fill;
			oForm.Controls.Add(oControl);
			oForm.Show();
			return oForm;
		}

		// the first period holds the sample's values
		static Project Sample()
		{
			Project oPrj = SampleProject.Create();
			oPrj.CurrentPeriodIdx = 0;
			return oPrj;
		}

		/// <summary>
		/// Reads the private m_oGridView field by reflection, so renaming that field makes GetField
		/// return null and every test fail with a NullReferenceException.
		/// </summary>
		static GridView View(CYNOVIO_GridControl oGrid)
		{
			return (GridView)typeof(CYNOVIO_GridControl).GetField("m_oGridView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oGrid);
		}

		[Fact]
		public void QQSListRefusesValuesOutsideZeroTo120()
		{
			Project oPrj = Sample();
			EFGridControl oGrid = new EFGridControl { WorkingProject = oPrj };
			using (Show(oGrid))
			{
				oGrid.ColumnLayout = EFGridControl.ColumnLayoutType.QQS;
				oGrid.UpdateFilter();
				GridView oView = View(oGrid);
				QQSRecord oRecord = ((Factor)oGrid.GetRow(0)).QQSForPeriod(oPrj.CurrentPeriod);
				int iOld = oRecord.QuantityAsIs;
				CYNOVIO_GridControlColumn oColumn = (CYNOVIO_GridControlColumn)oGrid.Columns.ColumnByFieldName("Qn-Ist");
				// In the QQS layout the sample project yields five factor rows, and row 0 is the
				// factor whose record was captured above.
				Assert.Equal(5, oView.RowCount);
				Assert.Equal(iOld.ToString(), oView.GetRowCellDisplayText(0, oColumn));

				// typed into the cell, as with editable lists
				oColumn.Editable = true;
				oGrid.FocusedRowHandle = 0;
				oView.FocusedColumn = oColumn;
				oView.ShowEditor();
				oView.ActiveEditor.EditValue = "121";
				// 121 is one above the accepted range, so validation fails.
				Assert.False(oGrid.ValidateEditor());
				// Closing without forcing keeps the invalid editor open, so the record keeps its
				// old quantity.
				oGrid.CloseEditor(false);
				Assert.True(oGrid.IsEditing);
				Assert.Equal(iOld, oRecord.QuantityAsIs);

				// 120 is the upper bound and is accepted, so the editor closes and the value is
				// written to the record.
				oView.ActiveEditor.EditValue = "120";
				oGrid.CloseEditor(false);
				Assert.False(oGrid.IsEditing);
				Assert.Equal(120, oRecord.QuantityAsIs);
			}
		}

		[Fact]
		public void ActionListShowsAndWritesActions()
		{
			Project oPrj = Sample();
			ActionGridControl oGrid = new ActionGridControl { WorkingProject = oPrj };
			using (Show(oGrid))
			{
				oGrid.ColumnLayout = ActionGridControl.ColumnLayoutType.Basic;
				oGrid.UpdateFilter();
				GridView oView = View(oGrid);
				GridColumn oDuration = oGrid.Columns.ColumnByFieldName("Duration");
				Assert.Equal(1, oView.RowCount);
				Assert.Equal("Action M", oView.GetRowCellDisplayText(0, oGrid.Columns.ColumnByFieldName("Name")));
				Assert.Equal("6", oView.GetRowCellDisplayText(0, oDuration));

				// The string "9" is converted into the action's integer Duration.
				oView.SetRowCellValue(0, oDuration, "9");
				Assert.Equal(9, ((Action)oGrid.GetRow(0)).Duration);
			}
		}

		[Fact]
		public void SessionListShowsAndWritesSessions()
		{
			Project oPrj = Sample();
			ProcessDocGridControl oGrid = new ProcessDocGridControl { WorkingProject = oPrj };
			string sDate;
			using (Show(oGrid))
			{
				oGrid.ColumnLayout = ProcessDocGridControl.ColumnLayoutType.Session;
				oGrid.UpdateFilter();
				GridView oView = View(oGrid);
				Assert.Equal(1, oView.RowCount);
				Assert.Equal("Kick-off", oView.GetRowCellDisplayText(0, oGrid.Columns.ColumnByFieldName("Topic")));

				System.DateTime tDate = new System.DateTime(2024, 5, 6);
				oView.SetRowCellValue(0, oGrid.Columns.ColumnByFieldName("Date"), tDate);
				Assert.Equal(tDate, ((Session)oGrid.GetRow(0)).Date);
				// Saved so the second grid, which gets the same project only through its parent,
				// can be checked for the same date text.
				sDate = oView.GetRowCellDisplayText(0, oGrid.Columns.ColumnByFieldName("Date"));

				// a date that can't be read leaves the date as it was, and the grid still shows a new session
				oView.SetRowCellValue(0, oGrid.Columns.ColumnByFieldName("Date"), "no date");
				// The unreadable text leaves the earlier date in place.
				Assert.Equal(tDate, ((Session)oGrid.GetRow(0)).Date);
				// The session is added straight to the period's list, so the grid shows it only
				// after UpdateFilter reloads.
				oPrj.CurrentPeriod.Sessions.Add(new Session(oPrj.CurrentPeriod) { Topic = "Review" });
				oGrid.UpdateFilter();
				Assert.Equal(2, oView.GridControl.RowCount);
			}

			// the project of the view that holds the grid
			oGrid = new ProcessDocGridControl();
			// This grid has no WorkingProject of its own and takes it from the parent. It shows
			// two rows because of the Review session added above.
			ProjectView oParent = new ProjectView { WorkingProject = oPrj };
			oParent.Controls.Add(oGrid);
			using (Show(oParent))
			{
				oGrid.ColumnLayout = ProcessDocGridControl.ColumnLayoutType.Session;
				oGrid.UpdateFilter();
				Assert.Equal(2, View(oGrid).RowCount);
				Assert.Equal(sDate, View(oGrid).GetRowCellDisplayText(0, oGrid.Columns.ColumnByFieldName("Date")));
			}
		}

		[Fact]
		public void IndicatorListShowsAndWritesValuesOfItsViewsProject()
		{
			Project oPrj = Sample();
			IndGridControl oGrid = new IndGridControl();
			ProjectView oParent = new ProjectView { WorkingProject = oPrj };
			oParent.Controls.Add(oGrid);
			using (Show(oParent))
			{
				oGrid.ColumnLayout = IndGridControl.ColumnLayoutType.Basic;
				oGrid.UpdateFilter();
				GridView oView = View(oGrid);
				GridColumn oAsIs = oGrid.Columns.ColumnByFieldName("AsIs");
				Assert.Equal(1, oView.RowCount);
				// ToString uses the current culture, as the grid's display text does.
				Assert.Equal(42.25.ToString(), oView.GetRowCellDisplayText(0, oAsIs));

				oView.SetRowCellValue(0, oAsIs, "90");
				Indicator oIndicator = (Indicator)oGrid.GetRow(0);
				// The value typed into the cell lands in the indicator's extension for the current
				// period.
				Assert.Equal(90, oIndicator.ExtensionForPeriod(oPrj.CurrentPeriod, true).ValueAsIs);
				// the rating follows the new value
				Assert.Equal(ComboBoxItems.FindByIndicatorRating(IndicatorRating.GOOD).ToString(), oView.GetRowCellDisplayText(0, oGrid.Columns.ColumnByFieldName("Rating")));
			}
		}
	}
}
