using System.ComponentModel;
using DevExpress.XtraReports.UI;

namespace CYNOVIO.Reports
{
	// The chapters of the summary report: one detail report band per chapter and section, in print
	// order, each opened by its heading. CreateReport fills the texts and sub-reports and hides
	// the sections left out.
	public partial class SummaryReport
	{
		private DetailReportBand DetailReportScope, DetailReportTitle, DetailReportPreface, DetailReportSituation;
		private DetailReportBand DetailReportScoreGP, DetailReportFactorDefinitionGP, DetailReportFactorQQSGP, DetailReportFactorTimeSeriesGP, DetailReportFactorQQSBarGP;
		private DetailReportBand DetailReportScoreGE, DetailReportFactorDefinitionGE, DetailReportFactorQQSGE, DetailReportFactorTimeSeriesGE, DetailReportFactorQQSBarGE;
		private DetailReportBand DetailReportScoreHK, DetailReportFactorDefinitionHK, DetailReportFactorQQSHK, DetailReportFactorTimeSeriesHK, DetailReportFactorQQSBarHK;
		private DetailReportBand DetailReportScoreSK, DetailReportFactorDefinitionSK, DetailReportFactorQQSSK, DetailReportFactorTimeSeriesSK, DetailReportFactorQQSBarSK;
		private DetailReportBand DetailReportScoreBK, DetailReportFactorDefinitionBK, DetailReportFactorQQSBK, DetailReportFactorTimeSeriesBK, DetailReportFactorQQSBarBK;
		private DetailReportBand DetailReportScoreAll, DetailReportQQSPortfolio, DetailReportProfile, DetailReportPotential, DetailReportPotPortf, DetailReportSensitivity, DetailReportImpactNet, DetailReportSummary;
		private DetailReportBand DetailReportAction, DetailReportActionOverview, DetailReportActionState, DetailReportPerspective;
		private DetailReportBand DetailReportAppendix, DetailReportAppendixQQSList, DetailReportAppendixImpactList, DetailReportAppendixTimeLineFactor, DetailReportAppendixTimeLineFactorType,
			DetailReportAppendixTimeLineFactorTypes, DetailReportAppendixIndicators, DetailReportAppendixProcessDocumentation, DetailReportAppendixRuleDeviations, DetailReportAppendixImprint;
		private DetailBand DetailFactorIntroGP, DetailFactorIntroGE, DetailFactorIntroHK, DetailFactorIntroSK, DetailFactorIntroBK;
		private XRRichText richTextTitle, richTextPreface, richTextVision, richTextSystemabgrenzung, richTextGeschaeftsstrategie, richTextGeschaeftsumfeld,
			richTextFactorIntroGP, richTextFactorIntroGE, richTextFactorIntroHK, richTextFactorIntroSK, richTextFactorIntroBK, richTextSummary, richTextPerspective, richTextAppendixImprint;

