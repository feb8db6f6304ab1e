/*
 * Checks the diagram factory from the outside. Each chart id must give a 600 x 450 bitmap with
 * enough dark pixels, the same bytes when the project is drawn twice, and different bytes once one
 * factor's as-is values change. It also draws with no settings, reads the portfolio chart's series
 * through reflection, and checks that an unknown id is refused.
 */
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using dotnetCHARTING.WinForms;
using CYNOVIO.Charts;
using CYNOVIO.Data;
using Xunit;

namespace CYNOVIO.Tests
{
	public class ChartTests
	{
		/// <summary>
		/// Puts the charts on period index 0 and factor HK1, the same factor and period whose
		/// values are changed below, so the change can reach the picture.
		/// </summary>
		static NameValueCollection Params()
		{
			return new NameValueCollection { { "Width", "400" }, { "Height", "300" }, { "Dpi", "96" }, { "PeriodIdx", "0" }, { "Dimension", "Quality" },
				{ "TimeLineFilter", "Factor" }, { "Factor", "HK1" } };
		}

		/// <summary>
		/// A null stream fails with the chart id as the message, so the failing chart is named.
		/// </summary>
		static byte[] Diagram(Project oProject, string sId)
		{
			MemoryStream oStream = new DiagramPictureFactory().GenerateDiagram(oProject, sId, Params());
			Assert.True(oStream != null, sId);
			return oStream.ToArray();
		}

		[Fact]
		public void EveryChartDrawsTheProjectsQQSValues()
		{
			foreach (string sId in new[] { "QQSPortfolioChart", "QQSBarChart", "QQSProfileChart", "PotentialChart", "PotentialPortfolioChart", "TimeLineChart", "SensitivityChart" })
			{
				Project oProject = SampleProject.Create();
				byte[] aBefore = Diagram(oProject, sId);
				using (Bitmap oBitmap = new Bitmap(new MemoryStream(aBefore)))
				{
					// 400 x 300 scaled by 1.5 for the in-memory picture
					Assert.Equal(new Size(600, 450), oBitmap.Size);
					// Every third pixel in each direction is sampled (200 x 150 = 30000 samples).
					// More than 300 below 0.8 brightness means more than the background was drawn.
					int iInk = 0;
					for (int x = 0; x < oBitmap.Width; x += 3)
						for (int y = 0; y < oBitmap.Height; y += 3)
							if (oBitmap.GetPixel(x, y).GetBrightness() < 0.8f)
								iInk++;
					Assert.True(iInk > 300, sId + " ink " + iInk);
				}
				// Drawing the unchanged project again must give the same bytes. Only then does the
				// inequality below show that the data changed the picture.
				Assert.Equal(aBefore, Diagram(oProject, sId));

				QQSRecord oQQS = oProject.Factors.FindByLogicalID("HK1").QQSForPeriod(oProject.Periods.FindByIndex(0));
				oQQS.QualityAsIs = oQQS.QuantityAsIs = oQQS.SystematicsAsIs = 100;
				Assert.False(aBefore.SequenceEqual(Diagram(oProject, sId)), sId + " did not change");
			}
		}

		[Fact]
		public void PortfolioAndPotentialChartsDrawWithoutSettings()
		{
			Assert.NotNull(new DiagramPictureFactory().GenerateDiagram(SampleProject.Create(), "QQSPortfolioChart", null));
			Assert.NotNull(new DiagramPictureFactory().GenerateDiagram(SampleProject.Create(), "PotentialChart", null));
		}

		[Fact]
		public void PortfolioComparesOnlyTheFactorsThatHaveThePreviousPeriod()
		{
			Project oProject = SampleProject.Create();
			Factor oNew = oProject.AddNewFactor();
			oNew.Type = FactorType.BK;
			QQSRecord oQQS = oNew.NewExtension(oProject.Periods.FindByIndex(1)).QQS;
			oQQS.QualityUsed = oQQS.QuantityUsed = oQQS.SystematicsUsed = true;
			oQQS.QualityAsIs = oQQS.QuantityAsIs = oQQS.SystematicsAsIs = 50;
			NameValueCollection aParams = new NameValueCollection { { "PeriodIdx", "1" }, { "PreviousPeriodIdx", "0" } };
			// CreateExportChart is not public, so it is called through reflection with the
			// project, the chart type, the parameters and false.
			Chart oChart = (Chart)typeof(DiagramPictureFactory).GetMethod("CreateExportChart", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(new DiagramPictureFactory(), new object[] { oProject, ChartHelper.CYNOVIO_ChartType.QQSPortfolioChart, aParams, false });
			// The previous period's series must have 5 elements: the new BK factor has an
			// extension only in period 1 and is left out.
			Assert.Equal(5, oChart.SeriesCollection.Cast<Series>().Single(s => s.Name == oProject.Periods.FindByIndex(0).Name).Elements.Count);
		}

		[Fact]
		public void UnknownChartIdIsRefused()
		{
			string sFile = Path.Combine(Path.GetTempPath(), "chart-test"), sErr = null;
			// The file overload returns -1 and puts the message prefix followed by "DiagramType
			// Unknown" into sErr, while the stream overload returns null.
			Assert.Equal(-1, new DiagramPictureFactory().GenerateDiagram(SampleProject.Create(), "NoSuchChart", Params(), sFile, ref sErr));
			Assert.Equal(cs10.S10447 + "DiagramType Unknown", sErr);
			Assert.Null(new DiagramPictureFactory().GenerateDiagram(SampleProject.Create(), "NoSuchChart", Params()));
		}
	}
}
