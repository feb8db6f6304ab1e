/*
 * Starts the main window on a project file written from SampleProject, then drives it through
 * menus, nav bar icons, tabs and step views. It checks the static AppState and the project the
 * window holds. WithMainForm writes the file, opens and shows the window, runs the test body, and
 * always closes the project before disposing the window. Controls are found by name anywhere in
 * the tree and menu items by their path of texts. Nav bar icons are clicked by invoking
 * Control.OnClick through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CYNOVIO.Application;
using CYNOVIO.Controls;
using CYNOVIO.Data;
using CYNOVIO.GUI;
using CYNOVIO.IMEX;
using CYNOVIO.Views;
using Xunit;

namespace CYNOVIO.Tests
{
	// The main window started on a project file of SampleProject, as the command line starts it.
	public class MainFormTests
	{
		static T Find<T>(Control oParent, string sName) where T : Control
		{
			// Find with true searches all descendants; Single throws unless exactly one control
			// has the name.
			return (T)oParent.Controls.Find(sName, true).Single();
		}

		// The step views are kept for the whole program run, so the project is closed (which takes the view
		// out of the window) before the window goes.
		static void WithMainForm(Project oPrj, Action<MainForm, string> fnTest)
		{
			string sFile = SampleProject.TempFile();
			// Export returns 0 on success; any other result stops the test before the window is
			// built.
			Assert.Equal(0, new WbpExporter().Export(oPrj, sFile));
			MainForm oForm = new MainForm(sFile);
			try
			{
				oForm.Show();
				fnTest(oForm, sFile);
			}
			finally
			{
				// Sits in finally, so a failing assertion still closes the project before the next
				// test builds its window.
				oForm.CloseProject();
				oForm.Dispose();
			}
		}

		static void Click(MainForm oForm, params string[] aPath)
		{
			ToolStripItemCollection aItems = oForm.MainMenuStrip.Items;
			ToolStripMenuItem oItem = null;
			foreach (string sText in aPath)
			{
				// Each text must match exactly one menu item at its level. The item at the end of
				// the path is the one clicked.
				oItem = aItems.OfType<ToolStripMenuItem>().Single(i => i.Text == sText);
				aItems = oItem.DropDownItems;
			}
			oItem.PerformClick();
		}

		// a click on the step's icon in the nav bar
		static ProcessStepView ClickStep(MainForm oForm, string sIcon)
		{
			PictureBox oIcon = Find<PictureBox>(oForm, "o_pictureBox_" + sIcon);
			// PictureBox has no PerformClick, so the protected OnClick is invoked to raise Click.
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oIcon, new object[] { EventArgs.Empty });
			// After the click, the chosen step's view is the first control in the details frame.
			return (ProcessStepView)AppState.DetailController.DetailsFrame.Controls[0];
		}

		static TabIDType[] Tabs(ProcessStepView oStep)
		{
			// Every tab page is an ExtendedTabPage, and its TabID gives the tabs in displayed
			// order.
			return Find<TabControl>(oStep, "m_oTabs").TabPages.Cast<ExtendedTabPage>().Select(p => p.TabID).ToArray();
		}

		[Fact]
		public void OpensOnStep1WithTheProjectsFactors()
		{
			WithMainForm(SampleProject.Create(), (oForm, sFile) =>
			{
				Assert.Equal("Sample", AppState.MainProject.Name);
				Assert.Equal(cs30.S30241, Find<CaptionLabel>(oForm, "m_oCaption").Caption);
				ProcessStepView oStep = (ProcessStepView)AppState.DetailController.DetailsFrame.Controls[0];
				Assert.Equal(new[] { TabIDType.Project, TabIDType.Problem, TabIDType.Solution }, Tabs(oStep));

				TabControl oTabs = Find<TabControl>(oStep, "m_oTabs");
				// Index 1 is the Problem tab with the factor list, whose first row is the sample's
				// GP factor.
				oTabs.SelectedIndex = 1;
				EFGridControl oGrid = Find<EFGridControl>(oStep, "m_oFactorCtrl");
				Assert.Equal("Factor GP", ((Factor)oGrid.GetRow(0)).Name);
			});
		}

		[Fact]
		public void FileNewAsksForTheProjectsDetailsAndPeriods()
		{
			WithMainForm(SampleProject.Create(), (oForm, sFile) =>
			{
				using (Timer oTimer = new Timer { Interval = 200 })
				{
					oTimer.Tick += (s, e) =>
					{
						// Stopping first makes the handler run once. NewProject shows the details
						// dialog modally, and the tick runs inside that dialog's message loop.
						oTimer.Stop();
						DlgProjectDetails oDlg = System.Windows.Forms.Application.OpenForms.OfType<DlgProjectDetails>().Single();
						DialogTests.Row<CYNOVIO_TextEdit>(oDlg, "Project name").Text = "Plant P";
						DialogTests.Row<CYNOVIO_TextEdit>(oDlg, "Author").Text = "Author B";
						DialogTests.Row<CYNOVIO_DateEdit>(oDlg, "Start of first period").DateTime = new DateTime(2026, 4, 1);
						DialogTests.Row<CYNOVIO_TextEdit>(oDlg, "Months per period").Text = "6";
						oDlg.AcceptButton.PerformClick();
					};
					oTimer.Start();
					oForm.NewProject();
				}
				Project oPrj = AppState.MainProject;
				Assert.Equal(new[] { "Plant P", "Author B" }, new[] { oPrj.Name, oPrj.Author });
				Assert.Contains("Plant P", oForm.Text);
				// Exactly one period, with the typed start and six months per period.
				Period oFirst = (Period)Assert.Single(oPrj.Periods);
				Assert.Equal(new DateTime(2026, 4, 1), oFirst.StartDate);
				Assert.Equal(6, oFirst.Duration);
			});
		}

		[Fact]
		public void EachStepShowsItsTabs()
		{
			WithMainForm(SampleProject.Create(), (oForm, sFile) =>
			{
				string[] aIcons = { "FRAME", "ICDEF", "QQS", "IND", "IMP", "ANA", "ACN", "CREA" };
				int[] aTabCounts = { 3, 4, 1, 2, 2, 10, 1, 7 };
				string[] aCaptions = { cs30.S30241, cs30.S30242, cs30.S30243, cs30.S30244, cs30.S30245, cs30.S30246, cs30.S30247, cs30.S30248 };
				// Runs from the last step back to the first and ends on step 1. Icon i belongs to
				// step i + 1, and the tab counts and captions follow the same index.
				for (int i = 7; i >= 0; i--)
				{
					ProcessStepView oStep = ClickStep(oForm, aIcons[i]);
					Assert.Equal((ProcessStep)(i + 1), AppState.Navigator.CurrentStep);
					Assert.Equal(aCaptions[i], Find<CaptionLabel>(oForm, "m_oCaption").Caption);
					Assert.Equal(aTabCounts[i], Tabs(oStep).Length);
					// The view shown must be one of the step's own tabs.
					Assert.Contains(oStep.CurrentView().ID, Tabs(oStep));
				}
			});
		}

		[Fact]
		public void SaveWritesAFileThatReopensEqual()
		{
			WithMainForm(SampleProject.Create(), (oForm, sFile) =>
			{
				// an answer typed into step 1's questionnaire is taken into the project before saving
				Project oPrj = AppState.MainProject;
				// Tab 0 of step 1 holds the questionnaire, and m_oMemo1 is its second answer,
				// stored at index 1.
				Find<TabControl>(oForm, "m_oTabs").SelectedIndex = 0;
				Find<CYNOVIO_Memo_WF>(oForm, "m_oMemo1").Text = "answer 2";
				Click(oForm, "File", "Save");
				// Reopening gives a new Project object, so the data is compared value by value
				// rather than by reference.
				Assert.True(oForm.OpenProject(sFile));
				Project oReopened = AppState.MainProject;
				Assert.NotSame(oPrj, oReopened);
				Assert.Equal("answer 2", oReopened.CurrentPeriod.AnswersStep1Part1[1]);
				Assert.Equal(oPrj.Periods.Count, oReopened.Periods.Count);
				Assert.Equal(oPrj.Factors.Cast<Factor>().Select(f => f.Name), oReopened.Factors.Cast<Factor>().Select(f => f.Name));
			});
		}

		[Fact]
		public void NewPeriodBecomesCurrentWithTheFactorsAndTheListChoosesAnother()
		{
			WithMainForm(SampleProject.Create(), (oForm, sFile) =>
			{
				Project oPrj = AppState.MainProject;
				Click(oForm, "Period", "New period");
				// The sample has two periods; the new one is the third, at index 2.
				Assert.Equal(3, oPrj.Periods.Count);
				Assert.Same(oPrj.Periods.FindByIndex(2), oPrj.CurrentPeriod);
				CYNOVIO_ComboBox oPeriods = Find<CYNOVIO_ComboBox>(oForm, "m_oPeriods");
				Assert.Same(oPrj.CurrentPeriod, oPeriods.GetSelectedItem());
				// All five factors are valid in the new period.
				Assert.Equal(5, oPrj.ValidFactorsForCurrentPeriod().Count);

				// Choosing another entry in the period list changes the project's current period.
				oPeriods.SelectedIndex = 0;
				Assert.Same(oPrj.Periods.FindByIndex(0), oPrj.CurrentPeriod);
			});
		}

		[Fact]
		public void FinishedTabShowsItsStepFinishedInTheNavBar()
		{
			// the first period holds complete QQS ratings, so the QQS list may be finished there
			Project oSample = SampleProject.Create();
			oSample.CurrentPeriodIdx = 0;
			WithMainForm(oSample, (oForm, sFile) =>
			{
				PictureBox oQQS = Find<PictureBox>(oForm, "o_pictureBox_QQS"), oIND = Find<PictureBox>(oForm, "o_pictureBox_IND");
				// Before the tab is finished, the QQS and IND icons show the same image object.
				Assert.Same(oIND.Image, oQQS.Image);

				ProcessStepView oStep = ClickStep(oForm, "QQS");
				// Checking the box marks the QQS list tab finished in the current period.
				Find<CheckBox>(oStep, "m_oFinished").Checked = true;
				Assert.True(AppState.MainProject.CurrentPeriod.IsTabFinished((ulong)TabIDType.QQSList));
				// After leaving the step, the QQS icon shows an image of its own.
				ClickStep(oForm, "FRAME");
				Assert.NotSame(oIND.Image, oQQS.Image);
			});
		}
	}
}
