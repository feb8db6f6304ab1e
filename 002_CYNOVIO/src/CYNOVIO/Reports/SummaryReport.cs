/*
 * Builds the summary report by walking a ContentSelection section by section and deciding, for
 * each section, whether it is filled or hidden. Selected text sections get RTF made from the
 * working project's current period. Selected chart and table sections go to Insert…SubReport
 * helpers, each of which builds a sub-report and attaches it to a band from the designer.
 * Unselected sections have their band hidden. The project set in the constructor is the shared
 * data source for every section. One row counter is passed by reference through the chart helpers,
 * so each helper sees the count left by the ones before it. Sub-reports that are left out are
 * added by name to the caller's hidden-elements collection, and the chart helpers log exceptions
 * instead of passing them on.
 */
using System;
using System.Collections.Specialized;
using System.Drawing.Drawing2D;

using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
using DevExpress.XtraRichEdit;

using CYNOVIO.Data;

namespace CYNOVIO.Reports
{
	/// <summary>
	/// Summary of SummaryReport.
	/// </summary>
	public partial class SummaryReport : CYNOVIO.Reports.ReportTemplate
	{
		#region Constructors

		/// <summary>
		/// The project is passed to the base template and is also kept in WorkingProject.
		/// CreateReport and every Insert helper read their data from WorkingProject, so it has to
		/// be set before any of them run.
		/// </summary>
		public SummaryReport(CYNOVIO.Data.Project oWorkingProject) : base(oWorkingProject)
		{

			// This call is required by the Windows.Forms Designer
			InitializeComponent();

			// This assignment runs after InitializeComponent, so the designer setup cannot leave
			// WorkingProject with any other value when CreateReport starts.
			WorkingProject = oWorkingProject;

		}

		#endregion



		#region Reports

		// 1. All
		//
		public bool CreateReport(ContentSelection	oContentSelection,
								 StringCollection	aHiddenElements,
								 ref string			rsErr)
		{

			bool	bRtc = true;
			// Running element count shared by all chart helpers through ref. The GP and GE bar
			// charts, then the HK, SK and BK bar charts, then the portfolio, profile, potential,
			// sensitivity, impact and timeline sections all add to the same counter in that order.
			// Reordering the calls changes the count each helper passes to
			// ReportHelper.ReportIsToAdd.
			int		iRow = 0;
			// Collects the rsErr text from every helper that returns false, with each message
			// prefixed by "\n\r". One failed section does not stop the sections after it.
			string	sErr = "";
			// Becomes false as soon as any section is selected and its text is set or its helper
			// succeeds. A section whose helper fails leaves it unchanged.
			bool	bSummaryEmpty = true;

			try
			{

				// Opens the progress display. Each selected section below updates it with its own
				// caption, and the -1 passed in every update call is kept the same throughout.
				RaiseStartProgressDisplay(cs40.S40916, cs40.S40917);


				// 1.1 Introduction
				//
				if (oContentSelection.Intro == true)
				{
					// 1.1.1 Title
					//
					if (oContentSelection.IntroTitle == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40001 + "...", -1);

						// With no current period the title text is skipped, but the band is not
						// hidden and bSummaryEmpty is still cleared. The band then prints with
						// whatever content the designer gave it.
						if (WorkingProject.CurrentPeriod != null)
						{
							richTextTitle.Rtf = CYNOVIO.Reports.ReportHelper.GetFormattedText(WorkingProject.CurrentPeriod.Title, 8).Formatted;
						}
						bSummaryEmpty = false;
					}
					else
					{
						// Only the title band is hidden here. The preface and situation bands are
						// decided on their own below.
						DetailReportTitle.Visible = false;
					}

					// 1.1.2 Einleitung
					//
					if (oContentSelection.IntroPreface == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40919 + "...", -1);

						if (WorkingProject.CurrentPeriod != null)
						{
							richTextPreface.Rtf = CYNOVIO.Reports.ReportHelper.GetFormattedText(WorkingProject.CurrentPeriod.Intro, 8).Formatted;
						}
						bSummaryEmpty = false;
					}
					else
					{
						DetailReportPreface.Visible = false;
					}

					// 1.1.3 Situation
					// 1.1.3.1 Vision - Purpose
					// 1.1.3.2 Vision - System boundary drawing
					// 1.1.3.3 Vision - Commercial strategy
					// 1.1.3.4 Vision - Business environment
					if (oContentSelection.IntroSituation == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40920 + "...", -1);

						if (WorkingProject.CurrentPeriod != null)
						{
							// All four situation texts come from the same period and share one
							// band switch, so they are shown or hidden together.
							richTextVision.Rtf = CYNOVIO.Reports.ReportHelper.GetFormattedText(WorkingProject.CurrentPeriod.Vision, 8).Formatted;
							richTextSystemabgrenzung.Rtf = CYNOVIO.Reports.ReportHelper.GetFormattedText(WorkingProject.CurrentPeriod.SystemBoundaries, 8).Formatted;
							richTextGeschaeftsstrategie.Rtf = CYNOVIO.Reports.ReportHelper.GetFormattedText(WorkingProject.CurrentPeriod.CommercialStrategy, 8).Formatted;
							richTextGeschaeftsumfeld.Rtf = CYNOVIO.Reports.ReportHelper.GetFormattedText(WorkingProject.CurrentPeriod.CommercialEnvmt, 8).Formatted;
						}

						bSummaryEmpty = false;
					}
					else
					{
						DetailReportSituation.Visible = false;
					}
				} 
				else
				{
					// When the whole introduction is deselected, only the enclosing
					// DetailReportScope band is hidden. The title, preface and situation bands
					// keep their designer visibility and their rich text stays unset.
					DetailReportScope.Visible = false;
				}


