// Replacement for the program's missing QQS bar chart view (step 6): written from this project's callers.
namespace CYNOVIO.Views
{
	using System.Linq;
	using CYNOVIO.ChartHelper;
	using CYNOVIO.Charts;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Data;

	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVAnalysisQQSBar : DVAnalysisChartView
	{
		public DVAnalysisQQSBar(TabIDType eType, Project oProject, IfcDetailViewHost oHost) : base(eType, oProject, oHost, new QQSBarChart())
		{
			AddChoice("FactorType", () => s_aFactorTypes, () => C.FilterFactorType, v => C.FilterFactorType = v);
		}

		private QQSBarChart C
		{
			get { return (QQSBarChart)m_oChart; }
		}

		protected override string Title
		{
			get { return Reports.Strings.BarChart; }
		}

		protected override string InterpretationName
		{
			get { return "InterpretationQQSBarChart" + C.FilterFactorType; }
		}

		protected override void ReadOptions(Project oProject)
		{
			C.ReadOptions(oProject);
		}

		protected override void WriteOptions(Project oProject)
		{
			C.WriteOptions(oProject);
		}

		// The report holds the chart of the factor type shown.
		protected override object[] ReportValues()
		{
			return new object[] { C, C.FilterFactorType };
		}
	}
}
