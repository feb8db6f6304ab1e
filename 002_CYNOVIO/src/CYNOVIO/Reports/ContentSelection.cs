/*
 * Lists the report kinds and holds the flags that choose which sections of a report are included.
 */
using System;

namespace CYNOVIO.Reports
{
    public enum eReportType
    {
        ChartReport,
        ImpactNetReport,
        MatrixReport,
        InfluenceFactorReport,
        ScopeReport,
        ActionReport,
        IndicatorReport,
        QQSReport,
        TimeSeriesReport,
        ImpactListReport,
        QQSListReport
    }

    /// <summary>
    /// As a struct, a new instance has every flag false and is copied when passed by value, so
    /// changes made to a copy do not reach the caller's selection.
    /// </summary>
    public struct ContentSelection
    {
        /// <summary>
        /// Each group of flags pairs a section flag, such as Intro, with flags for its parts; the
        /// grouping is by name only, and no code ties the flags to each other.
        /// </summary>
        public bool Intro;
        public bool IntroTitle;
        public bool IntroPreface;
        public bool IntroSituation;
        public bool Score;
        public bool ScoreBM;
        public bool ScoreBMIntroText;
        public bool ScoreBMDefinition;
        public bool ScoreBMQQSOverview;
        public bool ScoreBMTimeSeries;
        public bool ScoreBMQQSBar;
        public bool ScoreIC;
        public bool ScoreICIntroText;
        public bool ScoreICDefinition;
        public bool ScoreICQQSOverview;
        public bool ScoreICTimeSeries;
        public bool ScoreICQQSBar;
        public bool ScoreAll;
        public bool ScoreAllPortfolio;
        public bool ScoreAllProfile;
        public bool ScoreAllPotential;
        public bool ScoreAllPotPortf;
        public bool ScoreAllImpactNet;
        public bool ScoreAllSensitivity;
        public bool ScoreAllSummary;

        /// <summary>
        /// The action section has an overview, a state and a perspective part.
        /// </summary>
        public bool Action;
        public bool ActionOverview;
        public bool ActionState;
        public bool ActionPerspective;
        public bool Appendix;
        public bool AppendixQQSList;
        public bool AppendixImpactList;
        public bool AppendixTimelineFactor;
        public bool AppendixTimelineFactorType;

        /// <summary>
        /// The three timeline appendices match the three values before Unknown in TimeLineFilter:
        /// Factor, FactorType and FactorTypes.
        /// </summary>
        public bool AppendixTimelineFactorTypes;
        public bool AppendixIndicators;
        public bool AppendixProcessDocumentation;
        public bool AppendixImprint;
    }
}
