/*
 * Builds a printable report from a single chart control or a single project view by placing
 * matching sub-report objects into this report template. CreateReport switches on the requested
 * report type and reads optional arguments from the params array by position. It lets each
 * sub-report fill itself from WorkingProject, then attaches it either through AddNewSubReport or
 * directly through AddEmptySubReport. Chart sections that ReportHelper.ReportIsToAdd rejects are
 * named in the hidden-elements collection instead. The method returns how many sections were
 * attached and reports errors through the ref string.
 */
using System;
using DevExpress.XtraReports.UI;

namespace CYNOVIO.Reports
{
    /// <summary>
    /// Summary description for SingleReport.
    /// </summary>
    public class SingleReport : CYNOVIO.Reports.ReportTemplate
    {
        #region -    Declarations   -

        /// <summary>
        /// Designer component container, released in Dispose only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion //-    Declarations   -

        #region -    Constructors   -
        /// <summary>
        /// Parameterless constructor for the report designer; it runs InitializeComponent, which
        /// sets the report's Version property inside a BeginInit/EndInit pair.
        /// </summary>
        public SingleReport() : base()
        {
            //
            // Required for Win Form Designer support
            //
            InitializeComponent();
        }
        /// <summary>
        /// Constructor used when building a report for a project; the project goes to the base
        /// template and is also stored in WorkingProject.
        /// </summary>
        public SingleReport(CYNOVIO.Data.Project oWorkingProject)
            : base(oWorkingProject)
        {
            // CreateReport reads every data source, the current period and each interpretation
            // text through WorkingProject, so it must refer to the project passed in here.
            WorkingProject = oWorkingProject;
        }

        #endregion //-    Constructors   -

        #region -    Overrides   -

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed resources are released only on an explicit Dispose; on the finalizer path,
            // where disposing is false, only the base cleanup runs.
            if( disposing )
            {
                if(components != null)
                {
                    // Disposing the container also disposes every component registered in it.
                    components.Dispose();
                }
            }
            // The base template's cleanup runs in every case, after the local container has been
            // handled.
            base.Dispose( disposing );
        }

        #endregion //-    Overrides   -

        #region -    Methods   -

