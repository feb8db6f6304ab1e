// Replacement for the program's missing contents view of the summary report (step 8): written from this project's callers.
namespace CYNOVIO.Views
{
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Linq;
	using System.Windows.Forms;
	using DevExpress.XtraTreeList;
	using DevExpress.XtraTreeList.Nodes;
	using WELVAVEX.Configuration;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;
	using CYNOVIO.Reports;

	// The parts of the summary report as a tree of check boxes, each node standing for the ContentSelection
	// field of its name; a box sets or clears the boxes below it. The button creates the report of the
	// checked parts (a partly checked part counts as chosen).
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVContents : CYNOVIO_UserControl, IfcDetailView
	{
		/// <summary>
		/// Builds a tree of report parts from a flat list whose leading dashes give each part's
		/// depth. Every node starts checked and is tagged with the name of a ContentSelection
		/// field. Checking a node stores its state in the colCheck cell and lets TreeListHelper
		/// update the nodes above and below it. On the button click, Selection walks every node and
		/// sets the field named by its tag through reflection, and the summary report is created
		/// from that selection.
		/// </summary>
		private readonly TreeList m_oTree = new TreeList { Name = "m_oTree", Dock = DockStyle.Fill };
		private readonly TabIDType m_eType;
		private ReportTemplate m_oReport;

		public DVContents(TabIDType eType, Project oProject, IfcDetailViewHost oHost)
		{
			m_eType = eType;
			WorkingProject = oProject;
			Host = oHost;
			m_oTree.Columns.AddRange(new[] { new TreeListColumn { Name = "colName" }, new TreeListColumn { Name = "colCheck" } });
			// "-" marks a part of the part above.
			string[] aParts = { "Intro", "-IntroTitle", "-IntroPreface", "-IntroSituation", "Score", "-ScoreBM", "--ScoreBMIntroText", "--ScoreBMDefinition",
				"--ScoreBMQQSOverview", "--ScoreBMTimeSeries", "--ScoreBMQQSBar", "-ScoreIC", "--ScoreICIntroText", "--ScoreICDefinition", "--ScoreICQQSOverview",
				"--ScoreICTimeSeries", "--ScoreICQQSBar", "-ScoreAll", "--ScoreAllPortfolio", "--ScoreAllProfile", "--ScoreAllPotential", "--ScoreAllPotPortf",
				"--ScoreAllImpactNet", "--ScoreAllSensitivity", "--ScoreAllSummary", "Action", "-ActionOverview", "-ActionState", "-ActionPerspective",
				"Appendix", "-AppendixQQSList", "-AppendixImpactList", "-AppendixTimelineFactor", "-AppendixTimelineFactorType", "-AppendixTimelineFactorTypes",
				"-AppendixIndicators", "-AppendixProcessDocumentation", "-AppendixImprint" };
			// Caption i labels part i, so both arrays must keep the same length and order. Some
			// captions appear twice, once under ScoreBM and once under ScoreIC.
			string[] aCaptions = { ViewHelper.Get("Intro"), cs40.S40001, ViewHelper.Get("Preface"), cs40.S40920, ViewHelper.Get("Score"), cs40.S40921, cs40.S40922,
				cs40.S40923, cs40.S40924, cs40.S40925, cs40.S40926, cs40.S40927, cs40.S40922, cs40.S40923, cs40.S40924, cs40.S40925, cs40.S40926, cs40.S40928,
				cs40.S40077, cs40.S40930, cs40.S40079, cs40.S40080, cs40.S40081, cs40.S40911, cs40.S40931, ViewHelper.Get("ActionGroup"), cs40.S40932, cs40.S40933,
				cs40.S40934, ViewHelper.Get("Appendix"), cs40.S40935, cs40.S40936, cs40.S40937, cs40.S40938, cs40.S40939, cs40.S40940, cs40.S40941, cs40.S40942 };
			// aParents[d] is the parent for depth d, with null at index 0 for the root. Tracing
			// Score, -ScoreBM, --ScoreBMIntroText, -ScoreIC: the list grows to [null, Score,
			// ScoreBM, ScoreBMIntroText], then -ScoreIC cuts it back to [null, Score] and appends
			// itself. A part may be at most one level deeper than the part before it.
			List<TreeListNode> aParents = new List<TreeListNode> { null };
			for (int i = 0; i < aParts.Length; i++)
			{
				string sField = aParts[i].TrimStart('-');
				int iDepth = aParts[i].Length - sField.Length;
				// The skipped part has no children, so the nodes after it keep their parents. Its
				// field keeps whatever value a new ContentSelection gives it.
				if (sField == "ScoreAllPotential" && !Config.ExpertMode.ShowPotentialChart)
					continue;
				TreeListNode oNode = m_oTree.AppendNode(new object[] { aCaptions[i], CheckState.Checked }, aParents[iDepth]);
				oNode.StateImageIndex = 1;
				oNode.Tag = sField;
				aParents.RemoveRange(iDepth + 1, aParents.Count - iDepth - 1);
				aParents.Add(oNode);
			}
			m_oTree.ExpandAll();
			m_oTree.AfterCheckNode += (s, e) =>
			{
				e.Node["colCheck"] = e.Node.CheckState;
				TreeListHelper.CheckParentsAndChilds(e.Node);
			};
			CYNOVIO_Button oButton = new CYNOVIO_Button { Name = "m_oButtonReport", Text = ViewHelper.Get("SummaryReport"), Dock = DockStyle.Bottom, Height = 30 };
			oButton.Click += OnButtonReportClick;
			// The Fill tree is added before the Bottom button, so the button is docked first and
			// the tree takes the space that is left.
			Controls.Add(m_oTree);
			Controls.Add(oButton);
		}

		public Project WorkingProject { get; set; }

		public IfcDetailViewHost Host { get; set; }

		public TabIDType ID
		{
			get { return m_eType; }
		}

		private static IEnumerable<TreeListNode> All(TreeListNodes aNodes)
		{
			return aNodes.SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
		}

		private ContentSelection Selection()
		{
			// Held as object and cast back at the end, so every SetValue writes into the one
			// instance whether ContentSelection is a class or a struct.
			object oSelection = new ContentSelection();
			foreach (TreeListNode oNode in All(m_oTree.Nodes))
				typeof(ContentSelection).GetField((string)oNode.Tag).SetValue(oSelection, (CheckState)oNode["colCheck"] != CheckState.Unchecked);
			return (ContentSelection)oSelection;
		}

		private void OnButtonReportClick(object sender, EventArgs e)
		{
			if (WorkingProject == null)
				return;
			ContentSelection oSelection = Selection();
			ViewHelper.ShowReport(ref m_oReport, new SummaryReport(WorkingProject) { Title = ViewHelper.Get("SummaryReport") }, Host, r =>
			{
				string sErr = "";
				// The callback returns null when CreateReport succeeds and its error text
				// otherwise.
				return ((SummaryReport)r).CreateReport(oSelection, new StringCollection(), ref sErr) ? null : sErr;
			});
		}

		// The choice is kept while the program runs.
		public int ShowData()
		{
			return 0;
		}

		public bool CanProceed()
		{
			return true;
		}

		public WorkingStatusType CanFinish(ref string rsMessageText)
		{
			return WorkingStatusType.FINISHED;
		}

		public bool RollbackPossible()
		{
			return false;
		}

		public void Rollback()
		{
		}
	}
}
