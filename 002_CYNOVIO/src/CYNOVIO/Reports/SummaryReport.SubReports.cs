/*
 * Builds the summary report's subreports from the working project and nests them into DevExpress
 * detail report bands. Each Insert method creates one subreport, or one per factor, factor type,
 * action or session. It configures the subreport from the current period and the chart display
 * options, calls its CreateReport and passes it to AddSubReportToBand. Results come back through a
 * bool and a ref error string that every CreateReport call receives. Chart and list methods also
 * decide, from an element counter and whether an interpretation text exists, whether to add the
 * subreport or hide the band and record a label in aHiddenElements. The Insert methods catch, log
 * and swallow exceptions, so callers see only the bool and rsErr.
 */
using System;
using DevExpress.XtraReports.UI;
using System.Collections.Specialized;

using System.Collections.Generic;
using CYNOVIO.Data;



namespace CYNOVIO.Reports
{
	public partial class SummaryReport : ReportTemplate
	{
		/// <summary>
		/// Subreport mit dem Potenzialplot einfügen
		/// </summary>
		private bool InsertPotentialChartSubReport(DetailReportBand oDetailReport,
			ref int riNumberOfElements, StringCollection aHiddenElements, 
			ref string rsErr)
		{
			// bReturn starts true and is replaced by CreateReport's result. If an exception is
			// thrown before that assignment completes, it is logged below and the method still
			// returns true.
			bool bReturn = true;
			bool bInterpretation = true;
            try
            {
				PotentialChartSubReport r = new PotentialChartSubReport();
				r.ShowAsContent();

				// The interpretation text is handed over before CreateReport so the chart is built
				// with it. The same period property is read again after the call to decide whether
				// the chart is kept.
				r.Interpretation = WorkingProject.CurrentPeriod.InterpretationPotentialChart;
				bReturn = r.CreateReport(null, WorkingProject,
					ref riNumberOfElements, ref rsErr);
				// When CreateReport returns false, the band is left as it is and nothing is
				// recorded in aHiddenElements. Only the false result and rsErr report the problem.
				if (bReturn) {

					bInterpretation = !string.IsNullOrEmpty(WorkingProject.CurrentPeriod.InterpretationPotentialChart);

					// riNumberOfElements now holds what CreateReport left in it. That value,
					// together with whether an interpretation exists, goes to
					// ReportHelper.ReportIsToAdd, which chooses between adding the chart and
					// hiding the whole band.
					if (ReportHelper.ReportIsToAdd(riNumberOfElements, bInterpretation)) {
						AddSubReportToBand(oDetailReport).ReportSource = r;
					} else {
						// Hiding the band and recording the chart's display name lets the caller
						// list what was left out of the summary.
						oDetailReport.Visible = false;
						aHiddenElements.Add(Strings.PotentialChart);
					}
				}
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
			return bReturn;
		}

        /// <summary>
        /// Subreport mit dem Potenzialportfoliosplot einfügen
        /// </summary>
        private bool InsertPotentialPortfChartSubReport(DetailReportBand oDetailReport,
            ref int riNumberOfElements, StringCollection aHiddenElements, 
            ref string rsErr)
        {
            bool bReturn = true;
			bool bInterpretation = true;
            try
            {
                PotentialPortfolioChartSubReport r = new PotentialPortfolioChartSubReport();
                r.ShowAsContent();

				// Same flow as the potential chart, using the portfolio interpretation both for
				// the subreport and for the keep-or-hide decision.
				r.Interpretation = WorkingProject.CurrentPeriod.InterpretationPotentialPortfolio;
				bReturn = r.CreateReport(null, WorkingProject,
					ref riNumberOfElements, ref rsErr);
				if (bReturn) {
					bInterpretation = !string.IsNullOrEmpty(WorkingProject.CurrentPeriod.InterpretationPotentialPortfolio);
					if (ReportHelper.ReportIsToAdd(riNumberOfElements, bInterpretation)) {
						AddSubReportToBand(oDetailReport).ReportSource = r;
					} else {
						oDetailReport.Visible = false;
						aHiddenElements.Add(Strings.PotentialPortfolioChart);
					}
				}
            }
			catch (Exception ex)
			{
				WELVAVEX.Configuration.Log.LogException(ex);
			}
			return bReturn;
        }

		/// <summary>
		/// Subreport mit dem Sensitivitätsplot einfügen
		/// </summary>
		private bool InsertSensitivityChartSubReport(DetailReportBand oDetailReport,
			ref int riNumberOfElements, StringCollection aHiddenElements, 
			ref string rsErr)
		{
			bool bReturn = true;
			bool bInterpretation = true;
            try
            {
				SensitivityChartSubReport r = new SensitivityChartSubReport();
				r.ShowAsContent();

				// Same flow again, with the sensitivity chart interpretation. The shared ref
				// counter is passed on, so the count seen by ReportIsToAdd is whatever
				// CreateReport set for this chart.
				r.Interpretation = WorkingProject.CurrentPeriod.InterpretationSensitivityChart;
				bReturn = r.CreateReport(null, WorkingProject,
					ref riNumberOfElements, ref rsErr);
				if (bReturn) {

					bInterpretation = !string.IsNullOrEmpty(WorkingProject.CurrentPeriod.InterpretationSensitivityChart);
					if (ReportHelper.ReportIsToAdd(riNumberOfElements, bInterpretation)) {
						AddSubReportToBand(oDetailReport).ReportSource = r;
					} else {
						oDetailReport.Visible = false;
						aHiddenElements.Add(Strings.SensitivityChart);
					}
				}
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
			return bReturn;
		}

		/// <summary>
		/// Subreport mit dem ImpactNet einfügen
		/// </summary>
		private bool InsertImpactNetSubReport(DetailReportBand oDetailReport, 
			ref int riNumberOfElements, StringCollection aHiddenElements, 
			ref string rsErr)
		{
			bool bReturn = true;
			bool bInterpretation = true;
            try
            {
				// Unlike the other chart subreports, ImpactNetSubReport receives the project in
				// its constructor as well as in CreateReport.
				ImpactNetSubReport r = new ImpactNetSubReport(WorkingProject);
				r.ShowAsContent();

				r.Interpretation = WorkingProject.CurrentPeriod.InterpretationImpactNet;
				bReturn = r.CreateReport(null, WorkingProject,
					ref riNumberOfElements, ref rsErr);
				if (bReturn) {
					bInterpretation = !string.IsNullOrEmpty(WorkingProject.CurrentPeriod.InterpretationImpactNet);
					if (ReportHelper.ReportIsToAdd(riNumberOfElements, bInterpretation)) {
						AddSubReportToBand(oDetailReport).ReportSource = r;
					} else {
						oDetailReport.Visible = false;
						aHiddenElements.Add(Strings.ImpactNet);
					}
				}
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
			return bReturn;
		}

		/// <summary>
		/// Nur den Subreport mit den Dokumentation der Faktorentypen erzeugen
		/// </summary>
		private bool InsertFactorSubReport(CYNOVIO.Data.FactorType eFactorType,
			DetailReportBand oDetailReport, ref string rsErr)
		{
			bool bReturn = true;
            try
            {
				// This path uses the factor-type overload of ShowAsContent and passes no element
				// counter. The subreport is added whenever CreateReport succeeds, and the band is
				// never hidden here.
				FactorSubReport r = new FactorSubReport();
				r.ShowAsContent(eFactorType);

				bReturn = r.CreateReport(WorkingProject, ref rsErr);
				if (bReturn) {
					AddSubReportToBand(oDetailReport).ReportSource = r;
				}
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
			return bReturn;
		}

		/// <summary>
		/// Same flow as InsertFactorSubReport but with a QQSSubReport for the given factor type.
		/// Nothing is hidden or recorded when it is empty.
		/// </summary>
		private bool InsertQQSSubReport(CYNOVIO.Data.FactorType eFactorType,
			DetailReportBand oDetailReport, ref string rsErr)
		{
			bool bReturn = true;
            try
            {
                QQSSubReport r = new QQSSubReport();
                r.ShowAsContent(eFactorType);

                bReturn = r.CreateReport(WorkingProject, ref rsErr);
                if (bReturn) {
                    AddSubReportToBand(oDetailReport).ReportSource = r;
				}
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
			return bReturn;
		}

		/// <summary>
		/// Ein Subreport für die Darstellung der Zeitreihe eines Faktortyps.
		/// </summary>
		private bool InsertTimeseriesSubReport(CYNOVIO.Data.FactorType eFactorType,
			DetailReportBand oDetailReport, ref string rsErr)
		{
			bool bReturn = true;
			try
			{
				TimeSeriesSubReport r = new TimeSeriesSubReport();
				r.ShowAsContent(eFactorType);

				// Options are looked up by key in WorkingProject.Params.ChartDisplayOptions. The
				// second argument is the default handed to Convert1.StringToValue: true for the
				// two flags, -1 for the period indices.
				r.ShowIndicatorData = CYNOVIO.ChartHelper.Convert1.StringToValue(
					WorkingProject.Params.ChartDisplayOptions["TimeSeriesReport.WithIndicatorData"], true);
				r.ShowQQSData = CYNOVIO.ChartHelper.Convert1.StringToValue(
					WorkingProject.Params.ChartDisplayOptions["TimeSeriesReport.WithQQSData"], true);

				int iStartIndex = CYNOVIO.ChartHelper.Convert1.StringToValue(
					WorkingProject.Params.ChartDisplayOptions["TimeSeriesReport.PeriodStartIndex"], -1);
				int iEndIndex = CYNOVIO.ChartHelper.Convert1.StringToValue(
					WorkingProject.Params.ChartDisplayOptions["TimeSeriesReport.PeriodEndIndex"], -1);

				// Both indices go unchanged to ReportHelper.GetTimeLinePeriods, whose period list
				// sets the range the time series is drawn over.
				r.TimeLinePeriods = ReportHelper.GetTimeLinePeriods(WorkingProject, iStartIndex, iEndIndex);

				// CreateReport runs only after every display property is set, so the report is
				// built with these options.
				bReturn = r.CreateReport(WorkingProject, ref rsErr);
				if (bReturn) {
					AddSubReportToBand(oDetailReport).ReportSource = r;
				}
			}
			catch (Exception ex)
			{
				WELVAVEX.Configuration.Log.LogException(ex);
			}
			return bReturn;
		}

		/// <summary>
		/// Einen Subreport für die Auflistung der Handlungen
		/// </summary>
		private bool InsertActionSubReport(DetailReportBand oDetailReport, ref string rsErr)
		{
			bool bReturn = true;
			try
			{
				ActionSubReport r = new ActionSubReport();
				r.ShowAsContent();
				// ShowLessonsLearned is switched on before CreateReport so the action list is
				// built with it.
				r.ShowLessonsLearned = true;
				bReturn = r.CreateReport(WorkingProject, ref rsErr);
				if (bReturn) {
					AddSubReportToBand(oDetailReport).ReportSource = r;
				}
			}
			catch (System.Exception ex)
			{
				WELVAVEX.Configuration.Log.LogException(ex);
			}

			return bReturn;
		}

		/// <summary>
		/// Einen Subreport mit der Zeitreihe für jeden Handlungsplan einfügen
		/// </summary>
		private bool InsertActionStateSubReport(DetailReportBand oDetailReport, ref string rsErr)
		{
			bool bReturn = true;
			try
			{
                // The same four option keys as in InsertTimeseriesSubReport are read, so
                // factor-type and action time series follow one setting. They are read and the
                // period list is built once, before the loop.
                bool bIndicatorData = CYNOVIO.ChartHelper.Convert1.StringToValue(
                    WorkingProject.Params.ChartDisplayOptions["TimeSeriesReport.WithIndicatorData"], true);
                bool bQQSData = CYNOVIO.ChartHelper.Convert1.StringToValue(
                    WorkingProject.Params.ChartDisplayOptions["TimeSeriesReport.WithQQSData"], true);

                int iStartIndex = CYNOVIO.ChartHelper.Convert1.StringToValue(
                    WorkingProject.Params.ChartDisplayOptions["TimeSeriesReport.PeriodStartIndex"], -1);
                int iEndIndex = CYNOVIO.ChartHelper.Convert1.StringToValue(
                    WorkingProject.Params.ChartDisplayOptions["TimeSeriesReport.PeriodEndIndex"], -1);

                PeriodList timeLinePeriods = ReportHelper.GetTimeLinePeriods(WorkingProject, iStartIndex, iEndIndex);

				// The loop runs from the last index down to 0, so subreports are appended in
				// reverse of the Actions order. For actions A, B and C the band receives C, then
				// B, then A.
				for (int i = WorkingProject.Actions.Count - 1; i >= 0; i--)
				{
					// The as cast yields null for entries that are not Data.Action, and those
					// entries are skipped without a subreport.
					Data.Action oAction = WorkingProject.Actions[i] as Data.Action;
					if (oAction != null) {
						TimeSeriesSubReport r = new TimeSeriesSubReport();
						r.ShowAsContent(oAction);
                        r.ShowIndicatorData = bIndicatorData;
                        r.ShowQQSData = bQQSData;
                        // Every action's subreport gets the same PeriodList instance built before
                        // the loop.
                        r.TimeLinePeriods = timeLinePeriods;

						bReturn = r.CreateReport(WorkingProject, ref rsErr);
						if (bReturn) {
							AddSubReportToBand(oDetailReport).ReportSource = r;
						}
					}
				}
			}
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
			return bReturn;
		}

        /// <summary>
        /// Subreport für die QQS-Liste der aktuellen Periode einfügen
        /// </summary>
        private bool InsertQQSListSubReport(DetailReportBand oDetailReport,
            StringCollection aHiddenElements, ref string rsErr)
        {
            bool bReturn = true;
            // The counter is local and starts at 0. Unlike the chart methods, this count is not
            // shared with the caller.
            int iNumberOfElements = 0;
            try
            {
                QQSListSubReport r = new QQSListSubReport();
                r.ShowAsContent();

                r.Interpretation = WorkingProject.CurrentPeriod.InterpretationQQSList;
                bReturn = r.CreateReport(WorkingProject, null, ref iNumberOfElements, ref rsErr);
                // Both a failed CreateReport and an empty list hide the band. For example,
                // CreateReport returning true with iNumberOfElements still 0 makes the band
                // invisible and adds Strings.QQSList. The interpretation text plays no part in
                // this decision.
                if (bReturn && iNumberOfElements > 0)
                {
                    AddSubReportToBand(oDetailReport).ReportSource = r;
                }
                else {
                    oDetailReport.Visible = false;
                    aHiddenElements.Add(Strings.QQSList);
                }
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
            return bReturn;
        }

        /// <summary>
        /// Subreport für die Impact-Liste der aktuellen Periode einfügen
        /// </summary>
        private bool InsertImpactListSubReport(DetailReportBand oDetailReport,
            StringCollection aHiddenElements, ref string rsErr)
        {
            bool bReturn = true;
            int iNumberOfElements = 0;
            try
            {
                ImpactListSubReport r = new ImpactListSubReport();
                r.ShowAsContent();

                r.Interpretation = WorkingProject.CurrentPeriod.InterpretationImpactList;
                bReturn = r.CreateReport(WorkingProject, null, ref iNumberOfElements, ref rsErr);
                // Same rule as the QQS list: the impact list is shown only if CreateReport
                // succeeds and reports at least one element; otherwise Strings.ImpactList is
                // recorded as hidden.
                if (bReturn && iNumberOfElements > 0)
                {
                    AddSubReportToBand(oDetailReport).ReportSource = r;
                }
                else {
                    oDetailReport.Visible = false;
                    aHiddenElements.Add(Strings.ImpactList);
                }
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
            return bReturn;
        }
        /// <summary>
        /// Einen Subreport für den TimeLine-Chart der Faktoren auf den DetailReportBand einfügen,
        /// </summary>	
        private bool InsertTimeLineFactorSubReport(DetailReportBand oDetailReportBand,
            ref int riNumberOfElements, StringCollection aHiddenElements, ref string rsErr)
        {
            bool bReturn = true;
            bool bInterpretation = true;
            // bAdd records whether at least one factor chart was placed. Band visibility is
            // decided once, after the loop, from this flag.
            bool bAdd = false;

            try
            {
                // If WorkingProject or the factor list is null, nothing is added and the band
                // keeps its current visibility, because the !bAdd check sits inside these null
                // checks.
                if (WorkingProject != null) {
                    Data.FactorList oFactors = WorkingProject.FactorsByType(false);
                    if (oFactors != null) {
                        // SortByType2 is called before iterating, so the order it leaves the list
                        // in is the order in which factor charts are appended.
                        oFactors.SortByType2();
                        foreach (Data.Factor oFactor in oFactors) {
                            if (oFactor != null) {
                                Data.FactorExtension oExtension;

                                // Stays empty when the factor has no extension for the current
                                // period, which counts as no interpretation below.
                                Data.FString sInterpretation = "";

                                TimeLineChartSubReport r = new TimeLineChartSubReport();
                                // The Factor filter combined with r.Factor makes this chart plot a
                                // single factor. A new subreport is created for each factor.
                                r.TimeLineFilter = CYNOVIO.ChartHelper.TimeLineFilter.Factor;
                                r.ShowAsContent();

                                r.Factor = oFactor;
                                // ExtensionForPeriod may return null, in which case
                                // sInterpretation keeps its empty default.
                                oExtension = oFactor.ExtensionForPeriod(WorkingProject.CurrentPeriod, true);
                                if (oExtension != null) {
                                    sInterpretation = oExtension.InterpretationTimeline;
                                }
                                r.Interpretation = sInterpretation;
                                // The same ref counter is passed to every factor's CreateReport,
                                // so each ReportIsToAdd check sees the value the latest call left
                                // in it.
                                bReturn = r.CreateReport(null, WorkingProject, ref riNumberOfElements, ref rsErr);

                                if (bReturn) {
                                    bInterpretation = !Data.FString.IsNullOrEmpty(sInterpretation);

                                    if (ReportHelper.ReportIsToAdd(riNumberOfElements, bInterpretation)) {
                                        AddSubReportToBand(oDetailReportBand).ReportSource = r;
                                        bAdd = true;
                                    } else {
                                        // Each skipped factor gets its own entry: the
                                        // Strings.TimeLineChartFactor text, a space, the name and
                                        // the logical ID in parentheses. A factor named X with
                                        // LogicalID 7 ends in " X (7)".
                                        aHiddenElements.Add(Strings.TimeLineChartFactor + " " + oFactor.Name + " (" + oFactor.LogicalID + ")");
                                    }
                                }
                            }
                        }

                        // The band is hidden only when no factor chart was added at all, which
                        // includes an empty factor list. Individually skipped factors leave it
                        // visible.
                        if (!bAdd) {
                            oDetailReportBand.Visible = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
            return bReturn;
        }

        /// <summary>
        /// Einen Subreport für den Timeline-Plot der aktuellen Faktortypen einfügen
        /// </summary>
        private bool InsertTimeLineFactorTypeSubReport(DetailReportBand oDetailReportBand,
            ref int riNumberOfElements, StringCollection aHiddenElements, ref string rsErr)
        {
            bool bReturn = true;
            bool bInterpretation = true;
            bool bAdd = false;

            try
            {
                // The five types are processed in this fixed order, which is also the order their
                // charts are appended to the band.
                List<FactorType> aFactorTypes = new List<FactorType>();
                aFactorTypes.Add(FactorType.GE);
                aFactorTypes.Add(FactorType.GP);
                aFactorTypes.Add(FactorType.HK);
                aFactorTypes.Add(FactorType.SK);
                aFactorTypes.Add(FactorType.BK);

                foreach (FactorType eType in aFactorTypes)
                {
                    Data.FString sInterpretation = "";
                    string sFactorType = "";

                    // With no current period, both the interpretation and the label stay empty
                    // strings, yet the chart is still created and checked.
                    if (WorkingProject.CurrentPeriod != null) {
                        switch (eType)
                        {
                            case FactorType.GE:
                                sInterpretation = WorkingProject.CurrentPeriod.InterpretationTimelineGE;
                                sFactorType = Strings.Goal;
                                break;
                            case FactorType.GP:
                                sInterpretation = WorkingProject.CurrentPeriod.InterpretationTimelineGP;
                                sFactorType = Strings.Target;
                                break;
                            case FactorType.HK:
                                sInterpretation = WorkingProject.CurrentPeriod.InterpretationTimelineHK;
                                sFactorType = Strings.Task;
                                break;
                            case FactorType.SK:
                                sInterpretation = WorkingProject.CurrentPeriod.InterpretationTimelineSK;
                                sFactorType = Strings.CopingAction;
                                break;
                            case FactorType.BK:
                                sInterpretation = WorkingProject.CurrentPeriod.InterpretationTimelineBK;
                                sFactorType = Strings.Misc;
                                break;
                        }
                    }

                    TimeLineChartSubReport r = new TimeLineChartSubReport();
                    // The FactorType filter combined with r.FactorType gives one chart per type,
                    // with five subreports in total.
                    r.TimeLineFilter = CYNOVIO.ChartHelper.TimeLineFilter.FactorType;
                    r.ShowAsContent();

                    r.FactorType = eType;
                    r.Interpretation = sInterpretation;
                    bReturn = r.CreateReport(null, WorkingProject, ref riNumberOfElements, ref rsErr);

                    if (bReturn) {
                        bInterpretation = !string.IsNullOrEmpty(sInterpretation);

                        if (ReportHelper.ReportIsToAdd(riNumberOfElements, bInterpretation)) {
                            AddSubReportToBand(oDetailReportBand).ReportSource = r;
                            bAdd = true;
                        } else {
                            // string.Format puts the type's label into
                            // Strings.TimeLineChartFactorType, so each skipped type is listed
                            // separately.
                            aHiddenElements.Add(string.Format(Strings.TimeLineChartFactorType, sFactorType));
                        }
                    }
                }

                // As in the per-factor method, the band disappears only if none of the five charts
                // was added.
                if (!bAdd) {
                    oDetailReportBand.Visible = false;
                }
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
            return bReturn;
        }

        /// <summary>
        /// Einen Subreport für den Timeline-Plot der aktuellen Faktortypen insgesamt einfügen
        /// </summary>
        private bool InsertTimeLineFactorTypesSubReport(DetailReportBand oDetailReportBand,
            ref int riNumberOfElements, StringCollection aHiddenElements, ref string rsErr)
        {
            bool bReturn = true;
            bool bInterpretation = true;
            // Declared before the try block with an empty default, which is kept when there is no
            // current period.
            Data.FString sInterpretation = "";

            try
            {
                TimeLineChartSubReport r = new TimeLineChartSubReport();
                // The FactorTypes filter builds a single chart covering all types together, unlike
                // the per-type method, which builds five.
                r.TimeLineFilter = CYNOVIO.ChartHelper.TimeLineFilter.FactorTypes;
                r.ShowAsContent();

                if (WorkingProject.CurrentPeriod != null) {
                    sInterpretation = WorkingProject.CurrentPeriod.InterpretationTimelineAllFactorTypes;
                }
                r.Interpretation = sInterpretation;
                bReturn = r.CreateReport(null, WorkingProject, ref riNumberOfElements, ref rsErr);
                if (bReturn) {
                    bInterpretation = !Data.FString.IsNullOrEmpty(sInterpretation);

                    // Because there is only one chart, a negative ReportIsToAdd result hides the
                    // band directly.
                    if (ReportHelper.ReportIsToAdd(riNumberOfElements, bInterpretation)) {
                        AddSubReportToBand(oDetailReportBand).ReportSource = r;
                    } else {
                        oDetailReportBand.Visible = false;
                        aHiddenElements.Add(Strings.TimeLineChartFactorTypes);
                    }
                }
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
            return bReturn;
        }

        /// <summary>
        /// Subreport mit allen Indikatoren des Projektes einfügen
        /// </summary>
        private bool InsertIndicatorsSubReport(DetailReportBand oDetailReport, ref string rsErr)
        {
            bool bReturn = true;
            try
            {
                IndicatorSubReport r = new IndicatorSubReport();
                r.ShowAsContent();

                // No counter is passed, so the indicator list is added whenever CreateReport
                // succeeds, even if it has no rows.
                bReturn = r.CreateReport(WorkingProject, ref rsErr);
                if (bReturn) {
                    AddSubReportToBand(oDetailReport).ReportSource = r;
                }
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
            return bReturn;
        }

        /// <summary>
        /// Subreports für jede Sitzung in der aktuellen Periode einfügen
        /// </summary>
        private bool InsertProcessDocumentationSubReport(DetailReportBand oDetailReportBand, ref string rsErr)
        {
            bool bReturn = true;
            try
            {
                // With no project or no current period, nothing is added and the band keeps its
                // visibility.
                if (WorkingProject != null && WorkingProject.CurrentPeriod != null)
                {
                    List<Session> aSessions = WorkingProject.CurrentPeriod.Sessions;
                    // The band is hidden only when the session list is null or empty. Otherwise
                    // one subreport per session is appended in list order.
                    if (aSessions != null && aSessions.Count > 0)
                    {
                        foreach (Session oSession in aSessions) {
                            ProcessDocumentationSubReport r = new ProcessDocumentationSubReport();
                            // CreateReport receives only the error string, so the session must be
                            // assigned before it runs.
                            r.Session = oSession;
                            r.ShowAsContent();
                            bReturn = r.CreateReport(ref rsErr);
                            if (bReturn) {
                                AddSubReportToBand(oDetailReportBand).ReportSource = r;
                            }
                        }
                    }
                    else {
                        oDetailReportBand.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
            return bReturn;
        }

        /// <summary>
        /// Like the QQS list, the band is hidden on failure or a zero count. Since there is no
        /// aHiddenElements parameter, nothing is recorded for the caller.
        /// </summary>
        private bool InsertRuleDeviationsSubReport(DetailReportBand oDetailReportBand, ref string rsErr)
        {
            bool bReturn = true;
            int iNumberOfElements = 0;
            try
            {
                // With no project, nothing is created and the band keeps its visibility.
                if (WorkingProject != null) {
                    RuleDeviationsSubReport r = new RuleDeviationsSubReport();
                    r.ShowAsContent();
                    bReturn = r.CreateReport(WorkingProject, ref iNumberOfElements, ref rsErr);
                    if (bReturn && iNumberOfElements > 0) {
                        AddSubReportToBand(oDetailReportBand).ReportSource = r;
                    }
                    else {
                        oDetailReportBand.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
            return bReturn;
        }

		/// <summary>
		/// Den je nach Faktortyp passenden Einleitungstext liefern
		/// </summary>
		private CYNOVIO.Data.FString GetIntroText(CYNOVIO.Data.Project oProject, CYNOVIO.Data.FactorType eFactorType)
		{
		    // The result stays empty when there is no current period or the type matches none of
		    // the five cases.
		    CYNOVIO.Data.FString sReturn = "";
			try
			{
				if (oProject.CurrentPeriod != null)
				{
					switch (eFactorType)
					{
						case CYNOVIO.Data.FactorType.BK:
							sReturn = oProject.CurrentPeriod.IntroductionBK;
							break;
						case CYNOVIO.Data.FactorType.HK:
							sReturn = oProject.CurrentPeriod.IntroductionHK;
							break;
						case CYNOVIO.Data.FactorType.SK:
							sReturn = oProject.CurrentPeriod.IntroductionSK;
							break;
						case CYNOVIO.Data.FactorType.GP:
							sReturn = oProject.CurrentPeriod.IntroductionGP;
							break;
						case CYNOVIO.Data.FactorType.GE:
							sReturn = oProject.CurrentPeriod.IntroductionGE;
							break;
					}
				}

			}
			catch (Exception ex)
			{
				// A null oProject throws when CurrentPeriod is accessed. The exception is logged
				// here and an empty text is returned.
				sReturn = "";
				WELVAVEX.Configuration.Log.LogException(ex);

			}
			return sReturn;
		}

        /// <summary>
        /// Prüfen, ob es für den QQS-Balken einen Interpretationstext gibt.
        /// </summary>
        private bool QQSBarChartHasInterpretation(CYNOVIO.Data.Project oWorkingProject, CYNOVIO.Data.FactorType eType)
        {
            // There is no try block: a null project, a missing current period or an unmatched type
            // all return false.
            bool bReturn = false;
            if (oWorkingProject != null && oWorkingProject.CurrentPeriod != null)
            {
                switch (eType)
                {
                    case CYNOVIO.Data.FactorType.BK:
                        // Each case checks that type's own QQS bar chart interpretation, and both
                        // null and empty count as missing.
                        bReturn = !(string.IsNullOrEmpty(oWorkingProject.CurrentPeriod.InterpretationQQSBarChartBK));
                        break;
                    case CYNOVIO.Data.FactorType.HK:
                        bReturn = !(string.IsNullOrEmpty(oWorkingProject.CurrentPeriod.InterpretationQQSBarChartHK));
                        break;
                    case CYNOVIO.Data.FactorType.SK:
                        bReturn = !(string.IsNullOrEmpty(oWorkingProject.CurrentPeriod.InterpretationQQSBarChartSK));
                        break;
                    case CYNOVIO.Data.FactorType.GE:
                        bReturn = !(string.IsNullOrEmpty(oWorkingProject.CurrentPeriod.InterpretationQQSBarChartGE));
                        break;
                    case CYNOVIO.Data.FactorType.GP:
                        bReturn = !(string.IsNullOrEmpty(oWorkingProject.CurrentPeriod.InterpretationQQSBarChartGP));
                        break;
                }
            }
            return bReturn;
        }

		/// <summary>
		/// Fügt den angegebenen DetailReportBand einen weiteren DetailBand hinzu,
		/// der  den übergebenen Report als Subreport enthält
		/// </summary>
		/// <returns>XRSubreport, in dem der SubReport angezeigt wird</returns>
		private XRSubreport AddSubReportToBand(DetailReportBand oSourceDetailReportBand)
		{
			// Declared outside the try block so that whatever was constructed before an exception
			// can still be returned. The result is null only if creating the XRSubreport itself
			// threw.
			XRSubreport xrSubReport1 = null;
			DetailBand reportDetailBand2 = null;
			DetailReportBand reportDetailReportBand1 = null;

			try
			{
				// Each call builds a fresh chain: the caller's band contains a new
				// DetailReportBand, which contains a DetailBand holding the XRSubreport. Repeated
				// calls on one band stack the subreports in call order.
				xrSubReport1 = new XRSubreport();
				reportDetailReportBand1 = new DetailReportBand();
				reportDetailBand2 = new DetailBand();

				// The subreport sits at the top-left corner of its own detail band.
				xrSubReport1.Location = new System.Drawing.Point(0, 0);

				// reportDetailBand2 -- Details
				reportDetailBand2.Controls.Add(xrSubReport1);

				// reportDetailReportBand1
				reportDetailReportBand1.Bands.AddRange(new Band[] { reportDetailBand2 });

				// Only this step attaches the new chain to the caller's band. If an earlier step
				// throws, the returned XRSubreport is not part of the report.
				oSourceDetailReportBand.Bands.AddRange(new Band[] { reportDetailReportBand1 });
			}
			catch (Exception ex)
			{
				WELVAVEX.Configuration.Log.LogException(ex);
			}


			// SubReport im DetailBand anzeigen
			return xrSubReport1;
		}
	}

}