				// 1.3 BM score
				//
				if (oContentSelection.ScoreBM == true)
				{
					// 1.3.1 Introduction
					//
					if (oContentSelection.ScoreBMIntroText == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40921 + ": " + cs40.S40922 + "...", -1);
						

						// The GP and GE intro texts come from GetIntroText for each factor type.
						// Their two bands are shown or hidden as a pair.
						richTextFactorIntroGP.Rtf = CYNOVIO.Reports.ReportHelper.GetFormattedText(GetIntroText(WorkingProject, CYNOVIO.Data.FactorType.GP), 8).Formatted;
						richTextFactorIntroGE.Rtf = CYNOVIO.Reports.ReportHelper.GetFormattedText(GetIntroText(WorkingProject, CYNOVIO.Data.FactorType.GE), 8).Formatted;

						bSummaryEmpty = false;
					}
					else
					{
						DetailFactorIntroGP.Visible = false;
						DetailFactorIntroGE.Visible = false;
					}

					// 1.3.2 Indicators
					//
					if (oContentSelection.ScoreBMDefinition == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40921 + ": " + cs40.S40923 + "...", -1);

						// Each helper reports failure through its return value and leaves its
						// message in rsErr. On failure the message is added to sErr and the next
						// helper still runs. On success the section counts as content.
						if (!InsertFactorSubReport(CYNOVIO.Data.FactorType.GP, DetailReportFactorDefinitionGP, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}

						if (!InsertFactorSubReport(CYNOVIO.Data.FactorType.GE, DetailReportFactorDefinitionGE, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportFactorDefinitionGP.Visible = false;
						DetailReportFactorDefinitionGE.Visible = false;
					}


					// 1.3.3 QQS overview
					//
					if (oContentSelection.ScoreBMQQSOverview == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40921 + ": " + cs40.S40924 + "...", -1);

						// The QQS overview builds GE before GP, while the other BM sections build
						// GP first. Each call targets its own band and does not touch iRow, so
						// this order has no effect on the result.
						if (!InsertQQSSubReport(CYNOVIO.Data.FactorType.GE, DetailReportFactorQQSGE, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}

						if (!InsertQQSSubReport(CYNOVIO.Data.FactorType.GP, DetailReportFactorQQSGP, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportFactorQQSGP.Visible = false;
						DetailReportFactorQQSGE.Visible = false;
					}

					// 1.3.4 Time series
					//
					if (oContentSelection.ScoreBMTimeSeries == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40921 + ": " + cs40.S40925 + "...", -1);

						if (!InsertTimeseriesSubReport(CYNOVIO.Data.FactorType.GP, DetailReportFactorTimeSeriesGP, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}

						if (!InsertTimeseriesSubReport(CYNOVIO.Data.FactorType.GE, DetailReportFactorTimeSeriesGE, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportFactorTimeSeriesGP.Visible = false;
						DetailReportFactorTimeSeriesGE.Visible = false;
					}


					// 1.3.5 QQS in bar charts
					//
					if (oContentSelection.ScoreBMQQSBar == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40921 + ": " + cs40.S40926 + "...", -1);

						// The bar-chart helpers are the first to advance iRow. The GE call starts
						// from the count the GP call left behind.
						if (!InsertQQSBarChartSubReport(CYNOVIO.Data.FactorType.GP, DetailReportFactorQQSBarGP, ref iRow, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}

						if (!InsertQQSBarChartSubReport(CYNOVIO.Data.FactorType.GE, DetailReportFactorQQSBarGE, ref iRow, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportFactorQQSBarGP.Visible = false;
						DetailReportFactorQQSBarGE.Visible = false;
					}

				}
				else
				{
					// Deselecting the BM score hides only the GP and GE score bands. The bands of
					// the subsections inside them are not changed one by one.
					DetailReportScoreGP.Visible = false;
					DetailReportScoreGE.Visible = false;
				}


				// 1.4 IC score
				// 1.4.1 Introduction
				// 1.4.2 Indicators
				// 1.4.3 QQS overview
				// 1.4.4 Time series
				// 1.4.5 QQS in bar charts
				//
				if (oContentSelection.ScoreIC == true)
				{
					// 1.4.1 Introduction
					//
					if (oContentSelection.ScoreICIntroText == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40927 + ": " + cs40.S40922 + "...", -1);
						
						
						// HK, SK and BK each get their own intro band, and
						// hiding is done for all three together when the intro is not selected.
						richTextFactorIntroHK.Rtf = CYNOVIO.Reports.ReportHelper.GetFormattedText(GetIntroText(WorkingProject, CYNOVIO.Data.FactorType.HK), 8).Formatted;
						richTextFactorIntroSK.Rtf = CYNOVIO.Reports.ReportHelper.GetFormattedText(GetIntroText(WorkingProject, CYNOVIO.Data.FactorType.SK), 8).Formatted;
						richTextFactorIntroBK.Rtf = CYNOVIO.Reports.ReportHelper.GetFormattedText(GetIntroText(WorkingProject, CYNOVIO.Data.FactorType.BK), 8).Formatted;


						bSummaryEmpty = false;
					}
					else
					{
						DetailFactorIntroHK.Visible = false;
						DetailFactorIntroSK.Visible = false;
						DetailFactorIntroBK.Visible = false;
					}

					// 1.4.2 Indicators
					//
					if (oContentSelection.ScoreICDefinition == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40927 + ": " + cs40.S40923 + "...", -1);

						if (!InsertFactorSubReport(CYNOVIO.Data.FactorType.HK, DetailReportFactorDefinitionHK, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}

						if (!InsertFactorSubReport(CYNOVIO.Data.FactorType.SK, DetailReportFactorDefinitionSK, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}

						if (!InsertFactorSubReport(CYNOVIO.Data.FactorType.BK, DetailReportFactorDefinitionBK, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportFactorDefinitionHK.Visible = false;
						DetailReportFactorDefinitionSK.Visible = false;
						DetailReportFactorDefinitionBK.Visible = false;
					}


					// 1.4.3 QQS overview
					//
					if (oContentSelection.ScoreICQQSOverview == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40927 + ": " + cs40.S40924 + "...", -1);

						if (!InsertQQSSubReport(CYNOVIO.Data.FactorType.HK, DetailReportFactorQQSHK, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}

						if (!InsertQQSSubReport(CYNOVIO.Data.FactorType.SK, DetailReportFactorQQSSK, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}

						if (!InsertQQSSubReport(CYNOVIO.Data.FactorType.BK, DetailReportFactorQQSBK, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportFactorQQSHK.Visible = false;
						DetailReportFactorQQSSK.Visible = false;
						DetailReportFactorQQSBK.Visible = false;
					}

					// 1.4.4 Time series
					//
					if (oContentSelection.ScoreICTimeSeries == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40927 + ": " + cs40.S40925 + "...", -1);

						if (!InsertTimeseriesSubReport(CYNOVIO.Data.FactorType.HK, DetailReportFactorTimeSeriesHK, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}

						if (!InsertTimeseriesSubReport(CYNOVIO.Data.FactorType.SK, DetailReportFactorTimeSeriesSK, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}

						if (!InsertTimeseriesSubReport(CYNOVIO.Data.FactorType.BK, DetailReportFactorTimeSeriesBK, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportFactorTimeSeriesHK.Visible = false;
						DetailReportFactorTimeSeriesSK.Visible = false;
						DetailReportFactorTimeSeriesBK.Visible = false;
					}

					// 1.4.5 QQS in bar charts
					//
					if (oContentSelection.ScoreICQQSBar == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40927 + ": " + cs40.S40926 + "...", -1);

						// The IC bar charts continue the count left by the BM bar charts, or start
						// from 0 when the BM bar charts were not selected.
						if (!InsertQQSBarChartSubReport(CYNOVIO.Data.FactorType.HK, DetailReportFactorQQSBarHK, ref iRow, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}

						if (!InsertQQSBarChartSubReport(CYNOVIO.Data.FactorType.SK, DetailReportFactorQQSBarSK, ref iRow, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}

						if (!InsertQQSBarChartSubReport(CYNOVIO.Data.FactorType.BK, DetailReportFactorQQSBarBK, ref iRow, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportFactorQQSBarHK.Visible = false;
						DetailReportFactorQQSBarSK.Visible = false;
						DetailReportFactorQQSBarBK.Visible = false;
					}

				}
				else
				{
					DetailReportScoreHK.Visible = false;
					DetailReportScoreSK.Visible = false;
					DetailReportScoreBK.Visible = false;
				}


				// 1.5 All
				// 1.5.1 Portfolio chart
				// 1.5.2 Profile
				// 1.5.3 Potential chart
				// 1.5.4 Potential/Portfolio chart
				// 1.5.5 Sensitivity chart
				// 1.5.6 Impact table
				//
				if (oContentSelection.ScoreAll == true)
				{
					// 1.5.1 Portfolio chart
					//
					if (oContentSelection.ScoreAllPortfolio == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40928 + ": " + cs40.S40077 + "...", -1);

						// The portfolio helper reads CurrentPeriod without a null check. When the
						// period is missing, its catch logs the exception and the section still
						// counts as successful.
						if (!InsertQQSPortfolioChartSubReport(DetailReportQQSPortfolio, ref iRow, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportQQSPortfolio.Visible = false;
					}


					// 1.5.2 Profile
					//
					if (oContentSelection.ScoreAllProfile == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40928 + ": " + cs40.S40930 + "...", -1);

						// The profile helper builds up to three charts into this one band and
						// hides the band only when none of them is added.
						if (!InsertQQSProfileChartSubReports(DetailReportProfile, ref iRow, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportProfile.Visible = false;
					}


					// 1.5.3 Potential chart
					//
					if (oContentSelection.ScoreAllPotential == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40928 + ": " + cs40.S40079 + "...", -1);

						if (!InsertPotentialChartSubReport(DetailReportPotential, ref iRow, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportPotential.Visible = false;
					}


					// 1.5.4 Potential/Portfolio chart
					//
					if (oContentSelection.ScoreAllPotPortf == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40928 + ": " + cs40.S40080 + "...", -1);

						if (!InsertPotentialPortfChartSubReport(DetailReportPotPortf, ref iRow, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportPotPortf.Visible = false;
					}


					// 1.5.5 Sensitivity chart
					//
					if (oContentSelection.ScoreAllSensitivity == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40928 + ": " + cs40.S40911 + "...", -1);

						if (!InsertSensitivityChartSubReport(DetailReportSensitivity, ref iRow, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportSensitivity.Visible = false;
					}


					// 1.5.6 Impact table
					//
					if (oContentSelection.ScoreAllImpactNet == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40928 + ": " + cs40.S40081 + "...", -1);

						if (!InsertImpactNetSubReport(DetailReportImpactNet, ref iRow, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportImpactNet.Visible = false;
					}

					// 1.5.7 Summary
					//
					if ((oContentSelection.ScoreAllSummary == true) && (WorkingProject.CurrentPeriod != null))
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40928 + ": " + cs40.S40931 + "...", -1);

						richTextSummary.Rtf = CYNOVIO.Reports.ReportHelper.GetFormattedText(WorkingProject.CurrentPeriod.SummaryAll, 8).Formatted;

						bSummaryEmpty = false;
					}
					else
					{
						DetailReportSummary.Visible = false;
					}
				}
				else
				{
					DetailReportScoreAll.Visible = false;
				}


				// 1.6. Action
				// 1.6.1 Action overview
				// 1.6.2 Action plan
				// 1.6.3 Strategic perspective
				//
				if (oContentSelection.Action == true)
				{
					// 1.6.1 Action overview
					//
					if (oContentSelection.ActionOverview == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40932 + "...", -1);

						if (!InsertActionSubReport(DetailReportActionOverview, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportActionOverview.Visible = false;
					}

					// 1.6.2 Action plan
					//
					if (oContentSelection.ActionState == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40933 + "...", -1);

						if (!InsertActionStateSubReport(DetailReportActionState, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportActionState.Visible = false;
					}

					// 1.6.3 Strategic perspective
					//
					if (oContentSelection.ActionPerspective == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40934 + "...", -1);

						if (WorkingProject.CurrentPeriod != null)
						{
							richTextPerspective.Rtf = CYNOVIO.Reports.ReportHelper.GetFormattedText(WorkingProject.CurrentPeriod.Perspective, 8).Formatted;
						}
						bSummaryEmpty = false;
					}
					else
					{
						DetailReportPerspective.Visible = false;
					}
				}
				else
				{
					DetailReportAction.Visible = false;
				}


				// 1.7. Appendix
				// 1.7.1 QQS list
				// 1.7.2 Impact list
				// 1.7.3 Timeline factor
				// 1.7.4 TimelineFactorType
				// 1.7.5 TimelineFactorTypes
				// 1.7.6 Indicators
				// 1.7.7 Process documentation
				// 1.7.8 Imprint
				//
				if (oContentSelection.Appendix == true)
				{
					// 1.7.1 QQS list
					//
					if (oContentSelection.AppendixQQSList == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40935 + "...", -1);

						if (!InsertQQSListSubReport(DetailReportAppendixQQSList, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportAppendixQQSList.Visible = false;
					}

					// 1.7.2 Impact list
					//
					if (oContentSelection.AppendixImpactList == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40936 + "...", -1);

						if (!InsertImpactListSubReport(DetailReportAppendixImpactList, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportAppendixImpactList.Visible = false;
					}


					// 1.7.3 Timeline per factor
					//
					if (oContentSelection.AppendixTimelineFactor == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40937 + "...", -1);

						if (!InsertTimeLineFactorSubReport(DetailReportAppendixTimeLineFactor, ref iRow, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportAppendixTimeLineFactor.Visible = false;
					}


					// 1.7.4 Timeline per factortype
					//
					if (oContentSelection.AppendixTimelineFactorType == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40938 + "...", -1);


						if (!InsertTimeLineFactorTypeSubReport(DetailReportAppendixTimeLineFactorType, ref iRow, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportAppendixTimeLineFactorType.Visible = false;
					}


					// 1.7.5 Timeline per factortypes
					//
					if (oContentSelection.AppendixTimelineFactorTypes == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40939 + "...", -1);

						if (!InsertTimeLineFactorTypesSubReport(DetailReportAppendixTimeLineFactorTypes, ref iRow, aHiddenElements, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportAppendixTimeLineFactorTypes.Visible = false;
					}


					// 1.7.6 Indicators
					//
					if (oContentSelection.AppendixIndicators == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40940 + "...", -1);

						if (!InsertIndicatorsSubReport(DetailReportAppendixIndicators, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportAppendixIndicators.Visible = false;
					}


					// 1.7.7 Process documentation
					//
					if (oContentSelection.AppendixProcessDocumentation == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40941 + "...", -1);

						if (!InsertProcessDocumentationSubReport(DetailReportAppendixProcessDocumentation, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
						// The rule deviations are tied to the process documentation switch and
						// have no flag of their own. Both sub-reports are built or hidden
						// together, and each one's failure is recorded separately.
						if (!InsertRuleDeviationsSubReport(DetailReportAppendixRuleDeviations, ref rsErr))
						{
							sErr = sErr + "\n\r" + rsErr;
						}
						else
						{
							bSummaryEmpty = false;
						}
					}
					else
					{
						DetailReportAppendixProcessDocumentation.Visible = false;
						DetailReportAppendixRuleDeviations.Visible = false;
					}

					// 1.7.8 Imprint
					//
					if (oContentSelection.AppendixImprint == true)
					{
						RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40942 + "...", -1);

						if (WorkingProject.CurrentPeriod != null)
						{
							richTextAppendixImprint.Rtf = CYNOVIO.Reports.ReportHelper.GetFormattedText(WorkingProject.CurrentPeriod.Imprint, 8).Formatted;
						}

						bSummaryEmpty = false;
					}
					else
					{
						DetailReportAppendixImprint.Visible = false;
					}
				}
				else
				{
					DetailReportAppendix.Visible = false;
				}
				


				// The progress display is finished here only when no section produced content.
				// When something was produced, this method leaves the display open.
				if (bSummaryEmpty == true)
				{
					RaiseFinishProgressDisplay(null);
				}

			} 
			catch (System.Exception err)
			{
				// The progress display is closed before the error is recorded, so an exception in
				// any section does not leave it open.
				RaiseFinishProgressDisplay(null);

				bRtc = false;
				// rsErr is replaced with cs40.S40030 followed by the exception text, which drops
				// any helper message it held before. sErr is not copied into it.
				rsErr = cs40.S40030 + err.Message;

				WELVAVEX.Configuration.Log.LogException(err);
			}

			// Returns false only when an exception reaches this method's catch. A helper that
			// returns false only adds to sErr and does not change this value.
			return bRtc;
		}


		// QQS barchart
		//
		private bool InsertQQSBarChartSubReport(CYNOVIO.Data.FactorType	eFactorType,
												DetailReportBand		oDetailReport,
												ref int					riNumberOfElements,
												StringCollection		aHiddenElements,
												ref string				rsErr)
		{

			// Starts true and is overwritten by the sub-report's CreateReport. If an exception is
			// thrown before that call, the catch below leaves it true.
			bool						bRtc = true;
			bool						bToAdd = true;


			try
			{
				QQSBarChartSubReport	oQQSBarChartSubReport = new QQSBarChartSubReport();
				// The sub-report is switched to content mode and given its factor type before
				// CreateReport runs, so CreateReport builds it with these settings.
				oQQSBarChartSubReport.ShowAsContent();

                // One bar-chart sub-report is made for each factor type. The same class serves GP,
                // GE, HK, SK and BK.
                oQQSBarChartSubReport.EFType = eFactorType;

				// Creating the ReportData for BarChart Printing
				#region Report Creation
				bRtc = oQQSBarChartSubReport.CreateReport(null, WorkingProject, ref riNumberOfElements, ref rsErr);
				#endregion


				// Bind ReportData to SubReport, if return is true
				#region Insert in SubReport
				if (bRtc == true)
				{
					#region Check if interpretation exists or not
					// Whether the chart is kept depends on the QQSBarChartHasInterpretation result
					// for this factor type, combined with the running count below.
					bToAdd = this.QQSBarChartHasInterpretation(WorkingProject, eFactorType);
					#endregion

					#region Insert it in a SubReport
					// ReportIsToAdd receives the count after this chart's CreateReport has updated
					// it, together with the interpretation flag. Its result decides between
					// attaching the chart and hiding the band.
					if (ReportHelper.ReportIsToAdd(riNumberOfElements, bToAdd) == true)
					{
						// A new sub-report control is added to the given band, and the built chart
						// becomes its source. Each call adds one more control to that band.
						this.AddSubReportToBand(oDetailReport).ReportSource = oQQSBarChartSubReport;
					}
					else
					{
						oDetailReport.Visible = false;
						// The entry names the factor type through its enum name. For
						// FactorType.HK it reads Strings.BarChart followed by " (HK)",
						// so each factor type is listed separately.
						aHiddenElements.Add(Strings.BarChart + " (" + eFactorType.ToString() + ")");
					}
					#endregion
				}

				#endregion
			}
			catch (System.Exception err)
			{
				// Exceptions are logged but not turned into a false result or into rsErr text. The
				// caller can only see them in the log.
				WELVAVEX.Configuration.Log.LogException(err);
			}
			return bRtc;
		}


		// PortfolioChart
		//
		private bool InsertQQSPortfolioChartSubReport(	DetailReportBand	oDetailReport,
														ref int				riNumberOfElements,
														StringCollection	aHiddenElements,
														ref string			rsErr)
		{

			bool						bRtc = true;
			bool						bToAdd = true;
			try
			{
				QQSPortfolioChartSubReport oQQSPortfolioChartSubReport = new QQSPortfolioChartSubReport();
				oQQSPortfolioChartSubReport.ShowAsContent();

				// The portfolio interpretation is given to the sub-report before it is built. If
				// CurrentPeriod is null this line throws, and the catch returns true with nothing
				// attached.
				oQQSPortfolioChartSubReport.Interpretation = WorkingProject.CurrentPeriod.InterpretationQQSPortfolio;

				// Creating the ReportData for PortfolioChart Printing
				#region Report Creation
				bRtc = oQQSPortfolioChartSubReport.CreateReport(null, WorkingProject, ref riNumberOfElements, ref rsErr);
				#endregion


				// Bind ReportData to SubReport, if return is true
				#region Insert in SubReport
				if (bRtc == true)
				{
					#region Check if interpretation exists or not
					// A null or empty interpretation counts as missing. ReportIsToAdd then
					// receives false as its flag.
					if (string.IsNullOrEmpty(WorkingProject.CurrentPeriod.InterpretationQQSPortfolio))
					{
						bToAdd = false;
					}
					else
					{
						bToAdd = true;
					}
					#endregion

					#region Insert it in a SubReport
					if (ReportHelper.ReportIsToAdd(riNumberOfElements, bToAdd) == true)
					{
						this.AddSubReportToBand(oDetailReport).ReportSource = oQQSPortfolioChartSubReport;
					}
					else
					{
						// Leaving the chart out hides its band and adds one PortfolioChart entry
						// to the hidden list, so the caller can name what was skipped.
						oDetailReport.Visible = false;
						aHiddenElements.Add(Strings.PortfolioChart);
					}
					#endregion
				}

				#endregion
			}
			catch (System.Exception err)
			{
				WELVAVEX.Configuration.Log.LogException(err);
			}
			return bRtc;
		}


		// ProfileCharts
		//
		private bool InsertQQSProfileChartSubReports(	DetailReportBand	oDetailReport,
														ref int				riNumberOfElements,
														StringCollection	aHiddenElements,
														ref string			rsErr)
		{
			bool						bRtc = true;
			bool						bToAdd = true;
			// Collects the error from each profile sub-report's CreateReport. On failure it is
			// added to rsErr with a "\n" prefix instead of being returned on its own.
			string						sMStrErr = "";
			// Tracks whether any of the three profile charts was attached. The shared band is
			// hidden only when none was.
			bool						bElementAdded = false;


			try
			{
				// Systematik
				//
				QQSProfileChartSubReport oQQSProfileChartSubReportSY = new QQSProfileChartSubReport();
				// The systematics, quality and quantity profiles use the same steps. Only the
				// QQSDimension, the interpretation text and the hidden-list suffix differ between
				// them.
				oQQSProfileChartSubReportSY.ShowAsContent();

				oQQSProfileChartSubReportSY.QQSDimension = CYNOVIO.ChartHelper.QQSDimension.Systematics;
				oQQSProfileChartSubReportSY.Interpretation = WorkingProject.CurrentPeriod.InterpretationProfileChartSy;

				// Creating the ReportData for ProfileChart Printing
				#region Report Creation SY
				bRtc = oQQSProfileChartSubReportSY.CreateReport(null, WorkingProject, ref riNumberOfElements, ref sMStrErr);
				#endregion

				// Bind ReportData to SubReport, if return is true
				#region Insert in SubReport SY
				if (bRtc == true)
				{
					#region Check if interpretation exists or not
					if (string.IsNullOrEmpty(WorkingProject.CurrentPeriod.InterpretationProfileChartSy))
					{
						bToAdd = false;
					}
					else
					{
						bToAdd = true;
					}
					#endregion

					#region Insert it in a SubReport
					// Each profile dimension checks the shared count after its own CreateReport. A
					// chart left out here does not hide the band, because the other dimensions may
					// still be added to it.
					if (ReportHelper.ReportIsToAdd(riNumberOfElements, bToAdd) == true)
					{
						this.AddSubReportToBand(oDetailReport).ReportSource = oQQSProfileChartSubReportSY;
						bElementAdded = true;
					}
					else
					{
						// The hidden-list entry is ProfileChart plus a cs40 suffix for each
						// dimension, so the caller sees each left-out profile chart as a separate
						// entry.
						aHiddenElements.Add(Strings.ProfileChart + cs40.S40034);
					}
					#endregion
				}
				else
				{
					// A failed systematics build does not stop the quality and quantity builds.
					// Its message goes into rsErr, and bRtc is overwritten by the next dimension's
					// result.
					rsErr = rsErr + "\n" + sMStrErr;
				}
				#endregion


				// Qualität
				//
						
				QQSProfileChartSubReport oQQSProfileChartSubReportQL = new QQSProfileChartSubReport();
				oQQSProfileChartSubReportQL.ShowAsContent();

				oQQSProfileChartSubReportQL.QQSDimension = CYNOVIO.ChartHelper.QQSDimension.Quality;
				oQQSProfileChartSubReportQL.Interpretation = WorkingProject.CurrentPeriod.InterpretationProfileChartQl;

				// Creating the ReportData for ProfileChart Printing
				#region Report Creation QL
				bRtc = oQQSProfileChartSubReportQL.CreateReport(null, WorkingProject, ref riNumberOfElements, ref sMStrErr);
				#endregion

				// Bind ReportData to SubReport, if return is true
				#region Insert in SubReport QL
				if (bRtc == true)
				{
					#region Check if interpretation exists or not
					if (string.IsNullOrEmpty(WorkingProject.CurrentPeriod.InterpretationProfileChartQl))
					{
						bToAdd = false;
					}
					else
					{
						bToAdd = true;
					}
					#endregion

					#region Insert it in a SubReport
					if (ReportHelper.ReportIsToAdd(riNumberOfElements, bToAdd) == true)
					{
						this.AddSubReportToBand(oDetailReport).ReportSource = oQQSProfileChartSubReportQL;
						bElementAdded = true;
					}
					else
					{
						aHiddenElements.Add(Strings.ProfileChart + cs40.S40036);
					}
					#endregion
				}
				else
				{
					// The quality failure is added to rsErr in the same way, and the quantity
					// chart is still built after it.
					rsErr = rsErr + "\n" + sMStrErr;
				}
				#endregion

				// Quantität
				//
						
				QQSProfileChartSubReport oQQSProfileChartSubReportQN = new QQSProfileChartSubReport();
				oQQSProfileChartSubReportQN.ShowAsContent();

				oQQSProfileChartSubReportQN.QQSDimension = CYNOVIO.ChartHelper.QQSDimension.Quantity;
				oQQSProfileChartSubReportQN.Interpretation = WorkingProject.CurrentPeriod.InterpretationProfileChartQn;

				// Creating the ReportData for ProfileChart Printing
				#region Report Creation QN
				bRtc = oQQSProfileChartSubReportQN.CreateReport(null, WorkingProject, ref riNumberOfElements, ref sMStrErr);
				#endregion

				// Bind ReportData to SubReport, if return is true
				#region Insert in SubReport QN
				if (bRtc == true)
				{
					#region Check if interpretation exists or not
					if (string.IsNullOrEmpty(WorkingProject.CurrentPeriod.InterpretationProfileChartQn))
					{
						bToAdd = false;
					}
					else
					{
						bToAdd = true;
					}
					#endregion

					#region Insert it in a SubReport
					if (ReportHelper.ReportIsToAdd(riNumberOfElements, bToAdd) == true)
					{
						this.AddSubReportToBand(oDetailReport).ReportSource = oQQSProfileChartSubReportQN;
						bElementAdded = true;
					}
					else
					{
						aHiddenElements.Add(Strings.ProfileChart + cs40.S40038);
					}
					#endregion
				}
				else
				{
					rsErr = rsErr + "\n" + sMStrErr;
				}

				// This check runs after all three dimensions. The band stays visible when at least
				// one chart was attached, whatever happened to the others.
				if (bElementAdded == false)
				{
					oDetailReport.Visible = false;
				}

				#endregion


			}
			catch (System.Exception err)
			{
				WELVAVEX.Configuration.Log.LogException(err);
			}
			// bRtc holds only the quantity chart's CreateReport result, because each dimension
			// overwrites it. Earlier failures show up only in the text of rsErr.
			return bRtc;
		}
		#endregion
	}
}
