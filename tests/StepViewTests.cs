/*
 * Shows single step detail views and a step's tab view in a plain form with SampleProject's first
 * period, and checks how edits there reach the project. Each view is built with its tab ID and
 * project and filled by ShowData or ShowDataFromProject before its controls are found by name.
 * Tests that build a ProcessStepView first set the static AppState.Help, and the finish test also
 * sets AppState.Navigator.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CYNOVIO.Application;
using CYNOVIO.Controls;
using CYNOVIO.Data;
using CYNOVIO.Views;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace CYNOVIO.Tests
{
	// The detail views of steps 1-5 and the tab view of a step, shown in a window with SampleProject's data.
	public class StepViewTests
	{
		static Form Show(Control oControl)
		{
			Form oForm = new Form { Width = 800, Height = 500 };
			oControl.Dock = DockStyle.Fill;
			oForm.Controls.Add(oControl);
			oForm.Show();
			return oForm;
		}

		static T Find<T>(Control oParent, string sName) where T : Control
		{
			return (T)oParent.Controls.Find(sName, true).Single();
		}

		// the first period holds the sample's values
		static Project Sample()
		{
			Project oPrj = SampleProject.Create();
			oPrj.CurrentPeriodIdx = 0;
			return oPrj;
		}

		[Fact]
		public void NewFactorGetsTheTabsTypeAndAnExtensionInThePeriod()
		{
			Project oPrj = Sample();
			DVFactorList oView = new DVFactorList(TabIDType.RiskSources, oPrj, null, FactorType.SK);
			using (Show(oView))
			{
				oView.ShowData();
				// The button adds a factor of the list's type SK. The sample already has SK1, so
				// the new one gets SK2.
				Find<Button>(oView, "m_oNewButton").PerformClick();
				Factor oFactor = (Factor)oPrj.Factors[oPrj.Factors.Count - 1];
				Assert.Equal("SK2", oFactor.LogicalID);
				Assert.NotNull(oFactor.ExtensionForPeriod(oPrj.CurrentPeriod, true));

				// the new factor is the one edited below the list
				Find<CYNOVIO_TextEdit>(oView, "m_oNameEdit").Text = "Risk R";
				Assert.Equal("Risk R", oFactor.Name);
			}
		}

		[Fact]
		public void InfluenceEnteredInTheImpactMatrixChangesTheActiveSum()
		{
			Project oPrj = Sample();
			DVImpactMatrix oView = new DVImpactMatrix(TabIDType.ImpactMatrix, oPrj, null);
			using (Show(oView))
			{
				oView.ShowData();
				MatrixGridControl oGrid = Find<MatrixGridControl>(oView, "m_oMatrixCtrl");
				// Reads the private grid view of CYNOVIO_GridControl through reflection, as
				// GridTests does.
				GridView oGridView = (GridView)typeof(CYNOVIO_GridControl).GetField("m_oGridView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oGrid);
				Factor oGP = oPrj.Factors.FindByLogicalID("GP1"), oGE = oPrj.Factors.FindByLogicalID("GE1");

				// row 0 is GP1; typed into the GE1 column
				oGrid.FocusedRowHandle = 0;
				// Matrix columns are keyed by factor ID, not by logical ID.
				oGridView.FocusedColumn = oGrid.Columns.ColumnByFieldName(oGE.ID);
				oGridView.ShowEditor();
				oGridView.ActiveEditor.EditValue = "-2";
				oGrid.CloseEditor(false);

				// The strength is stored as -2, and the active sum counts it by magnitude, giving
				// 2.
				Assert.Equal(-2, oGrid.InfluenceMatrix.GetInfluence(oGP, oGE).Strength);
				Assert.Equal(2, oGrid.InfluenceMatrix.ActiveSum(oGP));
				Assert.Equal("2", oGridView.GetRowCellDisplayText(0, oGrid.Columns.ColumnByFieldName("Spalte:Aktivsumme")));
			}
		}

		[Fact]
		public void AnswerTypedInTheQuestionnaireLandsInThePeriod()
		{
			Project oPrj = Sample();
			DVQuestions3 oView = new DVQuestions3(TabIDType.Project, oPrj, null, "P140", "y%25", "y%25", "y%25", "y%25");
			using (Show(oView))
			{
				oView.ShowData();
				Assert.Equal("answer 1", Find<CYNOVIO_Memo_WF>(oView, "m_oMemo0").Text);
				Find<CYNOVIO_Memo_WF>(oView, "m_oMemo2").Text = "answer 3";
				Assert.True(oView.CanProceed());
			}
			// The period holds one entry per memo, four in all. Memos left empty are stored as
			// empty strings, and the sample's first answer is kept.
			Assert.Equal(new[] { "answer 1", "", "answer 3", "" }, oPrj.CurrentPeriod.AnswersStep1Part1.Cast<string>());
		}

		[Fact]
		public void AnswerOnTheFirstTabIsKeptWhenAnotherTabIsChosen()
		{
			AppState.Help = new HelpController(null, null);
			Project oPrj = Sample();
			ProcessStepView oStep = new ProcessStepView(ProcessStep.STEP1, oPrj);
			oStep.AddTab("Project", TabIDType.Project, true, typeof(DVQuestions3), new object[] { "P140", "y%25", "y%25", "y%25", "y%25" });
			oStep.AddTab("Problem", TabIDType.Problem, true, typeof(DVFactorList), new object[] { FactorType.GP });
			using (Show(oStep))
			{
				oStep.ShowDataFromProject(TabIDType.Project);
				Find<CYNOVIO_Memo_WF>(oStep, "m_oMemo2").Text = "answer 3";
				// Switching to the Problem tab takes the first tab's typed answer into the period
				// before the view changes.
				Find<TabControl>(oStep, "m_oTabs").SelectedIndex = 1;
				Assert.IsType<DVFactorList>(oStep.CurrentView());
			}
			Assert.Equal("answer 3", oPrj.CurrentPeriod.AnswersStep1Part1[2]);
		}

		[Fact]
		public void TabIsMarkedFinishedOnlyWhenItsViewAgrees()
		{
			AppState.Help = new HelpController(null, null);
			AppState.Navigator = new NavigationController(new CYNOVIO_Panel());
			Project oPrj = Sample();
			ProcessStepView oStep = new ProcessStepView(ProcessStep.STEP2, oPrj);
			oStep.AddTab("Risk sources", TabIDType.RiskSources, true, typeof(DVFactorList), new object[] { FactorType.SK });
			using (Show(oStep))
			using (Timer oTimer = new Timer { Interval = 200 })
			{
				oStep.ShowDataFromProject(0);
				Assert.IsType<DVFactorList>(oStep.CurrentView());
				CheckBox oFinished = Find<CheckBox>(oStep, "m_oFinished");

				// an unnamed risk source: the view's message is shown and the tab stays unfinished
				Factor oFactor = oPrj.AddNewFactor();
				oFactor.Type = FactorType.SK;
				oFactor.NewExtension(oPrj.CurrentPeriod).Definition = "definition";
				bool bMessage = false;
				// Checking the box opens a modal message titled with the tab caption. The tick,
				// running inside its loop, records that it appeared and closes it.
				oTimer.Tick += (s, e) =>
				{
					oTimer.Stop();
					Form oBox = System.Windows.Forms.Application.OpenForms.Cast<Form>().Single(f => f.Text == "Risk sources");
					bMessage = true;
					oBox.Close();
				};
				oTimer.Start();
				oFinished.Checked = true;
				Assert.True(bMessage);
				Assert.False(oFinished.Checked);
				Assert.False(oPrj.CurrentPeriod.IsTabFinished((ulong)TabIDType.RiskSources));

				// Once the factor is named, the same check passes and the tab is marked finished.
				oFactor.Name = "Risk R";
				oFinished.Checked = true;
				Assert.True(oFinished.Checked);
				Assert.True(oPrj.CurrentPeriod.IsTabFinished((ulong)TabIDType.RiskSources));
			}
		}
	}
}