		private void InitializeComponent()
		{
			((ISupportInitialize)this).BeginInit();
			DetailReportScope = Section(null, null);
			DetailReportTitle = Section(DetailReportScope, null);
			richTextTitle = RichText(DetailReportTitle, null);
			DetailReportPreface = Section(DetailReportScope, cs40.S40919);
			richTextPreface = RichText(DetailReportPreface, null);
			DetailReportSituation = Section(DetailReportScope, cs40.S40920);
			string[] aCaptions = ReportHelper.Captions("ScopeTexts");
			richTextVision = RichText(DetailReportSituation, aCaptions[0]);
			richTextSystemabgrenzung = RichText(DetailReportSituation, aCaptions[1]);
			richTextGeschaeftsstrategie = RichText(DetailReportSituation, aCaptions[2]);
			richTextGeschaeftsumfeld = RichText(DetailReportSituation, aCaptions[3]);

			DetailReportScoreGP = Score(cs40.S40921, cs40.S40087, out DetailFactorIntroGP, out richTextFactorIntroGP, out DetailReportFactorDefinitionGP, out DetailReportFactorQQSGP, out DetailReportFactorTimeSeriesGP, out DetailReportFactorQQSBarGP);
			DetailReportScoreGE = Score(cs40.S40921, cs40.S40086, out DetailFactorIntroGE, out richTextFactorIntroGE, out DetailReportFactorDefinitionGE, out DetailReportFactorQQSGE, out DetailReportFactorTimeSeriesGE, out DetailReportFactorQQSBarGE);
			DetailReportScoreHK = Score(cs40.S40927, cs40.S40088, out DetailFactorIntroHK, out richTextFactorIntroHK, out DetailReportFactorDefinitionHK, out DetailReportFactorQQSHK, out DetailReportFactorTimeSeriesHK, out DetailReportFactorQQSBarHK);
			DetailReportScoreSK = Score(cs40.S40927, cs40.S40089, out DetailFactorIntroSK, out richTextFactorIntroSK, out DetailReportFactorDefinitionSK, out DetailReportFactorQQSSK, out DetailReportFactorTimeSeriesSK, out DetailReportFactorQQSBarSK);
			DetailReportScoreBK = Score(cs40.S40927, cs40.S40085, out DetailFactorIntroBK, out richTextFactorIntroBK, out DetailReportFactorDefinitionBK, out DetailReportFactorQQSBK, out DetailReportFactorTimeSeriesBK, out DetailReportFactorQQSBarBK);

			DetailReportScoreAll = Section(null, cs40.S40928);
			DetailReportQQSPortfolio = Section(DetailReportScoreAll, cs40.S40077);
			DetailReportProfile = Section(DetailReportScoreAll, cs40.S40930);
			DetailReportPotential = Section(DetailReportScoreAll, cs40.S40079);
			DetailReportPotPortf = Section(DetailReportScoreAll, cs40.S40080);
			DetailReportSensitivity = Section(DetailReportScoreAll, cs40.S40911);
			DetailReportImpactNet = Section(DetailReportScoreAll, cs40.S40081);
			DetailReportSummary = Section(DetailReportScoreAll, cs40.S40931);
			richTextSummary = RichText(DetailReportSummary, null);

			DetailReportAction = Section(null, null);
			DetailReportActionOverview = Section(DetailReportAction, cs40.S40932);
			DetailReportActionState = Section(DetailReportAction, cs40.S40933);
			DetailReportPerspective = Section(DetailReportAction, cs40.S40934);
			richTextPerspective = RichText(DetailReportPerspective, null);

			DetailReportAppendix = Section(null, null);
			DetailReportAppendixQQSList = Section(DetailReportAppendix, cs40.S40935);
			DetailReportAppendixImpactList = Section(DetailReportAppendix, cs40.S40936);
			DetailReportAppendixTimeLineFactor = Section(DetailReportAppendix, cs40.S40937);
			DetailReportAppendixTimeLineFactorType = Section(DetailReportAppendix, cs40.S40938);
			DetailReportAppendixTimeLineFactorTypes = Section(DetailReportAppendix, cs40.S40939);
			DetailReportAppendixIndicators = Section(DetailReportAppendix, cs40.S40940);
			DetailReportAppendixProcessDocumentation = Section(DetailReportAppendix, cs40.S40941);
			DetailReportAppendixRuleDeviations = Section(DetailReportAppendix, Strings.RuleDeviations);
			DetailReportAppendixImprint = Section(DetailReportAppendix, cs40.S40942);
			richTextAppendixImprint = RichText(DetailReportAppendixImprint, null);
			Version = "12.1";
			((ISupportInitialize)this).EndInit();
		}

		private DetailReportBand Section(DetailReportBand oParent, string sHeading)
		{
			DetailReportBand oBand = new DetailReportBand();
			if (sHeading != null) oBand.Controls.Add(new XRLabel { Text = sHeading });
			(oParent == null ? Bands : oParent.Bands).Add(oBand);
			return oBand;
		}

		private static XRRichText RichText(Band oBand, string sCaption)
		{
			if (sCaption != null) oBand.Controls.Add(new XRLabel { Text = sCaption });
			XRRichText oText = new XRRichText();
			oBand.Controls.Add(oText);
			return oText;
		}

		// The score chapter of one factor type: introduction, definitions, QQS, time series and bar charts.
		private DetailReportBand Score(string sGroup, string sType, out DetailBand oIntro, out XRRichText oIntroText, out DetailReportBand oDefinition,
			out DetailReportBand oQQS, out DetailReportBand oTimeSeries, out DetailReportBand oQQSBar)
		{
			DetailReportBand oScore = Section(null, sGroup + ": " + sType);
			oIntro = new DetailBand();
			oScore.Bands.Add(oIntro);
			oIntroText = RichText(oIntro, cs40.S40922);
			oDefinition = Section(oScore, cs40.S40923);
			oQQS = Section(oScore, cs40.S40924);
			oTimeSeries = Section(oScore, cs40.S40925);
			oQQSBar = Section(oScore, cs40.S40926);
			return oScore;
		}
	}
}
