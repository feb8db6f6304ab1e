/*
 * Builds report sections that each show one chart or impact-net picture followed by its
 * interpretation text. Each CreateReport takes the view's chart or net, or null. For a chart, null
 * means a new 800x600 chart from NewChart, and the portfolio, bar and profile charts then read the
 * project's display options into it. Each subclass sets its filter (factor type, QQS dimension or
 * time-line filter), picks a title and hands off to CreateChartReport. CreateChartReport assigns
 * the project, draws the chart, passes on its element count and fills the content band. The impact
 * net instead copies the control's bitmap, or renders a new image from the project.
 */
using System.Drawing;
using System.IO;
using CYNOVIO.ChartHelper;
using CYNOVIO.Charts;
using CYNOVIO.Data;
using CYNOVIO.VisualNet;
using Config = WELVAVEX.Configuration.Config;

namespace CYNOVIO.Reports
{
	/// <summary>
	/// A sub-report showing one chart picture and its interpretation. CreateReport draws the chart
	/// of the view, or without one a new chart of the project's current period with the project's
	/// display options, and passes on its number of elements.
	/// </summary>
	public abstract class ChartSubReport : ReportTemplate
	{
		public FString Interpretation { get; set; }

		/// <summary>
		/// Fixes the size and resolution used for report pictures and turns off tooltips and
		/// legend-height calculation. It returns the same instance so it can be chained, as the
		/// CreateReport methods do with ReadOptions.
		/// </summary>
		protected static T NewChart<T>(T oChart) where T : BaseChart
		{
			oChart.Width = 800;
			oChart.Height = 600;
			oChart.ChartDPI = Config.Charts.ReportResolution;
			oChart.ChartToolTipMode = ChartToolTipMode.None;
			oChart.CalculateLegendBoxHeight = false;
			return oChart;
		}

		/// <summary>
		/// The project must be set on both the sub-report and the chart before CreateChart runs. If
		/// CreateChart fails, rsErr carries its message, nothing is added and riNumberOfElements
		/// stays unchanged. On success BeginContent clears the bands, so a second call replaces the
		/// earlier content.
		/// </summary>
		protected bool CreateChartReport(BaseChart oChart, Project oProject, string sTitle, ref int riNumberOfElements, ref string rsErr)
		{
			WorkingProject = oChart.WorkingProject = oProject;
			if (!oChart.CreateChart(ref rsErr)) return false;
			riNumberOfElements = oChart.NumberOfElements;
			BeginContent(sTitle);
			AddPicture(oChart.Chart.GetChartBitmap());
			AddRichText(Interpretation);
			return true;
		}
	}

	public class QQSPortfolioChartSubReport : ChartSubReport
	{
		public bool CreateReport(QQSPortfolioChart oChart, Project oProject, ref int riNumberOfElements, ref string rsErr)
		{
			// A chart from the view keeps its own settings; only a newly made one reads the
			// project's display options.
			if (oChart == null) (oChart = NewChart(new QQSPortfolioChart())).ReadOptions(oProject);
			return CreateChartReport(oChart, oProject, cs40.S40077, ref riNumberOfElements, ref rsErr);
		}
	}

	public class PotentialPortfolioChartSubReport : ChartSubReport
	{
		public bool CreateReport(PotentialPortfolioChart oChart, Project oProject, ref int riNumberOfElements, ref string rsErr)
		{
			if (oChart == null) (oChart = NewChart(new PotentialPortfolioChart())).ReadOptions(oProject);
			return CreateChartReport(oChart, oProject, cs40.S40080, ref riNumberOfElements, ref rsErr);
		}
	}

	public class PotentialChartSubReport : ChartSubReport
	{
		public bool CreateReport(PotentialChart oChart, Project oProject, ref int riNumberOfElements, ref string rsErr)
		{
			// Unlike the portfolio charts, a new potential chart reads no display options.
			oChart = oChart ?? NewChart(new PotentialChart());
			return CreateChartReport(oChart, oProject, cs40.S40079, ref riNumberOfElements, ref rsErr);
		}
	}

	public class SensitivityChartSubReport : ChartSubReport
	{
		public bool CreateReport(SensitivityChart oChart, Project oProject, ref int riNumberOfElements, ref string rsErr)
		{
			oChart = oChart ?? NewChart(new SensitivityChart());
			return CreateChartReport(oChart, oProject, cs40.S40911, ref riNumberOfElements, ref rsErr);
		}
	}

	/// <summary>The bar chart of one factor type (EFType), or of the chart's own type when none is set.</summary>
	public class QQSBarChartSubReport : ChartSubReport
	{
		public FactorType EFType { get; set; }

