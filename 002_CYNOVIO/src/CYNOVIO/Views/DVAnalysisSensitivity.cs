// Replacement for the program's missing sensitivity chart view (step 6): written from this project's callers.
namespace CYNOVIO.Views
{
	using System.Linq;
	using CYNOVIO.ChartHelper;
	using CYNOVIO.Charts;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Data;

	/// <summary>
	/// Shows the sensitivity chart with a bubble dimension choice that may be None, an axis range
	/// choice, a check for showing the axis range, and the base view's chart options. It does not
	/// override ReadOptions or WriteOptions, so the base class's versions apply.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVAnalysisSensitivity : DVAnalysisChartView
	{
		public DVAnalysisSensitivity(TabIDType eType, Project oProject, IfcDetailViewHost oHost) : base(eType, oProject, oHost, new SensitivityChart())
		{
			AddChoice("BubbleDimension", () => s_aDimensions.Prepend(QQSDimension.None), () => C.BubbleDimension, v => C.BubbleDimension = v);
			AddChoice("AxisRange", () => s_aAxisRanges, () => C.AxisRange, v => C.AxisRange = v);
			AddCheck(ViewHelper.Get("ShowAxisRange"), () => C.ShowAxisRange, b => C.ShowAxisRange = b);
			AddChartOptions(C);
		}

		private SensitivityChart C
		{
			get { return (SensitivityChart)m_oChart; }
		}

		protected override string Title
		{
			get { return Reports.Strings.SensitivityChart; }
		}

		protected override string InterpretationName
		{
			get { return "InterpretationSensitivityChart"; }
		}
	}
}
