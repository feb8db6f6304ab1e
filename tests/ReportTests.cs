/*
 * Builds each single report and the summary report from SampleProject and checks the visible texts
 * and pictures they hold. Collect walks bands, tables, cells and sub-reports recursively. It
 * appends every visible text and the RTF of rich texts to one string and gathers the pictures, so
 * tests only look for substrings. The single report test runs a table of cases: report type,
 * parameters for CreateReport, texts to find, and whether a picture is needed.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Text;
using CYNOVIO.Charts;
using CYNOVIO.Controls;
using CYNOVIO.Data;
using CYNOVIO.Reports;
using DevExpress.XtraReports.UI;
using Xunit;

namespace CYNOVIO.Tests
{
	public class ReportTests
	{
		// The visible texts (labels, table cells, RTF) and pictures of a report, sub-reports included.
		private static void Collect(object o, StringBuilder sb, List<Image> aPictures)
		{
			// A report, including a sub-report's source, contributes only through its bands.
			if (o is XtraReport r)
			{
				foreach (Band b in r.Bands) Collect(b, sb, aPictures);
				return;
			}
			// Anything that is not a visible XRControl is skipped together with its children. So
			// is a sub-report without a source, since null matches neither test.
			if (!(o is XRControl c) || !c.Visible) return;
			switch (c)
			{
				// XRTableCell comes before XRLabel because a cell is itself a label. Placed after
				// it, the label case would match and controls nested in the cell would be missed.
				case XRTableCell oCell:
					sb.AppendLine(oCell.Text);
					foreach (XRControl p in oCell.Controls) Collect(p, sb, aPictures);
					break;
				case XRLabel oLabel: sb.AppendLine(oLabel.Text); break;
				case XRRichText oRich: sb.AppendLine(oRich.Rtf); break;
				case XRPictureBox oPicture: aPictures.Add(oPicture.Image); break;
				case XRSubreport oSub: Collect(oSub.ReportSource, sb, aPictures); break;
				case XRTable oTable:
					foreach (XRTableRow oRow in oTable.Rows)
						foreach (XRTableCell oCell in oRow.Cells) Collect(oCell, sb, aPictures);
					break;
				case Band oBand:
					foreach (XRControl x in oBand.Controls) Collect(x, sb, aPictures);
					// A detail report band holds bands of its own, which carry the rest of its
					// content.
					if (oBand is DetailReportBand d) foreach (Band x in d.Bands) Collect(x, sb, aPictures);
					break;
			}
		}

		private static string Content(XtraReport r, List<Image> aPictures = null)
		{
			StringBuilder sb = new StringBuilder();
			// Callers without a list get a throwaway one.
			Collect(r, sb, aPictures ?? new List<Image>());
			return sb.ToString();
		}

		[Fact]
		public void SingleReportsHoldTheProjectsData()
		{
			Project oPrj = SampleProject.Create();
			oPrj.CurrentPeriodIdx = 0;
			Period oPeriod = oPrj.CurrentPeriod;
			oPeriod.InterpretationPotentialChart = "potential note";
			oPeriod.InterpretationImpactNet = "net note";
			oPeriod.InterpretationImpactList = "impact note";
			var aCases = new List<(eReportType, object[], string[], bool)>
			{
				(eReportType.ChartReport, new object[] { new PotentialChart { WorkingProject = oPrj, Width = 400, Height = 300 } }, new[] { "potential note" }, true),
				(eReportType.ImpactNetReport, new object[] { new CYNOVIO.VisualNet.VisualNetControl { Width = 300, Height = 200 } }, new[] { "net note" }, true),
				(eReportType.MatrixReport, new object[] { InfluenceMatrixHelper.MatrixType.Impact }, new[] { "HK1: Factor HK", "SK1", "3", "-1" }, false),
				(eReportType.InfluenceFactorReport, null, new[] { "Factor GP", "definition BK" }, false),
				(eReportType.ScopeReport, null, new[] { "vision 1" }, false),
				(eReportType.ActionReport, new object[] { true }, new[] { "Action M", "impact" }, false),
				(eReportType.IndicatorReport, null, new[] { "Indicator I", "- 100" }, false),
				(eReportType.QQSReport, null, new[] { "Factor SK", "60%", "45%" }, false),
				(eReportType.TimeSeriesReport, new object[] { oPrj.Periods, true, true }, new[] { "HK1: Factor HK", "60%", "90%", "Indicator I (%)" }, false),
				(eReportType.ImpactListReport, new object[] { new[] { FactorType.HK } }, new[] { "Factor HK", "impact note" }, false),
				(eReportType.QQSListReport, new object[] { null }, new[] { "ql because GE", "qn because BK" }, false),
			};
			foreach (var (eType, aValues, aExpected, bPicture) in aCases)
			{
				SingleReport oReport = new SingleReport(oPrj);
				string sErr = "";
				// A result above zero means the report was built. Otherwise sErr tells why, and
				// the message carries it.
				Assert.True(oReport.CreateReport(eType, ref sErr, null, aValues ?? new object[0]) > 0, eType + ": " + sErr);
				List<Image> aPictures = new List<Image>();
				string sContent = Content(oReport, aPictures);
				foreach (string s in aExpected) Assert.True(sContent.Contains(s), eType + " lacks " + s);
				// Chart cases need at least one picture wider than 100. Other cases need none.
				Assert.True(!bPicture || aPictures.Exists(p => p.Width > 100), eType + " lacks its picture");
			}
		}

		[Fact]
		public void SummaryReportHoldsTheSelectedPartsOnly()
		{
			Project oPrj = SampleProject.Create();
			oPrj.CurrentPeriodIdx = 0;
			oPrj.CurrentPeriod.Perspective = "perspective text";
			// Only the intro situation, the action overview and the process documentation appendix
			// are chosen.
			ContentSelection oSelection = new ContentSelection { Intro = true, IntroSituation = true, Action = true, ActionOverview = true, Appendix = true, AppendixProcessDocumentation = true };
			SummaryReport oReport = new SummaryReport(oPrj);
			string sErr = "";
			Assert.True(oReport.CreateReport(oSelection, new StringCollection(), ref sErr), sErr);
			string sContent = Content(oReport);
			foreach (string s in new[] { "vision 1", "Action M", "Kick-off", "Person P", "deviation" }) Assert.Contains(s, sContent);
			// Texts of parts not chosen must be absent, among them the perspective, the indicator,
			// the factors and cs40.S40928.
			foreach (string s in new[] { "perspective text", "Indicator I", "Factor GP", cs40.S40928 }) Assert.DoesNotContain(s, sContent);
		}

		[Fact]
		public void SummaryReportNamesTheChartsItLeavesOut()
		{
			Project oPrj = new Project();
			oPrj.AddNewPeriod();
			StringCollection aHidden = new StringCollection();
			string sErr = "";
			// An empty project with one period and the sensitivity chart chosen: the chart is left
			// out and its name is listed in aHidden.
			new SummaryReport(oPrj).CreateReport(new ContentSelection { Score = true, ScoreAll = true, ScoreAllSensitivity = true }, aHidden, ref sErr);
			Assert.Equal(new[] { Strings.SensitivityChart }, aHidden.Cast<string>());
		}

		[Fact]
		public void ReportsWithoutTheirDataGiveTheirError()
		{
			string sErr = "";
			// A project without a period gives 0 for the QQS list report, with an error starting
			// with cs40.S40056.
			Assert.Equal(0, new SingleReport(new Project()).CreateReport(eReportType.QQSListReport, ref sErr));
			Assert.StartsWith(cs40.S40056, sErr);

			Project oPrj = new Project();
			oPrj.AddNewPeriod();
			oPrj.AddNewFactor();
			sErr = "";
			// With a period and a factor but no influences, the matrix report gives 0 and
			// Strings.NoData.
			Assert.Equal(0, new SingleReport(oPrj).CreateReport(eReportType.MatrixReport, ref sErr));
			Assert.Equal(Strings.NoData, sErr);
		}
	}
}
