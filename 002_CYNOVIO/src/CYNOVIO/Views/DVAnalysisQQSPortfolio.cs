// Replacement for the program's missing QQS portfolio chart view (step 6): written from this project's callers.
namespace CYNOVIO.Views
{
	using System.Linq;
	using CYNOVIO.ChartHelper;
	using CYNOVIO.Charts;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Data;

	/// <summary>
	/// Shows the QQS portfolio chart with choices for the X, Y and bubble dimensions, a previous
	/// period and the axis range, plus the base view's chart options. The chart reads and writes
	/// its own settings in the project.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVAnalysisQQSPortfolio : DVAnalysisChartView
	{
		public DVAnalysisQQSPortfolio(TabIDType eType, Project oProject, IfcDetailViewHost oHost) : base(eType, oProject, oHost, new QQSPortfolioChart())
		{
			AddChoice("XDimension", () => s_aDimensions, () => C.XDimension, v => C.XDimension = v);
			AddChoice("YDimension", () => s_aDimensions, () => C.YDimension, v => C.YDimension = v);
			AddChoice("BubbleDimension", () => s_aDimensions.Prepend(QQSDimension.None), () => C.BubbleDimension, v => C.BubbleDimension = v);
			// The list begins with null for no previous period, which is stored as the ID "none".
			// The current choice is found again by looking the stored ID up among the project's
			// periods.
			AddChoice("PreviousPeriod", () => WorkingProject.Periods.Cast<Period>().Prepend(null), () => WorkingProject.Periods.FindByID(C.PreviousPeriodID), v => C.PreviousPeriodID = v == null ? "none" : v.ID);
			AddChoice("AxisRange", () => s_aAxisRanges, () => C.AxisRange, v => C.AxisRange = v);
			AddChartOptions(C);
		}

		private QQSPortfolioChart C
		{
			get { return (QQSPortfolioChart)m_oChart; }
		}

		protected override string Title
		{
			get { return Reports.Strings.PortfolioChart; }
		}

		protected override string InterpretationName
		{
			get { return "InterpretationQQSPortfolio"; }
		}

		protected override void ReadOptions(Project oProject)
		{
			C.ReadOptions(oProject);
		}

		protected override void WriteOptions(Project oProject)
		{
			C.WriteOptions(oProject);
		}
	}
}
