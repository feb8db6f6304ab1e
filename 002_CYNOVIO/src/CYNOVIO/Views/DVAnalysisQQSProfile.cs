// Replacement for the program's missing QQS profile chart view (step 6): written from this project's callers.
namespace CYNOVIO.Views
{
	using System.Linq;
	using CYNOVIO.ChartHelper;
	using CYNOVIO.Charts;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Data;

	/// <summary>
	/// Shows the QQS profile chart for one chosen dimension. The chart reads and writes its own
	/// settings in the project, and the interpretation text follows the chosen dimension.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVAnalysisQQSProfile : DVAnalysisChartView
	{
		public DVAnalysisQQSProfile(TabIDType eType, Project oProject, IfcDetailViewHost oHost) : base(eType, oProject, oHost, new QQSProfileChart())
		{
			AddChoice("Dimension", () => s_aDimensions, () => C.QQSDimension, v => C.QQSDimension = v);
		}

		private QQSProfileChart C
		{
			get { return (QQSProfileChart)m_oChart; }
		}

		protected override string Title
		{
			get { return Reports.Strings.ProfileChart; }
		}

		protected override string InterpretationName
		{
			// Quality adds "Ql", Quantity adds "Qn" and any other value adds "Sy"; so Quantity
			// gives InterpretationProfileChartQn.
			get { return "InterpretationProfileChart" + (C.QQSDimension == QQSDimension.Quality ? "Ql" : C.QQSDimension == QQSDimension.Quantity ? "Qn" : "Sy"); }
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
