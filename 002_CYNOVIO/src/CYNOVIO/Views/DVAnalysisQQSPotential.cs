// Replacement for the program's missing potential chart view (step 6): written from this project's callers.
namespace CYNOVIO.Views
{
	using System.Linq;
	using CYNOVIO.ChartHelper;
	using CYNOVIO.Charts;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Data;

	/// <summary>
	/// Shows the potential chart with an axis range choice and the base view's chart options. It
	/// does not override ReadOptions or WriteOptions, so the base class's versions apply.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVAnalysisQQSPotential : DVAnalysisChartView
	{
		public DVAnalysisQQSPotential(TabIDType eType, Project oProject, IfcDetailViewHost oHost) : base(eType, oProject, oHost, new PotentialChart())
		{
			AddChoice("AxisRange", () => s_aAxisRanges, () => C.AxisRange, v => C.AxisRange = v);
			AddChartOptions(C);
		}

		/// <summary>
		/// Casts m_oChart, which the constructor set to a PotentialChart.
		/// </summary>
		private PotentialChart C
		{
			get { return (PotentialChart)m_oChart; }
		}

		protected override string Title
		{
			get { return Reports.Strings.PotentialChart; }
		}

		protected override string InterpretationName
		{
			get { return "InterpretationPotentialChart"; }
		}
	}
}
