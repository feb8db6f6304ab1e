// The program's missing questionnaire view: written from this project's callers.
namespace CYNOVIO.Views
{
	using System;
	using System.Collections.Specialized;
	using System.Globalization;
	using System.Reflection;
	using System.Windows.Forms;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;
	using WELVAVEX.Configuration;

	// Guiding questions, each with a memo for its answer in the current period. The layout strings are
	// "P<n>", the size of a question's label in pixels (its height above a column, its width beside a row),
	// then one per question "<w|y><%|P><n>": a column (w) or a row (y), in per cent of the room left or in
	// pixels. The six questionnaire tabs keep their answers where questions.xml keeps their questions:
	// tab k (0-5) in step k/2+1, part k%2+1 (Period.AnswersStep<s>Part<p>).
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVQuestions3 : CYNOVIO_UserControl, IfcDetailView
	{
		private static readonly TabIDType[] s_aTabs = { TabIDType.Project, TabIDType.Definition, TabIDType.AreaOfResponsibility, TabIDType.Revision, TabIDType.ControlConsequence, TabIDType.MaximumConsequence };

		private readonly TabIDType m_eType;
		private readonly PropertyInfo m_oAnswers;
		private readonly CYNOVIO_Memo_WF[] m_aMemos;
		private Project m_oProject;
		private IfcDetailViewHost m_oHost;

		public DVQuestions3(TabIDType eType, Project oPrj, IfcDetailViewHost oHost, params string[] aLayout)
		{
			m_eType = eType;
			m_oProject = oPrj;
			m_oHost = oHost;
			int k = Array.IndexOf(s_aTabs, eType), iStep = k / 2 + 1, iPart = k % 2 + 1;
			m_oAnswers = typeof(Period).GetProperty("AnswersStep" + iStep + "Part" + iPart);

			int iLabel = int.Parse(aLayout[0].Substring(1), CultureInfo.InvariantCulture);
			TableLayoutPanel oTable = new TableLayoutPanel { Dock = DockStyle.Fill, Name = "m_oTable" };
			m_aMemos = new CYNOVIO_Memo_WF[aLayout.Length - 1];
			bool bRows = aLayout.Length > 1 && aLayout[1][0] == 'y';
			if (bRows)
				oTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			else
				oTable.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			for (int i = 0; i < m_aMemos.Length; i++)
			{
				string s = aLayout[i + 1];
				SizeType eSize = s[1] == '%' ? SizeType.Percent : SizeType.Absolute;
				float fSize = float.Parse(s.Substring(2), CultureInfo.InvariantCulture);
				if (bRows)
					oTable.RowStyles.Add(new RowStyle(eSize, fSize));
				else
					oTable.ColumnStyles.Add(new ColumnStyle(eSize, fSize));
				Label oQuestion = new Label { Text = Config.Questions.Question(iStep, iPart, i + 1), Dock = bRows ? DockStyle.Left : DockStyle.Top, Width = iLabel, Height = iLabel };
				m_aMemos[i] = new CYNOVIO_Memo_WF { Dock = DockStyle.Fill, Name = "m_oMemo" + i, AcceptsTab = Config.Applic.AcceptTabsInMemo, Font = Config.Applic.DefaultFontMemos };
				Panel oCell = new Panel { Dock = DockStyle.Fill, Margin = new Padding(4) };
				oCell.Controls.Add(m_aMemos[i]);
				oCell.Controls.Add(oQuestion);
				oTable.Controls.Add(oCell, bRows ? 0 : i, bRows ? i : 0);
			}
			oTable.ColumnCount = oTable.ColumnStyles.Count;
			oTable.RowCount = oTable.RowStyles.Count;
			Controls.Add(oTable);
			Name = "DVQuestions3";
		}

		public TabIDType ID => m_eType;

		public Project WorkingProject
		{
			get => m_oProject;
			set => m_oProject = value;
		}

		public IfcDetailViewHost Host
		{
			get => m_oHost;
			set => m_oHost = value;
		}

		public int ShowData()
		{
			Period oPeriod = m_oProject?.CurrentPeriod;
			StringCollection aAnswers = oPeriod == null ? null : (StringCollection)m_oAnswers.GetValue(oPeriod);
			for (int i = 0; i < m_aMemos.Length; i++)
				m_aMemos[i].Text = aAnswers != null && i < aAnswers.Count ? aAnswers[i] : "";
			return 0;
		}

		// Writes the answers to the current period.
		public bool CanProceed()
		{
			Period oPeriod = m_oProject?.CurrentPeriod;
			if (oPeriod != null)
			{
				StringCollection aAnswers = (StringCollection)m_oAnswers.GetValue(oPeriod) ?? new StringCollection();
				while (aAnswers.Count < m_aMemos.Length)
					aAnswers.Add("");
				for (int i = 0; i < m_aMemos.Length; i++)
					aAnswers[i] = m_aMemos[i].Text;
				m_oAnswers.SetValue(oPeriod, aAnswers);
			}
			return true;
		}

		// Finished when every question is answered.
		public WorkingStatusType CanFinish(ref string rsMessageText)
		{
			foreach (CYNOVIO_Memo_WF oMemo in m_aMemos)
				if (string.IsNullOrWhiteSpace(oMemo.Text))
					return WorkingStatusType.UNFINISHED;
			return WorkingStatusType.FINISHED;
		}

		public bool RollbackPossible() => true;

		public void Rollback() => ShowData();
	}
}
