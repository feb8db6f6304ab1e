/*
 * Drives the analysis views and the action list in a real window over the sample project, as a
 * user would. Show docks a view into a form, shows the form and only then has the view load its
 * data, and Find reaches child controls by name. Actions that open modal windows run inside
 * Answering, whose timer polls the open forms while the action waits in the dialog's message loop.
 * The asserts check both what the controls show and what reached the project.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CYNOVIO.Charts;
using CYNOVIO.ComponentDefs;
using CYNOVIO.Controls;
using CYNOVIO.Data;
using CYNOVIO.Views;
using CYNOVIO.VisualNet;
using DevExpress.XtraTreeList;
using Xunit;

namespace CYNOVIO.Tests
{
	// The views of steps 6 to 8 shown in a window, with the data of SampleProject's first period.
	public class AnalysisViewTests
	{
		static Project Sample()
		{
			Project oPrj = SampleProject.Create();
			oPrj.CurrentPeriodIdx = 0;
			return oPrj;
		}

		/// <summary>
		/// The cast throws for a view that is not an IfcDetailView. Callers dispose the returned
		/// form, and with it the view, which is one of its child controls.
		/// </summary>
		static Form Show(Control oView)
		{
			Form oForm = new Form { Width = 900, Height = 700 };
			oView.Dock = DockStyle.Fill;
			oForm.Controls.Add(oView);
			oForm.Show();
			((IfcDetailView)oView).ShowData();
			return oForm;
		}

		/// <summary>
		/// Searches all nested children. Single throws when no control or more than one has the
		/// name, so a renamed or duplicated control fails the test here.
		/// </summary>
		static T Find<T>(Control oView, string sName) where T : Control
		{
			return (T)oView.Controls.Find(sName, true).Single();
		}

		// Runs fnAct and answers the modal windows it opens, in turn; another window is closed and fails the test.
		// An answer runs after the timer's tick, so that the windows it opens are answered too.
		static void Answering(System.Action fnAct, params Action<Form>[] aAnswers)
		{
			// Counts every modal window met, whether answered or closed by default, so the last
			// assert fails both for a window left unanswered and for an extra one; e.g. one answer
			// and two windows end at 2.
			int i = 0;
			Form oLast = null;
			using (Timer oTimer = new Timer { Interval = 200 })
			{
				oTimer.Tick += (s, e) =>
				{
					Form oForm = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
					if (oForm == null || oForm == oLast)
						return;
					oLast = oForm;
					Action<Form> fnAnswer = i < aAnswers.Length ? aAnswers[i] : f => f.Close();
					i++;
					oForm.BeginInvoke((System.Action)(() => fnAnswer(oForm)));
				};
				oTimer.Start();
				// While fnAct waits in a modal window, that window's message loop still delivers
				// the timer's ticks.
				fnAct();
			}
			Assert.Equal(aAnswers.Length, i);
		}

		// e.g. to keep the entries left empty (yellow) in a details dialog
		static void Yes(Form oMessageBox)
		{
			oMessageBox.Controls.OfType<Button>().First(b => b.Text.Contains("Yes")).PerformClick();
		}

		[Fact]
		public void BarChartViewDrawsTheProjectsValues()
		{
			DVAnalysisQQSBar oView = new DVAnalysisQQSBar(TabIDType.AnalysisQQSBar, Sample(), null);
			using (Show(oView))
			using (System.Drawing.Bitmap oBitmap = Find<QQSBarChart>(oView, "m_oChart").Chart.GetChartBitmap())
			{
				Assert.True(oBitmap.Width > 500 && oBitmap.Height > 400, oBitmap.Size.ToString());
				// Checks one pixel in nine; more than 300 samples below 0.8 brightness means the
				// chart drew more than a light background.
				int iInk = 0;
				for (int x = 0; x < oBitmap.Width; x += 3)
					for (int y = 0; y < oBitmap.Height; y += 3)
						if (oBitmap.GetPixel(x, y).GetBrightness() < 0.8f)
							iInk++;
				Assert.True(iInk > 300, "ink " + iInk);
			}
		}

		[Fact]
		public void BarChartInterpretationBelongsToTheFactorTypeShown()
		{
			Project oPrj = Sample();
			DVAnalysisQQSBar oView = new DVAnalysisQQSBar(TabIDType.AnalysisQQSBar, oPrj, null);
			using (Show(oView))
			{
				CYNOVIO_Memo_WF oMemo = Find<CYNOVIO_Memo_WF>(oView, "m_oMemoEditInterpretation");
				oMemo.Text = "about HK";
				// Switching to index 0 stores the memo text under the type shown until then, HK,
				// and loads the new type's text, which is empty in the sample; the last assert
				// shows that index 0 is GP.
				Find<ComboBox>(oView, "FactorType").SelectedIndex = 0;
				Assert.Equal("about HK", (string)oPrj.CurrentPeriod.InterpretationQQSBarChartHK);
				Assert.Equal("", oMemo.Text.Trim());
				oMemo.Text = "about GP";
				// CanProceed writes the pending memo text to the type now shown.
				Assert.True(oView.CanProceed());
				Assert.Equal("about GP", (string)oPrj.CurrentPeriod.InterpretationQQSBarChartGP);
			}
		}

		[Fact]
		public void ImpactNetViewShowsTheInfluencesOfTheChosenStrength()
		{
			DVAnalysisImpactNet oView = new DVAnalysisImpactNet(TabIDType.AnalysisImpactNet, Sample(), null);
			using (Show(oView))
			{
				VisualNetControl oNet = Find<VisualNetControl>(oView, "m_oChart");
				Assert.Equal(5, oNet.Items.Count);
				Assert.Equal(new[] { "+3 / ", "-1 / " }, oNet.Connections.Values.Cast<IfcItemConnection>().Select(c => c.Text.Substring(0, 5)).OrderBy(t => t));
				// The second strength entry keeps only the +3 connection and filters out the -1
				// one.
				Find<ComboBox>(oView, "InfluenceStrength").SelectedIndex = 1;
				Assert.Equal("+3", oNet.Connections.Values.Cast<IfcItemConnection>().Single().Text.Substring(0, 2));
			}
		}

		[Fact]
		public void ActionAddedInTheListIsKeptOnlyWhenConfirmed()
		{
			Project oPrj = Sample();
			DVActionList oView = new DVActionList(TabIDType.ActionList, oPrj, null);
			using (Show(oView))
			{
				Button oNew = Find<Button>(oView, "m_oNewButton");
				Answering(oNew.PerformClick, f => ((Button)f.CancelButton).PerformClick());
				Assert.Single(oPrj.Actions);
				// Accepting opens a second window, which Yes answers; without that answer
				// Answering's count check fails.
				Answering(oNew.PerformClick, f =>
				{
					DialogTests.Row<CYNOVIO_TextEdit>(f, cs20.S20001).Text = "Action N";
					((Button)f.AcceptButton).PerformClick();
				}, Yes);
				Assert.Equal(new[] { "Action M", "Action N" }, oPrj.Actions.Cast<CYNOVIO.Data.Action>().Select(a => a.Name).OrderBy(n => n));
				Assert.Equal("Action N", ((CYNOVIO.Data.Action)Find<ActionGridControl>(oView, "m_oActionCtrl").FocusedRow).Name);
			}
		}

		// the texts of a window, as the user reads them
		static string Texts(Control oControl)
		{
			return oControl.Text + "\n" + string.Concat(oControl.Controls.Cast<Control>().Select(Texts));
		}

		[Fact]
		public void ContentsSelectionReachesTheSummaryReport()
		{
			Project oPrj = Sample();
			oPrj.CurrentPeriod.Perspective = "perspective text";
			DVContents oView = new DVContents(TabIDType.Library, oPrj, null);
			using (Show(oView))
			{
				TreeList oTree = Find<TreeList>(oView, "m_oTree");
				// The non-public click handler is invoked by reflection, at a point 10 pixels left
				// of each node's bounds.
				MethodInfo oClick = typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance);
				foreach (string sPart in new[] { "Intro", "Score", "Appendix", "ActionPerspective" })
				{
					// Only top-level nodes and their direct children are searched; Single throws
					// when a tag is missing or repeated.
					TreeNode oNode = oTree.Nodes.SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>())).Single(n => (string)n.Tag == sPart);
					oClick.Invoke(oTree, new object[] { new TreeNodeMouseClickEventArgs(oNode, MouseButtons.Left, 1, oNode.Bounds.Left - 10, oNode.Bounds.Top + 2) });
				}
				Find<Button>(oView, "m_oButtonReport").PerformClick();
				using (Form oPreview = System.Windows.Forms.Application.OpenForms.Cast<Form>().Last())
				{
					string sContent = Texts(oPreview);
					// The clicks decide what the report holds: the action's name appears, but none
					// of the texts below, among them the perspective set at the start.
					Assert.Contains("Action M", sContent);
					foreach (string s in new[] { "perspective text", "vision 1", "Factor GP", "Kick-off" })
						Assert.DoesNotContain(s, sContent);
				}
			}
		}

		[Fact]
		public void ExcelExportOfTheQQSListHoldsTheFactors()
		{
			string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
			DVAnalysisQQSList oView = new DVAnalysisQQSList(TabIDType.AnalysisList, Sample(), null);
			using (Show(oView))
				Answering(Find<Button>(oView, "m_oButtonExcelExport").PerformClick, f =>
				{
					// The combo box showing the default name gets the full temporary path before
					// the dialog is accepted; the second window is then closed.
					f.Controls.OfType<ComboBox>().Single(c => c.Text == cs20.S20292 + ".xls").Text = sFile;
					((Button)f.AcceptButton).PerformClick();
				}, f => f.Close());
			// The export is read back as plain text; e.g. FactorType.GP must appear in it as
			// "Factor GP".
			string sXml = File.ReadAllText(sFile);
			foreach (FactorType eType in new[] { FactorType.GP, FactorType.GE, FactorType.HK, FactorType.SK, FactorType.BK })
				Assert.Contains("Factor " + eType, sXml);
		}
	}
}