        /// <summary>
        /// Erstellen des Basis-Repors und einfüegen der Sub-Reports für einzelne Auswertungen
        /// </summary>
        /// <param name="eReportType">Report type to be created</param>
        public int CreateReport(eReportType eReportType, ref string rsErr, System.Collections.Specialized.StringCollection aHiddenElements = null, params object[] values)
        {
            // Result is the count of sections attached; 0 means nothing was attached or an
            // exception occurred. bHasInterpretation is recomputed from the interpretation of the
            // sub-report just built, right before each AddNewSubReport call, and is passed on to
            // ReportHelper.ReportIsToAdd.
            bool bHasInterpretation = false;
            // Typed chart references are set by the cast in whichever branch matches the control
            // in values[0]; at most one of them is assigned per call, and all stay null for
            // non-chart report types.
            CYNOVIO.Charts.QQSPortfolioChart oQQSPortfolioChart = null;
            CYNOVIO.Charts.PotentialChart oPotentialChart = null;
            CYNOVIO.Charts.QQSProfileChart oQQSProfileChart = null;
            CYNOVIO.Charts.QQSBarChart oQQSBarChart = null;
            CYNOVIO.Charts.PotentialPortfolioChart oPotentialPortfolioChart = null;
            CYNOVIO.Charts.TimeLineChart oTimeLineChart = null;
            CYNOVIO.Charts.SensitivityChart oSensitivityChart = null;
            CYNOVIO.VisualNet.VisualNetControl oImpactNet = null;
            // iNumberOfElements is shared by every sub-report built in one call: each CreateReport
            // receives it by ref, and whatever value it leaves is what the next AddNewSubReport or
            // list-report check sees.
            int iNumberOfElements = 0;
            // iCounter is incremented once for each attached section and is the method's return
            // value.
            int iCounter = 0;

            // A missing collection is replaced by a new local one, so later Add calls never meet
            // null. Entries written to that local collection are lost on return, so a caller that
            // needs the names of rejected sections must pass its own collection.
            if (aHiddenElements == null)
            {
                // Created here only when the caller passed nothing.
                aHiddenElements = new System.Collections.Specialized.StringCollection();
            }

            // Any exception thrown inside ends in the catch block, which resets the count to 0.
            // This includes invalid direct casts of params entries and reading an interpretation
            // while CurrentPeriod is null.
            try
            {
                #region progress display
                // Starts the progress display before any work is done. This method finishes it
                // only when the count is 0 or an exception occurred.
                RaiseStartProgressDisplay(cs40.S40916, cs40.S40917);
                #endregion //progress display

                // Each case builds its sub-report or sub-reports and increments iCounter once for
                // each attached section. A report type that is not listed falls to the default
                // case and yields 0.
                switch (eReportType)
                {
                    #region ========== CHARTS OR IMPACTNET ==========
                    // The chart and impact-net types share one branch. The section that gets built
                    // depends on the runtime type of values[0], not on which of the two enum
                    // values was passed.
                    case eReportType.ChartReport:
                    case eReportType.ImpactNetReport:
                        #region chart report init
                        // Holds the control to render; it stays null when no suitable argument was
                        // given.
                        System.Windows.Forms.Control oSingleChartControl = null;
                        if ((values != null) && (values.Length > 0))
                        {
                            // The as-cast gives null for a missing entry or for an object that is
                            // not a Control. In that case the whole chart branch is skipped and
                            // the count stays 0.
                            oSingleChartControl = values[0] as System.Windows.Forms.Control;
                        }
                        #endregion //chart report init
                        // Without a control, nothing is built and the progress display is finished
                        // after the switch.
                        if (oSingleChartControl != null)
                        {
                            #region ==========  POTENTIALPORTFOLIOCHART ==========
                            // The type tests run in this order and the first match wins; the order
                            // matters only where one chart class derives from another.
                            if (oSingleChartControl is CYNOVIO.Charts.PotentialPortfolioChart)
                            {
                                #region progress display
                                // Updates the progress caption before the sub-report is built, so
                                // the caption names the chart being processed.
                                RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40080 + "...");
                                #endregion //progress display
                                #region create portfolio chart subreport
                                // Single-section chart pattern, repeated below: set Interpretation
                                // from the current period, let CreateReport fill the sub-report
                                // from the chart and project, then attach it through
                                // AddNewSubReport.
                                PotentialPortfolioChartSubReport oPotentialPortfolioChartSubReport = new PotentialPortfolioChartSubReport();
                                // The cast is known to succeed because the is-test above matched.
                                oPotentialPortfolioChart = (CYNOVIO.Charts.PotentialPortfolioChart)oSingleChartControl;
                                oPotentialPortfolioChartSubReport.Interpretation = WorkingProject.CurrentPeriod.InterpretationPotentialPortfolio;
                                // When CreateReport returns false, nothing is attached and nothing
                                // is added to aHiddenElements; any text it wrote stays in rsErr.
                                if (oPotentialPortfolioChartSubReport.CreateReport(oPotentialPortfolioChart, WorkingProject, ref iNumberOfElements, ref rsErr))
                                {
                                    // The interpretation is converted to string with an explicit
                                    // cast before the check, so null and "" both count as having
                                    // no interpretation.
                                    bHasInterpretation = !string.IsNullOrEmpty((string)WorkingProject.CurrentPeriod.InterpretationPotentialPortfolio);
                                    // AddNewSubReport returns false when
                                    // ReportHelper.ReportIsToAdd rejects the section or when
                                    // attaching throws. Either way the section is not counted and
                                    // its title goes to the hidden list.
                                    if ((AddNewSubReport(oPotentialPortfolioChartSubReport, iNumberOfElements, bHasInterpretation)) == true)
                                    {
                                        iCounter++;
                                    }
                                    else
                                    {
                                        // Records the rejected section under its display title in
                                        // the hidden-elements collection.
                                        aHiddenElements.Add(Strings.PotentialPortfolioChart);
                                    }
                                }
                                #endregion //create report
                            }
                            #endregion //potentialportfoliochart
                            #region ==========  QQSPORTFOLIOCHART ==========
                            else if (oSingleChartControl is CYNOVIO.Charts.QQSPortfolioChart)
                            {
                                #region progress display
                                // Same flow as the potential portfolio branch, using the QQS
                                // portfolio interpretation and title.
                                RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40077 + "...");
                                #endregion //progress display
                                #region create portfolio chart subreport
                                QQSPortfolioChartSubReport oPortfolioSubReport = new QQSPortfolioChartSubReport();
                                oQQSPortfolioChart = (CYNOVIO.Charts.QQSPortfolioChart)oSingleChartControl;
                                // The interpretation is handed to the sub-report before
                                // CreateReport runs, so the text is available while the section is
                                // filled.
                                oPortfolioSubReport.Interpretation = WorkingProject.CurrentPeriod.InterpretationQQSPortfolio;
                                if (oPortfolioSubReport.CreateReport(oQQSPortfolioChart, WorkingProject, ref iNumberOfElements, ref rsErr))
                                {
                                    bHasInterpretation = !string.IsNullOrEmpty((string)WorkingProject.CurrentPeriod.InterpretationQQSPortfolio);
                                    if ((AddNewSubReport(oPortfolioSubReport, iNumberOfElements, bHasInterpretation)) == true)
                                    {
                                        iCounter++;
                                    }
                                    else
                                    {
                                        // Title recorded when the QQS portfolio section is
                                        // rejected.
                                        aHiddenElements.Add(Strings.PortfolioChart);
                                    }
                                }
                                #endregion //create report
                            }
                            #endregion //qqsportfoliochart
                            #region ==========  POTENTIALCHART ==========
                            else if (oSingleChartControl is CYNOVIO.Charts.PotentialChart)
                            {
                                #region progress display
                                // Potential chart branch; same single-section flow with its own
                                // interpretation field.
                                RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40079 + "...");
                                #endregion //progress display
                                #region create potential chart subreport
                                PotentialChartSubReport oPotentialChartSubReport = new PotentialChartSubReport();
                                oPotentialChart = (CYNOVIO.Charts.PotentialChart)oSingleChartControl;
                                oPotentialChartSubReport.Interpretation = WorkingProject.CurrentPeriod.InterpretationPotentialChart;
                                if (oPotentialChartSubReport.CreateReport(oPotentialChart, WorkingProject, ref iNumberOfElements, ref rsErr))
                                {
                                    // Re-reads the same period field that was assigned to the
                                    // sub-report above.
                                    bHasInterpretation = !string.IsNullOrEmpty((string)WorkingProject.CurrentPeriod.InterpretationPotentialChart);
                                    if ((AddNewSubReport(oPotentialChartSubReport, iNumberOfElements, bHasInterpretation)) == true)
                                    {
                                        iCounter++;
                                    }
                                    else
                                    {
                                        // Title recorded when the potential chart section is
                                        // rejected.
                                        aHiddenElements.Add(Strings.PotentialChart);
                                    }
                                }
                                #endregion //create report
                            }
                            #endregion //potentialchart
                            #region ==========  QQSBARCHART ==========
                            else if (oSingleChartControl is CYNOVIO.Charts.QQSBarChart)
                            {
                                #region progress display
                                // The bar chart yields one section for each factor type, all
                                // rendered from the same control.
                                RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40926 + "...");
                                #endregion //progress display
                                #region create bar chart subreport
                                oQQSBarChart = (CYNOVIO.Charts.QQSBarChart)oSingleChartControl;
                                // Factor types to report, in processing order; the list order
                                // decides the order of the sections.
                                System.Collections.Generic.List<CYNOVIO.Data.FactorType> aFactorTypes = null;
                                string sChartTitle = "";
                                string sInterpretation = "";
                                // A second params entry narrows the output to that one factor
                                // type. It is unboxed with a direct cast, so a value that is not a
                                // FactorType throws InvalidCastException and the call returns 0
                                // through the catch.
                                if ((values != null) && (values.Length > 1))
                                {
                                    aFactorTypes = new System.Collections.Generic.List<CYNOVIO.Data.FactorType>() { (CYNOVIO.Data.FactorType)values[1] } ;
                                }
                                else
                                {
                                    // Without that entry, all five types are processed in this
                                    // order, so a run in which every section is accepted attaches
                                    // five sections and contributes 5 to the count.
                                    aFactorTypes = new System.Collections.Generic.List<CYNOVIO.Data.FactorType>() { CYNOVIO.Data.FactorType.GE, CYNOVIO.Data.FactorType.GP, CYNOVIO.Data.FactorType.HK, CYNOVIO.Data.FactorType.SK, CYNOVIO.Data.FactorType.BK };
                                }
                                if (aFactorTypes != null)
                                {
                                    foreach (CYNOVIO.Data.FactorType efType in aFactorTypes)
                                    {
                                        // A new sub-report object is created for each factor type
                                        // because each one becomes a separate section of this
                                        // report.
                                        QQSBarChartSubReport oQQSBarChartSubReport = new QQSBarChartSubReport();
                                        // EFType is set before CreateReport so the sub-report is
                                        // filled for that factor type.
                                        oQQSBarChartSubReport.EFType = efType;
                                        if (oQQSBarChartSubReport.CreateReport(oQQSBarChart, WorkingProject, ref iNumberOfElements, ref rsErr))
                                        {
                                            // Picks the period's interpretation for the factor
                                            // type just rendered, and its hidden-list title:
                                            // Strings.BarChart followed by a per-type text.
                                            switch (efType)
                                            {
                                                case CYNOVIO.Data.FactorType.GP:
                                                    sInterpretation = (string)WorkingProject.CurrentPeriod.InterpretationQQSBarChartGP;
                                                    sChartTitle = Strings.BarChart + cs40.S40052;
                                                    break;
                                                case CYNOVIO.Data.FactorType.GE:
                                                    sInterpretation = (string)WorkingProject.CurrentPeriod.InterpretationQQSBarChartGE;
                                                    sChartTitle = Strings.BarChart + cs40.S40051;
                                                    break;
                                                case CYNOVIO.Data.FactorType.HK:
                                                    sInterpretation = (string)WorkingProject.CurrentPeriod.InterpretationQQSBarChartHK;
                                                    sChartTitle = Strings.BarChart + cs40.S40050;
                                                    break;
                                                case CYNOVIO.Data.FactorType.SK:
                                                    sInterpretation = (string)WorkingProject.CurrentPeriod.InterpretationQQSBarChartSK;
                                                    sChartTitle = Strings.BarChart + cs40.S40049;
                                                    break;
                                                case CYNOVIO.Data.FactorType.BK:
                                                    sInterpretation = (string)WorkingProject.CurrentPeriod.InterpretationQQSBarChartBK;
                                                    sChartTitle = Strings.BarChart + cs40.S40048;
                                                    break;
                                            }
                                            // Each factor type is judged on its own
                                            // interpretation, so one type's section may be
                                            // attached while another's is hidden.
                                            bHasInterpretation = !string.IsNullOrEmpty(sInterpretation);
                                            if ((AddNewSubReport(oQQSBarChartSubReport, iNumberOfElements, bHasInterpretation)) == true)
                                            {
                                                iCounter++;
                                            }
                                            else
                                            {
                                                // Example: with the five default types, if four are
                                                // accepted and SK is rejected, iCounter rises by 4
                                                // and aHiddenElements gains Strings.BarChart +
                                                // cs40.S40049.
                                                aHiddenElements.Add(sChartTitle);
                                            }
                                        }
                                    }
                                }
                                #endregion //create report
                            }
                            #endregion //qqsbarchart
                            #region ==========  QQSPROFILECHART ==========
                            else if (oSingleChartControl is CYNOVIO.Charts.QQSProfileChart)
                            {
                                #region progress display
                                // The profile chart yields three sections from the same control,
                                // for the Quantity, Quality and Systematics dimensions, in that
                                // order.
                                RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40930 + "...");
                                #endregion //progress display
                                #region qn
                                QQSProfileChartSubReport oQQSProfileChartSubReportQn = new QQSProfileChartSubReport();
                                oQQSProfileChart = (CYNOVIO.Charts.QQSProfileChart)oSingleChartControl;
                                // The dimension is written onto the caller's own control before
                                // each CreateReport, so each setting must directly precede its
                                // call. After this branch the control is left on Systematics.
                                oQQSProfileChart.QQSDimension = ChartHelper.QQSDimension.Quantity;
                                oQQSProfileChartSubReportQn.Interpretation = WorkingProject.CurrentPeriod.InterpretationProfileChartQn;
                                // Quantity section; its interpretation comes from
                                // InterpretationProfileChartQn.
                                if (oQQSProfileChartSubReportQn.CreateReport(oQQSProfileChart, WorkingProject, ref iNumberOfElements, ref rsErr))
                                {
                                    bHasInterpretation = !string.IsNullOrEmpty((string)WorkingProject.CurrentPeriod.InterpretationProfileChartQn);
                                    if ((AddNewSubReport(oQQSProfileChartSubReportQn, iNumberOfElements, bHasInterpretation)) == true)
                                    {
                                        iCounter++;
                                    }
                                    else
                                    {
                                        // Hidden title for the quantity section:
                                        // Strings.ProfileChart plus a per-dimension text.
                                        aHiddenElements.Add(Strings.ProfileChart + cs40.S40038);
                                    }
                                }
                                #endregion
                                #region ql
                                // Fresh sub-report for the Quality section. ShowAsContent is
                                // called on it and on the Systematics one, but not on the Quantity
                                // one.
                                QQSProfileChartSubReport oQQSProfileChartSubReportQl = new QQSProfileChartSubReport();
                                oQQSProfileChartSubReportQl.ShowAsContent();
                                oQQSProfileChart.QQSDimension = ChartHelper.QQSDimension.Quality;
                                oQQSProfileChartSubReportQl.Interpretation = WorkingProject.CurrentPeriod.InterpretationProfileChartQl;
                                if (oQQSProfileChartSubReportQl.CreateReport(oQQSProfileChart, WorkingProject, ref iNumberOfElements, ref rsErr))
                                {
                                    bHasInterpretation = !string.IsNullOrEmpty((string)WorkingProject.CurrentPeriod.InterpretationProfileChartQl);
                                    if ((AddNewSubReport(oQQSProfileChartSubReportQl, iNumberOfElements, bHasInterpretation)) == true)
                                    {
                                        iCounter++;
                                    }
                                    else
                                    {
                                        // Example: if Quantity and Systematics are accepted and
                                        // Quality is rejected, this branch adds 2 to iCounter and
                                        // one hidden entry, Strings.ProfileChart + cs40.S40036.
                                        aHiddenElements.Add(Strings.ProfileChart + cs40.S40036);
                                    }
                                }
                                #endregion
                                #region sk
                                QQSProfileChartSubReport oQQSProfileChartSubReportSY = new QQSProfileChartSubReport();
                                oQQSProfileChartSubReportSY.ShowAsContent();
                                // Switching the dimension again makes the third CreateReport work
                                // on the Systematics view of the same control.
                                oQQSProfileChart.QQSDimension = ChartHelper.QQSDimension.Systematics;
                                oQQSProfileChartSubReportSY.Interpretation = WorkingProject.CurrentPeriod.InterpretationProfileChartSy;
                                if (oQQSProfileChartSubReportSY.CreateReport(oQQSProfileChart, WorkingProject, ref iNumberOfElements, ref rsErr))
                                {
                                    bHasInterpretation = !string.IsNullOrEmpty((string)WorkingProject.CurrentPeriod.InterpretationProfileChartSy);
                                    if ((AddNewSubReport(oQQSProfileChartSubReportSY, iNumberOfElements, bHasInterpretation)) == true)
                                    {
                                        iCounter++;
                                    }
                                    else
                                    {
                                        // Hidden title for the Systematics section.
                                        aHiddenElements.Add(Strings.ProfileChart + cs40.S40034);
                                    }
                                }
                                #endregion
                            }
                            #endregion //qqsprofilechart
                            #region ==========  TIMELINECHART ==========
                            else if (oSingleChartControl is CYNOVIO.Charts.TimeLineChart)
                            {
                                #region init
                                // The sub-report variable and sInterpretation are reused by every
                                // case below. sInterpretation is an FString and is checked with
                                // FString.IsNullOrEmpty.
                                TimeLineChartSubReport oTimeLineChartSubReport = null;
                                CYNOVIO.Data.FString sInterpretation = (CYNOVIO.Data.FString)"";
                                #endregion //init
                                #region timeline chart
                                oTimeLineChart = (CYNOVIO.Charts.TimeLineChart)oSingleChartControl;
                                // The filter set on the chart control chooses between one section
                                // per factor, one per factor type, or one section for all factor
                                // types. Any other filter value attaches nothing.
                                ChartHelper.TimeLineFilter eTimeLineFilter = oTimeLineChart.TimeLineFilter;
                                switch(eTimeLineFilter)
                                {
                                    case ChartHelper.TimeLineFilter.Factor:
                                        #region progress display
                                        RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40937 + "...");
                                        #endregion
                                        CYNOVIO.Data.FactorList oFactorList = null;
                                        // A second params entry limits the output to one factor.
                                        // The as-cast gives null for an object of another type;
                                        // that null list entry is then skipped inside the loop,
                                        // giving no section.
                                        if ((values != null) && (values.Length > 1))
                                        {
                                            oFactorList = new CYNOVIO.Data.FactorList() { values[1] as CYNOVIO.Data.Factor };
                                        }
                                        else
                                        {
                                            // Otherwise every factor returned by
                                            // FactorsByType(false) is reported.
                                            oFactorList = this.WorkingProject.FactorsByType(false);
                                        }
                                        // A null list attaches nothing for this filter.
                                        if (oFactorList != null)
                                        {
                                            // Sorting with SortByType2 before the loop fixes the
                                            // order in which factor sections appear.
                                            oFactorList.SortByType2();
                                            foreach (CYNOVIO.Data.Factor oFactor in oFactorList)
                                            {
                                                // Null entries, such as one from a failed cast of
                                                // values[1], are skipped without a hidden-list
                                                // entry.
                                                if (oFactor != null)
                                                {
                                                    // Reset for each factor, so a factor without an
                                                    // extension for the current period does not inherit
                                                    // the previous factor's interpretation.
                                                    sInterpretation = (CYNOVIO.Data.FString)"";
                                                    oTimeLineChartSubReport = new TimeLineChartSubReport();
                                                    oTimeLineChartSubReport.TimeLineFilter = ChartHelper.TimeLineFilter.Factor;
                                                    oTimeLineChartSubReport.Factor = oFactor;
                                                    // The interpretation comes from the factor's
                                                    // extension for the current period; when no
                                                    // extension is returned, the empty FString set above
                                                    // is used.
                                                    CYNOVIO.Data.FactorExtension oFactorExtension = oFactor.ExtensionForPeriod(this.WorkingProject.CurrentPeriod, true);
                                                    if (oFactorExtension != null)
                                                    {
                                                        sInterpretation = oFactorExtension.InterpretationTimeline;
                                                    }
                                                    // The sub-report is configured with filter, factor
                                                    // and interpretation before CreateReport fills it.
                                                    oTimeLineChartSubReport.Interpretation = sInterpretation;
                                                    if (oTimeLineChartSubReport.CreateReport(oTimeLineChart, this.WorkingProject, ref iNumberOfElements, ref rsErr))
                                                    {
                                                        bHasInterpretation = ! CYNOVIO.Data.FString.IsNullOrEmpty(sInterpretation);
                                                        if ((AddNewSubReport(oTimeLineChartSubReport, iNumberOfElements, bHasInterpretation)) == true)
                                                        {
                                                            iCounter++;
                                                        }
                                                        else
                                                        {
                                                            // The hidden title names the factor; for example, a
                                                            // factor named Sales with LogicalID F3 gives
                                                            // Strings.TimeLineChartFactor + " Sales (F3)".
                                                            aHiddenElements.Add(Strings.TimeLineChartFactor + " " + oFactor.Name + " (" + oFactor.LogicalID + ")");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    case ChartHelper.TimeLineFilter.FactorType:
                                        #region progress display
                                        // Factor-type timeline: one section per type, with the
                                        // same values[1] convention as the bar chart.
                                        RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40938 + "...");
                                        #endregion
                                        System.Collections.Generic.List<CYNOVIO.Data.FactorType> aFactorType = null;
                                        // values[1] is unboxed directly and narrows the output to
                                        // one type; otherwise the five types are processed in the
                                        // listed order.
                                        if ((values != null) && (values.Length > 1))
                                        {
                                            aFactorType = new System.Collections.Generic.List<CYNOVIO.Data.FactorType>() { (CYNOVIO.Data.FactorType)values[1] };
                                        }
                                        else
                                        {
                                            aFactorType = new System.Collections.Generic.List<CYNOVIO.Data.FactorType>() { CYNOVIO.Data.FactorType.GE,
                                                                                                 CYNOVIO.Data.FactorType.GP,
                                                                                                 CYNOVIO.Data.FactorType.HK,
                                                                                                 CYNOVIO.Data.FactorType.SK,
                                                                                                 CYNOVIO.Data.FactorType.BK };
                                        }
                                        if (aFactorType != null)
                                        {
                                            foreach (CYNOVIO.Data.FactorType eFactorType in aFactorType)
                                            {
                                                // Reset for each type, so the translated name is
                                                // empty when there is no current period.
                                                string sTranslatedFactorType = "";
                                                // The interpretation and translated type name are
                                                // looked up only when a current period exists.
                                                if (this.WorkingProject.CurrentPeriod != null)
                                                {
                                                    switch (eFactorType)
                                                    {
                                                        case CYNOVIO.Data.FactorType.GE:
                                                            sInterpretation = this.WorkingProject.CurrentPeriod.InterpretationTimelineGE;
                                                            sTranslatedFactorType = cs40.S40086;
                                                            break;
                                                        case CYNOVIO.Data.FactorType.GP:
                                                            sInterpretation = this.WorkingProject.CurrentPeriod.InterpretationTimelineGP;
                                                            sTranslatedFactorType = cs40.S40087;
                                                            break;
                                                        case CYNOVIO.Data.FactorType.HK:
                                                            sInterpretation = this.WorkingProject.CurrentPeriod.InterpretationTimelineHK;
                                                            sTranslatedFactorType = cs40.S40088;
                                                            break;
                                                        case CYNOVIO.Data.FactorType.SK:
                                                            sInterpretation = this.WorkingProject.CurrentPeriod.InterpretationTimelineSK;
                                                            sTranslatedFactorType = cs40.S40089;
                                                            break;
                                                        case CYNOVIO.Data.FactorType.BK:
                                                            sInterpretation = this.WorkingProject.CurrentPeriod.InterpretationTimelineBK;
                                                            sTranslatedFactorType = cs40.S40085;
                                                            break;
                                                    }
                                                }
                                                // One sub-report per factor type, configured with
                                                // filter and type before CreateReport.
                                                oTimeLineChartSubReport = new TimeLineChartSubReport();
                                                oTimeLineChartSubReport.TimeLineFilter = ChartHelper.TimeLineFilter.FactorType;
                                                oTimeLineChartSubReport.FactorType = eFactorType;
                                                oTimeLineChartSubReport.Interpretation = sInterpretation;
                                                if (oTimeLineChartSubReport.CreateReport(oTimeLineChart, this.WorkingProject, ref iNumberOfElements, ref rsErr))
                                                {
                                                    // The section counts as having an interpretation
                                                    // only when the FString for this type is neither
                                                    // null nor empty.
                                                    bHasInterpretation = ! CYNOVIO.Data.FString.IsNullOrEmpty(sInterpretation);
                                                    if ((AddNewSubReport(oTimeLineChartSubReport, iNumberOfElements, bHasInterpretation)) == true)
                                                    {
                                                        iCounter++;
                                                    }
                                                    else
                                                    {
                                                        // The hidden title inserts the translated type name
                                                        // into the Strings.TimeLineChartFactorType format
                                                        // string at its placeholder.
                                                        aHiddenElements.Add(string.Format(Strings.TimeLineChartFactorType, sTranslatedFactorType));
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    case ChartHelper.TimeLineFilter.FactorTypes:
                                        #region progress display
                                        // Single-section case: all factor types share one
                                        // timeline, so at most one section is attached here.
                                        RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40939 + "...");
                                        #endregion
                                        oTimeLineChartSubReport = new TimeLineChartSubReport();
                                        oTimeLineChartSubReport.TimeLineFilter = ChartHelper.TimeLineFilter.FactorTypes;
                                        if (this.WorkingProject.CurrentPeriod != null)
                                        {
                                            // Without a current period, the interpretation stays
                                            // the empty FString set at the start of this branch.
                                            sInterpretation = this.WorkingProject.CurrentPeriod.InterpretationTimelineAllFactorTypes;
                                        }
                                        oTimeLineChartSubReport.Interpretation = sInterpretation;
                                        if (oTimeLineChartSubReport.CreateReport(oTimeLineChart, this.WorkingProject, ref iNumberOfElements, ref rsErr))
                                        {
                                            bHasInterpretation = ! CYNOVIO.Data.FString.IsNullOrEmpty(sInterpretation);
                                            if ((AddNewSubReport(oTimeLineChartSubReport, iNumberOfElements, bHasInterpretation)) == true)
                                            {
                                                iCounter++;
                                            }
                                            else
                                            {
                                                // Title recorded when the all-types timeline section
                                                // is rejected.
                                                aHiddenElements.Add(Strings.TimeLineChartFactorTypes);
                                            }
                                        }
                                        break;
                                }
                                #endregion //timeline chart
                            }
                            #endregion //timelinechart
                            #region ==========  SENSITIVITYCHART ==========
                            else if (oSingleChartControl is CYNOVIO.Charts.SensitivityChart)
                            {
                                #region progress display
                                // Sensitivity chart branch; same single-section flow as the
                                // portfolio charts.
                                RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40911 + "...");
                                #endregion //progress display
                                #region create sensitivity chart subreport
                                SensitivityChartSubReport oSensitivityChartSubReport = new SensitivityChartSubReport();
                                oSensitivityChart = (CYNOVIO.Charts.SensitivityChart)oSingleChartControl;
                                oSensitivityChartSubReport.Interpretation = WorkingProject.CurrentPeriod.InterpretationSensitivityChart;
                                if (oSensitivityChartSubReport.CreateReport(oSensitivityChart, WorkingProject, ref iNumberOfElements, ref rsErr))
                                {
                                    // Checks the same period field that was assigned to the
                                    // sub-report's Interpretation above.
                                    bHasInterpretation = !string.IsNullOrEmpty((string)WorkingProject.CurrentPeriod.InterpretationSensitivityChart);
                                    if ((AddNewSubReport(oSensitivityChartSubReport, iNumberOfElements, bHasInterpretation)) == true)
                                    {
                                        iCounter++;
                                    }
                                    else
                                    {
                                        // Title recorded when the sensitivity section is rejected.
                                        aHiddenElements.Add(Strings.SensitivityChart);
                                    }
                                }
                                #endregion //create report
                            }
                            #endregion //sensitivitychart
                            #region ==========  IMPACTNET ==========
                            else if (oSingleChartControl is CYNOVIO.VisualNet.VisualNetControl)
                            {
                                #region progress display
                                RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40081 + "...");
                                #endregion //progress display
                                #region create impact net subreport
                                // The impact net is a VisualNetControl rather than a chart class,
                                // but it follows the same single-section flow.
                                oImpactNet = (CYNOVIO.VisualNet.VisualNetControl)oSingleChartControl;
                                // This sub-report receives the project both in its constructor and
                                // again in CreateReport.
                                ImpactNetSubReport oImpactNetSubReport = new ImpactNetSubReport(this.WorkingProject);
                                oImpactNetSubReport.Interpretation = WorkingProject.CurrentPeriod.InterpretationImpactNet;
                                if (oImpactNetSubReport.CreateReport(oImpactNet, WorkingProject, ref iNumberOfElements, ref rsErr))
                                {
                                    bHasInterpretation = !string.IsNullOrEmpty((string)WorkingProject.CurrentPeriod.InterpretationImpactNet);
                                    if ((AddNewSubReport(oImpactNetSubReport, iNumberOfElements, bHasInterpretation)) == true)
                                    {
                                        iCounter++;
                                    }
                                    else
                                    {
                                        // Title recorded when the impact net section is rejected.
                                        aHiddenElements.Add(Strings.ImpactNet);
                                    }
                                }
                                #endregion //create report
                            }
                            #endregion /impactnet
                            else
                            {
                                // A control of any other type yields no section; the count stays
                                // 0, and the progress display is finished after the switch.
                                iCounter = 0;
                            }
                        }
                    break;
                #endregion //charts or impactnet
                    #region ========== ACTION REPORT ==========
                    // Non-chart report types are built from the project alone and attached
                    // directly through AddEmptySubReport, without ReportHelper.ReportIsToAdd or
                    // the hidden list. A section is added whenever its CreateReport returns true.
                    case eReportType.ActionReport:
                        #region progress display
                        RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40932 + "...");
                        #endregion //progress display
                        #region create report
                        bool bShowLessonsLearned = false;
                        if ((values != null) && (values.Length > 0))
                        {
                            // Convert.ToBoolean accepts a bool, a number (non-zero is true) or a
                            // "True"/"False" string, and gives false for null. Any other string
                            // throws FormatException, which ends in the catch.
                            bShowLessonsLearned = Convert.ToBoolean(values[0]);
                        }
                        ActionSubReport oActionSubReport = new ActionSubReport();
                        // The flag is set before CreateReport so it affects how the section is
                        // filled.
                        oActionSubReport.ShowLessonsLearned = bShowLessonsLearned;
                        if (oActionSubReport.CreateReport(this.WorkingProject, ref rsErr))
                        {
                            XtraReport oReport;
                            // The chained assignment stores the sub-report in oReport and sets it
                            // as the ReportSource of the object that AddEmptySubReport returns.
                            this.AddEmptySubReport().ReportSource = oReport = oActionSubReport;
                            if (oReport != null)
                            {
                                iCounter++;
                            }
                        }
                        #endregion //create report
                    break;
                #endregion //Actionreport
                    #region ========== INDICATOR REPORT ==========
                    case eReportType.IndicatorReport:
                    #region progress display
                    // Indicator report; same direct-attach pattern with no extra arguments.
                    RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40940 + "...");
                    #endregion //progress display
                    #region create report
                    IndicatorSubReport oIndicatorSubReport= new IndicatorSubReport();
                    if (oIndicatorSubReport.CreateReport(this.WorkingProject, ref rsErr))
                    {
                        XtraReport oReport;
                        this.AddEmptySubReport().ReportSource = oReport = oIndicatorSubReport;
                        if (oReport != null)
                        {
                            iCounter++;
                        }
                    }
                    #endregion //create report
                    break;
                #endregion //Indicatorreport
                    #region ========== INFLUENCEFACTOR REPORT ==========
                    case eReportType.InfluenceFactorReport:
                    #region progress display
                    // Influence-factor report; same direct-attach pattern with no extra arguments.
                    RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40943 + "...");
                    #endregion //progress display
                    #region create report
                    FactorSubReport oFactorSubReport = new FactorSubReport();
                    if (oFactorSubReport.CreateReport(this.WorkingProject, ref rsErr))
                    {
                        XtraReport oReport;
                        this.AddEmptySubReport().ReportSource = oReport = oFactorSubReport;
                        if (oReport != null)
                        {
                            iCounter++;
                        }
                    }
                    #endregion //create report
                    break;
                #endregion //Influencefactorreport
                    #region ========== INFLUENCEMATRIX REPORT ==========
                    case eReportType.MatrixReport:
                    #region progress display
                    RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40944 + "...");
                    #endregion //progress display
                    #region create report
                    // Delay is the matrix type used when no argument is given. values[0] is
                    // unboxed directly, so a value that cannot be unboxed to MatrixType throws and
                    // the method returns 0.
                    CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType eMatrixType = CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType.Delay;
                    if ((values != null) && (values.Length > 0))
                    {
                        eMatrixType = (CYNOVIO.Controls.InfluenceMatrixHelper.MatrixType)values[0];
                    }
                    // The matrix type is fixed through the constructor, before CreateReport runs.
                    MatrixSubReport oMatrixSubReport = new MatrixSubReport(eMatrixType);
                    if (oMatrixSubReport.CreateReport(this.WorkingProject, ref rsErr))
                    {
                        XtraReport oReport;
                        this.AddEmptySubReport().ReportSource = oReport = oMatrixSubReport;
                        if (oReport != null)
                        {
                            iCounter++;
                        }
                    }
                    #endregion //create report
                    break;
                #endregion //Matrixreport
                    #region ========== QQSREPORT ==========
                    case eReportType.QQSReport:
                    #region progress display
                    // QQS report; same direct-attach pattern with no extra arguments.
                    RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40945 + "...");
                    #endregion //progress display
                    #region create report
                    QQSSubReport oQQSSubReport = new QQSSubReport();
                    if (oQQSSubReport.CreateReport(this.WorkingProject, ref rsErr))
                    {
                        XtraReport oReport;
                        this.AddEmptySubReport().ReportSource = oReport = oQQSSubReport;
                        if (oReport != null)
                        {
                            iCounter++;
                        }
                    }
                    #endregion //create report
                    break;
                #endregion //qqsreport
                    #region ========== SCOPE REPORT ==========
                    case eReportType.ScopeReport:
                    #region progress display
                    // Scope report; same direct-attach pattern with no extra arguments.
                    RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40920 + "...");
                    #endregion //progress display
                    #region create report
                    ScopeSubReport oScopeSubReport = new ScopeSubReport();
                    if (oScopeSubReport.CreateReport(this.WorkingProject, ref rsErr))
                    {
                        XtraReport oReport;
                        this.AddEmptySubReport().ReportSource = oReport = oScopeSubReport;
                        if (oReport != null)
                        {
                            iCounter++;
                        }
                    }
                    #endregion //create report
                    break;
                #endregion //scopereport
                    #region ========== TIMESERIES REPORT ==========
                case eReportType.TimeSeriesReport:
                    #region progress display
                    RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40925 + "...");
                    #endregion //progress display
                    #region create report
                    // values holds up to three positional arguments: a PeriodList, then a QQS
                    // flag, then an indicator flag. Missing trailing entries keep the defaults
                    // null and false.
                    CYNOVIO.Data.PeriodList oTimeLinePeriodList = null;
                    bool bShowQQSData = false;
                    bool bShowIndicatorData = false;
                    if ((values != null) && (values.Length > 0))
                    {
                        // The as-cast leaves the period list null for a mismatched type. The two
                        // flags are unboxed directly, so a non-bool entry throws.
                        oTimeLinePeriodList = values[0] as CYNOVIO.Data.PeriodList;
                    }
                    if ((values != null) && (values.Length > 1))
                    {
                        bShowQQSData = (bool)values[1];
                    }
                    if ((values != null) && (values.Length > 2))
                    {
                        bShowIndicatorData = (bool)values[2];
                    }
                    TimeSeriesSubReport oTimeSeriesSubReport = new TimeSeriesSubReport();
                    // Bookmarks are turned off for this single report. The flags and period list
                    // are all set before CreateReport builds the section.
                    oTimeSeriesSubReport.ShowBookmarks = false;
                    oTimeSeriesSubReport.ShowIndicatorData = bShowIndicatorData;
                    oTimeSeriesSubReport.ShowQQSData = bShowQQSData;
                    oTimeSeriesSubReport.TimeLinePeriods = oTimeLinePeriodList;
                    if (oTimeSeriesSubReport.CreateReport(this.WorkingProject, ref rsErr))
                    {
                        XtraReport oReport;
                        this.AddEmptySubReport().ReportSource = oReport = oTimeSeriesSubReport;
                        if (oReport != null)
                        {
                            iCounter++;
                        }
                    }
                    #endregion //create report
                break;
                #endregion //timeseriesreport
                    #region ========== QQSLIST REPORT ==========
                case eReportType.QQSListReport:
                    #region progress display
                    RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40935 + "...");
                    #endregion //progress display
                    #region create report
                    // List reports take an optional FactorType array from values[0]. The as-cast
                    // gives null for a missing or mismatched entry, and that null is passed on to
                    // CreateReport.
                    CYNOVIO.Data.FactorType[] arrFactorTypes = null;
                    QQSListSubReport oQQSListSubReport = new QQSListSubReport();
                    // The interpretation is assigned before CreateReport, but for list reports it
                    // plays no part in whether the section is attached.
                    oQQSListSubReport.Interpretation = WorkingProject.CurrentPeriod.InterpretationQQSList;
                    if ((values != null) && (values.Length > 0))
                    {
                        arrFactorTypes = values[0] as CYNOVIO.Data.FactorType[];
                    }
                    // Unlike the other direct-attach cases, the section is attached only when
                    // CreateReport succeeds and reports at least one element; a count of 0 leaves
                    // the report empty.
                    if ((oQQSListSubReport.CreateReport(this.WorkingProject, arrFactorTypes, ref iNumberOfElements, ref rsErr)) && (iNumberOfElements > 0))
                    {
                        XtraReport oReport;
                        this.AddEmptySubReport().ReportSource = oReport = oQQSListSubReport;
                        if (oReport != null)
                        {
                            iCounter++;
                        }
                    }
                    #endregion //create report
                break;
                #endregion //QQSListreport
                    #region ========== IMPACTLIST REPORT ==========
                case eReportType.ImpactListReport:
                    #region progress display
                    RaiseUpdateProgressDisplay(cs40.S40916, cs40.S40936 + "...");
                    #endregion //progress display
                    #region create report
                    CYNOVIO.Data.FactorType[] arrFactorTypesImpact = null;
                    ImpactListSubReport oImpactListSubReport = new ImpactListSubReport();
                    // Impact list report; same pattern as the QQS list, with its own
                    // interpretation and factor-type array.
                    oImpactListSubReport.Interpretation = WorkingProject.CurrentPeriod.InterpretationImpactList;
                    if ((values != null) && (values.Length > 0))
                    {
                        arrFactorTypesImpact = values[0] as CYNOVIO.Data.FactorType[];
                    }
                    // Same rule as the QQS list: success alone is not enough, at least one element
                    // must be reported.
                    if ((oImpactListSubReport.CreateReport(this.WorkingProject, arrFactorTypesImpact, ref iNumberOfElements, ref rsErr)) && (iNumberOfElements > 0))
                    {
                        XtraReport oReport;
                        this.AddEmptySubReport().ReportSource = oReport = oImpactListSubReport;
                        if (oReport != null)
                        {
                            iCounter++;
                        }
                    }
                    #endregion //create report
                break;
                #endregion //impactlistreport
                default:
                    // An unknown report type attaches nothing and returns 0.
                    iCounter = 0;
                break;
                }
                // A zero count finishes the progress display here, whether it came from a rejected
                // section, an unknown control, a failed CreateReport or an unknown type. With at
                // least one section attached, this method does not finish it.
                if (iCounter == 0)
                {
                    #region progress display
                    RaiseFinishProgressDisplay();
                    #endregion //progress display
                }
            }
            catch (Exception e)
            {
                #region progress display
                // The progress display is finished here too, since an exception skips the check
                // after the switch.
                RaiseFinishProgressDisplay();
                #endregion //progress display
                iCounter = 0;
                // Overwrites rsErr with cs40.S40056 plus the exception message, replacing any text
                // a sub-report wrote earlier.
                rsErr = cs40.S40056 + e.Message;
                // The exception is logged and not rethrown; callers only see the 0 result and the
                // message.
                WELVAVEX.Configuration.Log.LogException(e);
            }
            // 0 covers both an exception and a run in which nothing was attached.
            return(iCounter);
        }
        /// <summary>
        /// Attaches a built chart sub-report as a new section when it is an XtraReport and
        /// ReportHelper.ReportIsToAdd accepts its element count and interpretation flag; returns
        /// true only in that case.
        /// </summary>
        private bool AddNewSubReport(object oSubReport, int iNumberOfElements, bool bHasInterpretation)
        {
            bool bOperationIsDone = false;
            try
            {
                // The as-cast gives null for objects that are not an XtraReport, which makes the
                // method return false without throwing.
                XtraReport oReport = oSubReport as XtraReport;
                // The check runs before AddEmptySubReport, so a rejected sub-report never adds an
                // empty section.
                if ((oReport != null) && (ReportHelper.ReportIsToAdd(iNumberOfElements, bHasInterpretation)))
                {
                    this.AddEmptySubReport().ReportSource = oReport;
                    bOperationIsDone = true;
                }
            }
            catch (Exception fex)
            {
                // Exceptions are logged and swallowed. CreateReport then gets the same false as
                // for a rejected section and lists the element as hidden.
                WELVAVEX.Configuration.Log.LogException(fex);
            }
            return bOperationIsDone;
        }
        /// <summary>
        /// Designer setup: the Version property is set between BeginInit and EndInit, so the change
        /// is applied as one initialization step.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.Version = "12.1";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
        #endregion //methods
    }
}
