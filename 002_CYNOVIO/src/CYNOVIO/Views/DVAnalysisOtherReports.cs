// Replacement for the program's missing view of the other reports (step 6): written from this project's callers.
namespace CYNOVIO.Views
{
	using System.Drawing;
	using System.Windows.Forms;
	using CYNOVIO.Application;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;
	using CYNOVIO.Reports;

	// One button per report; the time series report covers the chosen periods and the chosen values.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVAnalysisOtherReports : CYNOVIO_UserControl, IfcDetailView
	{
		/// <summary>
		/// Lays out one row per report: a button, and to its right any option controls the report
		/// needs. A click passes the row's title, its report type and an argument array to
		/// ViewHelper.ShowReport, together with the shared m_oReport slot. The time series row
		/// builds its argument at click time from the two period boxes and the two checks. Every
		/// other row passes the fixed value it was given at construction. ShowData refills the
		/// period boxes from the project.
		/// </summary>
		private readonly ComboBox m_oFromPeriod = new ComboBox { Name = "m_oFromPeriod", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "ShortName", Width = 90 };
		private readonly ComboBox m_oToPeriod = new ComboBox { Name = "m_oToPeriod", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "ShortName", Width = 90 };
		private readonly CheckBox m_oShowQQS = new CheckBox { Name = "m_oShowQQS", Text = ViewHelper.Get("ShowQQS"), Checked = true, AutoSize = true };
		private readonly CheckBox m_oShowIndicators = new CheckBox { Name = "m_oShowIndicators", Text = ViewHelper.Get("ShowIndicators"), Checked = true, AutoSize = true };
		private readonly TabIDType m_eType;
		/// <summary>
		/// Passed by reference on every click, so all rows share one report slot.
		/// </summary>
		private ReportTemplate m_oReport;
		/// <summary>
		/// The top of the next row. Rows sit 34 pixels apart, a 26-pixel button plus 8 pixels of
		/// gap, so they start at 8, 42, 76 and so on.
		/// </summary>
		private int m_iY = 8;

		public DVAnalysisOtherReports(TabIDType eType, Project oProject, IfcDetailViewHost oHost)
		{
			m_eType = eType;
			WorkingProject = oProject;
			Host = oHost;
			AutoScroll = true;
			AddReport(cs40.S40920, eReportType.ScopeReport);
			AddReport(cs40.S40943, eReportType.InfluenceFactorReport);
			AddReport(cs40.S40945, eReportType.QQSReport);
			AddReport(cs40.S40940, eReportType.IndicatorReport);
			AddReport(LocalizedStrings.ImpactMatrixTabCaption, eReportType.MatrixReport, InfluenceMatrixHelper.MatrixType.Impact);
			AddReport(LocalizedStrings.DelayMatrixTabCaption, eReportType.MatrixReport, InfluenceMatrixHelper.MatrixType.Delay);
			AddReport(cs40.S40925, eReportType.TimeSeriesReport, null, new CYNOVIO_Label { Text = ViewHelper.Get("FromPeriod") }, m_oFromPeriod,
				new CYNOVIO_Label { Text = ViewHelper.Get("ToPeriod") }, m_oToPeriod, m_oShowQQS, m_oShowIndicators);
		}

		public Project WorkingProject { get; set; }

		public IfcDetailViewHost Host { get; set; }

		public TabIDType ID
		{
			get { return m_eType; }
		}

		// A row of the button and the report's options. oValue is the report's argument.
		private void AddReport(string sTitle, eReportType eType, object oValue = null, params Control[] aOptions)
		{
			CYNOVIO_Button oButton = new CYNOVIO_Button { Name = sTitle, Text = sTitle, Bounds = new Rectangle(8, m_iY, 200, 26) };
			oButton.Click += (s, e) => ViewHelper.ShowReport(ref m_oReport, WorkingProject, Host, sTitle, eType, eType == eReportType.TimeSeriesReport
				? new object[] { WorkingProject.PeriodRange(((Period)m_oFromPeriod.SelectedItem)?.ID, ((Period)m_oToPeriod.SelectedItem)?.ID), m_oShowQQS.Checked, m_oShowIndicators.Checked }
				: new object[] { oValue });
			Controls.Add(oButton);
			// Options start 8 pixels to the right of the button (8 + 200), and each later option
			// starts 8 pixels after the width of the one before. A 90-wide box at 216 puts the
			// next option at 314.
			int x = 216;
			foreach (Control oOption in aOptions)
			{
				oOption.Location = new Point(x, m_iY + 3);
				Controls.Add(oOption);
				x += oOption.Width + 8;
			}
			m_iY += 34;
		}

		// The period lists keep their choice; a new list starts with all periods.
		public int ShowData()
		{
			foreach (ComboBox oBox in new[] { m_oFromPeriod, m_oToPeriod })
			{
				// Taken before Clear, because clearing the items drops the selection.
				object oSelected = oBox.SelectedItem;
				oBox.Items.Clear();
				// With no project or no periods, both boxes stay empty and nothing is selected.
				if (WorkingProject == null || WorkingProject.Periods.Count == 0)
					continue;
				foreach (Period oPeriod in WorkingProject.Periods)
					oBox.Items.Add(oPeriod);
				// Contains decides whether the earlier choice survives. Failing that, From takes
				// index 0 and To takes index Count - 1, for example 0 and 4 with five periods.
				oBox.SelectedItem = oSelected != null && oBox.Items.Contains(oSelected) ? oSelected : WorkingProject.Periods[oBox == m_oFromPeriod ? 0 : WorkingProject.Periods.Count - 1];
			}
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
			return true;
		}

		public void Rollback()
		{
			ShowData();
		}
	}
}