		public bool CreateReport(QQSBarChart oChart, Project oProject, ref int riNumberOfElements, ref string rsErr)
		{
			if (oChart == null) (oChart = NewChart(new QQSBarChart())).ReadOptions(oProject);
			// UNKNOWN means no override, so the filter the chart already has stays and also names
			// the title. For example, EFType GP sets the filter to GP, and the title reads the bar
			// chart text plus the GP type name in brackets.
			if (EFType != FactorType.UNKNOWN) oChart.FilterFactorType = EFType;
			return CreateChartReport(oChart, oProject, Strings.BarChart + " (" + ReportHelper.GetFactorTypeString(oChart.FilterFactorType) + ")", ref riNumberOfElements, ref rsErr);
		}
	}

	/// <summary>The profile chart of one QQS dimension, or of the chart's own dimension when none is set.</summary>
	public class QQSProfileChartSubReport : ChartSubReport
	{
		public QQSDimension QQSDimension { get; set; } = QQSDimension.None;

		public bool CreateReport(QQSProfileChart oChart, Project oProject, ref int riNumberOfElements, ref string rsErr)
		{
			if (oChart == null) (oChart = NewChart(new QQSProfileChart())).ReadOptions(oProject);
			if (QQSDimension != QQSDimension.None) oChart.QQSDimension = QQSDimension;
			// Quantity and Quality get their own texts; any other dimension, including None, falls
			// to the third text.
			string sDimension = oChart.QQSDimension == QQSDimension.Quantity ? cs40.S40038 : oChart.QQSDimension == QQSDimension.Quality ? cs40.S40036 : cs40.S40034;
			return CreateChartReport(oChart, oProject, cs40.S40930 + sDimension, ref riNumberOfElements, ref rsErr);
		}
	}

	/// <summary>The time line of one factor, of one factor type or of all factor types, as TimeLineFilter says.</summary>
	public class TimeLineChartSubReport : ChartSubReport
	{
		public TimeLineFilter TimeLineFilter { get; set; }
		public Factor Factor { get; set; }
		public FactorType FactorType { get; set; }

		public bool CreateReport(TimeLineChart oChart, Project oProject, ref int riNumberOfElements, ref string rsErr)
		{
			oChart = oChart ?? NewChart(new TimeLineChart());
			// These three are always copied onto the chart, so the sub-report's values override
			// the settings of a chart passed in from the view.
			oChart.TimeLineFilter = TimeLineFilter;
			oChart.Factor = Factor;
			oChart.FactorType = FactorType;
			// With the Factor filter and no Factor set, Factor?.Name gives null, so the title ends
			// in the colon and a space.
			string sTitle = TimeLineFilter == TimeLineFilter.Factor ? cs40.S40937 + ": " + Factor?.Name
				: TimeLineFilter == TimeLineFilter.FactorType ? cs40.S40938 + ": " + ReportHelper.GetFactorTypeString(FactorType) : cs40.S40939;
			return CreateChartReport(oChart, oProject, sTitle, ref riNumberOfElements, ref rsErr);
		}
	}

	/// <summary>The impact net: the view's net, or without one the net of the current period's factors.</summary>
	public class ImpactNetSubReport : ChartSubReport
	{
		public ImpactNetSubReport(Project oProject)
		{
			WorkingProject = oProject;
		}

		public bool CreateReport(VisualNetControl oNet, Project oProject, ref int riNumberOfElements, ref string rsErr)
		{
			WorkingProject = oProject;
			Image oImage;
			if (oNet != null)
			{
				// The element count is the number of items in the net, and the picture copies the
				// control at its current size.
				riNumberOfElements = oNet.Items.Count;
				oImage = new Bitmap(oNet.Width, oNet.Height);
				oNet.DrawToBitmap((Bitmap)oImage, new Rectangle(Point.Empty, oImage.Size));
			}
			else
			{
				MemoryStream oStream = new VisualNetPictureFactory().GenerateVisualNetImage(oProject, null);
				// Without a stream the report ends with the no-data message and leaves
				// riNumberOfElements unchanged. The stream is rewound so Image.FromStream reads
				// from its start.
				if (oStream == null) return NoData(ref rsErr);
				oStream.Position = 0;
				oImage = Image.FromStream(oStream);
				// Here the count is the number of valid factors of the current period.
				riNumberOfElements = oProject.ValidFactorsForCurrentPeriod().Count;
			}
			// Content is begun only after the picture exists, so a no-data return leaves earlier
			// bands in place.
			BeginContent(cs40.S40081);
			AddPicture(oImage);
			AddRichText(Interpretation);
			return true;
		}
	}
}
