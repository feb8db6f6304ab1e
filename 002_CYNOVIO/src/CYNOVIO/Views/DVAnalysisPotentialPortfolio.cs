// Replacement for the program's missing potential portfolio chart view (step 6): written from this project's callers.
namespace CYNOVIO.Views
{
	using System.Linq;
	using CYNOVIO.ChartHelper;
	using CYNOVIO.Charts;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Data;

	/// <summary>
	/// Shows the potential portfolio chart with a bubble dimension choice that may be None, an axis
	/// range choice and the base view's chart options. The chart reads and writes its own settings
	/// in the project through ReadOptions and WriteOptions.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVAnalysisPotentialPortfolio : DVAnalysisChartView
	{
		public DVAnalysisPotentialPortfolio(TabIDType eType, Project oProject, IfcDetailViewHost oHost) : base(eType, oProject, oHost, new PotentialPortfolioChart())
		{
			AddChoice("BubbleDimension", () => s_aDimensions.Prepend(QQSDimension.None), () => C.BubbleDimension, v => C.BubbleDimension = v);
			AddChoice("AxisRange", () => s_aAxisRanges, () => C.AxisRange, v => C.AxisRange = v);
			AddChartOptions(C);
		}

		/// <summary>
		/// Casts the base class's m_oChart, which the constructor set to a PotentialPortfolioChart.
		/// </summary>
		private PotentialPortfolioChart C
		{
			get { return (PotentialPortfolioChart)m_oChart; }
		}

		protected override string Title
		{
			get { return Reports.Strings.PotentialPortfolioChart; }
		}

		protected override string InterpretationName
		{
			get { return "InterpretationPotentialPortfolio"; }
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
