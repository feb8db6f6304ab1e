/*
 * Holds one planning period of a project: its time span, the texts written for it, answer
 * collections, sessions and several ulong bit fields. A period can be read into an empty instance
 * or created directly after the project's last period. In that case its start is taken from where
 * the last period ends and its length from the project. Periods sort by numeric ID, and a period
 * without a name of its own shows its span as months. Finished tabs are tracked as bits of one
 * ulong, so several tabs can be tested or changed in one call.
 */
using System;
using System.Collections.Specialized;

namespace CYNOVIO.Data
{
	/// <summary>
	/// A planning period of a project with its period-dependent texts and sessions.
	/// </summary>
	[Serializable]
	public class Period : IComparable
	{
		[xa("id")]
		protected string m_sID;
		[xe("name")]
		protected string m_sName;
		[xe("start-date")]
		protected DateTime m_tStartDate;
		[xe("duration")]
		protected int m_iDuration;
		/// <summary>
		/// Set to the local time when the object is built; it changes only when CreationDate is
		/// assigned.
		/// </summary>
		[xe("creation-date")]
		protected DateTime m_tCreationDate = DateTime.Now;
		/// <summary>
		/// Each bit marks one tab as finished and is addressed by the masks passed to IsTabFinished
		/// and SetTabFinished.
		/// </summary>
		[xe("finished-tabs")]
		protected ulong m_uFinishedTabs;
		/// <summary>
		/// None of the text fields has an initializer, so a text that is never assigned stays null.
		/// </summary>
		[xe("title")]
		protected FString m_sTitle;
		[xe("imprint")]
		protected FString m_sImprint;
		[xe("intro")]
		protected FString m_sIntro;
		[xe("summary-all")]
		protected FString m_sSummaryAll;
		[xe("perspective")]
		protected FString m_sPerspective;
		[xe("system-boundaries")]
		protected FString m_sSystemBoundaries;
		[xe("commercial-envmt")]
		protected FString m_sCommercialEnvmt;
		[xe("vision")]
		protected FString m_sVision;
		[xe("commercial-strategy")]
		protected FString m_sCommercialStrategy;
		[xe("intro-gp")]
		protected FString m_sIntroductionGP;
		[xe("intro-ge")]
		protected FString m_sIntroductionGE;
		[xe("intro-hk")]
		protected FString m_sIntroductionHK;
		[xe("intro-sk")]
		protected FString m_sIntroductionSK;
		[xe("intro-bk")]
		protected FString m_sIntroductionBK;
		[xe("intpn-impact-list")]
		protected FString m_sInterpretationImpactList;
		[xe("intpn-impact-net")]
		protected FString m_sInterpretationImpactNet;
		[xe("intpn-importance-chart")]
		protected FString m_sInterpretationImportanceChart;
		[xe("intpn-potential-chart")]
		protected FString m_sInterpretationPotentialChart;
		[xe("intpn-potential-portfolio")]
		protected FString m_sInterpretationPotentialPortfolio;
		[xe("intpn-priority-portfolio")]
		protected FString m_sInterpretationPriorityPortfolio;
		[xe("intpn-profile-ql")]
		protected FString m_sInterpretationProfileChartQl;
		[xe("intpn-profile-qn")]
		protected FString m_sInterpretationProfileChartQn;
		[xe("intpn-profile-sy")]
		protected FString m_sInterpretationProfileChartSy;
		[xe("intpn-bar-gp")]
		protected FString m_sInterpretationQQSBarChartGP;
		[xe("intpn-bar-ge")]
		protected FString m_sInterpretationQQSBarChartGE;
		[xe("intpn-bar-hk")]
		protected FString m_sInterpretationQQSBarChartHK;
		[xe("intpn-bar-sk")]
		protected FString m_sInterpretationQQSBarChartSK;
		[xe("intpn-bar-bk")]
		protected FString m_sInterpretationQQSBarChartBK;
		[xe("intpn-qqs-list")]
		protected FString m_sInterpretationQQSList;
		[xe("intpn-qqs-portfolio")]
		protected FString m_sInterpretationQQSPortfolio;
		[xe("intpn-sensitivity")]
		protected FString m_sInterpretationSensitivityChart;
		[xe("intpn-timeline-gp")]
		protected FString m_sInterpretationTimelineGP;
		[xe("intpn-timeline-ge")]
		protected FString m_sInterpretationTimelineGE;
		[xe("intpn-timeline-hk")]
		protected FString m_sInterpretationTimelineHK;
		[xe("intpn-timeline-sk")]
		protected FString m_sInterpretationTimelineSK;
		[xe("intpn-timeline-bk")]
		protected FString m_sInterpretationTimelineBK;
		[xe("intpn-timeline-all")]
		protected FString m_sInterpretationTimelineAllFactorTypes;
		[xe("bank-comment1")]
		protected FString m_sBankCommentStep1;
		[xe("bank-comment2")]
		protected FString m_sBankCommentStep2;
		[xe("bank-comment3")]
		protected FString m_sBankCommentStep3;
		[xe("bank-comment4")]
		protected FString m_sBankCommentStep4;
		[xe("bank-comment5")]
		protected FString m_sBankCommentStep5;
		[xe("bank-comment6")]
		protected FString m_sBankCommentStep6;
		[xe("bank-comment7")]
		protected FString m_sBankCommentStep7;
		[xe("bank-comment8")]
		protected FString m_sBankCommentStep8;
		/// <summary>
		/// Stored and exposed unchanged through the Contents properties; nothing in this class
		/// reads their bits.
		/// </summary>
		[xe("contents-internal")]
		protected ulong m_uContentsInternal;
		[xe("contents-external")]
		protected ulong m_uContentsExternal;
		[xe("contents-btb-kmu")]
		protected ulong m_uContentsBTBKMU;
		[xe("contents-btb-bank")]
		protected ulong m_uContentsBTBBank;
		[xe("contents-btb-all")]
		protected ulong m_uContentsBTBAll;

		/// <summary>Leere Periode, deren Daten anschließend gelesen werden
		/// </summary>
		public Period(Project oParentProject)
		{
			// Every collection is created here, so items can be added straight away. Start date
			// and duration stay at DateTime.MinValue and 0 until they are set.
			ParentProject = oParentProject;
			Sessions = new SessionList();
			AnswersStep1Part1 = new StringCollection();
			AnswersStep1Part2 = new StringCollection();
			AnswersStep2Part1 = new StringCollection();
			AnswersStep2Part2 = new StringCollection();
			AnswersStep3Part1 = new StringCollection();
			AnswersStep3Part2 = new StringCollection();
			AnswersRuleDeviations = new FStringCollection();
		}

		/// <summary>Neue Periode im Anschluss an die vorhandenen Perioden des Projekts
		/// </summary>
		public Period(string sID, Project oParentProject)
			: this(oParentProject)
		{
			m_sID = sID;
			// Length comes from the project's PeriodDuration, and the start follows the last
			// period: one starting 01/2024 with duration 12 gives a start of 01/2025 here. With no
			// last period, StartFirstPeriod is used.
			m_iDuration = oParentProject.PeriodDuration;
			Period oLast = oParentProject.LastPeriod;
			m_tStartDate = oLast == null ? oParentProject.StartFirstPeriod : oLast.StartDate.AddMonths(oLast.Duration);
		}

		public string ID { get { return m_sID; } set { m_sID = value; } }

		/// <summary>Without a name of its own, a period is named by its time span, e.g. "01/2024 - 12/2024".
		/// </summary>
		public string Name
		{
			// The end month is the start plus Duration months minus one day. Start 01/2024 with
			// duration 12 gives 01/2025 minus a day, which is 31.12.2024, so the name ends in
			// 12/2024. In these format strings "/" is the current culture's date separator, so the
			// text varies with culture. Any non-null assigned name replaces the generated text.
			get { return m_sName ?? ShortName + " - " + m_tStartDate.AddMonths(m_iDuration).AddDays(-1).ToString("MM/yyyy"); }
			set { m_sName = value; }
		}

		/// <summary>
		/// Only the start month and year, in the same culture-dependent format as the generated
		/// Name.
		/// </summary>
		public string ShortName { get { return m_tStartDate.ToString("MM/yyyy"); } }

		public Project ParentProject { get; set; }
		public DateTime StartDate { get { return m_tStartDate; } set { m_tStartDate = value; } }
		public int Duration { get { return m_iDuration; } set { m_iDuration = value; } }
		public DateTime CreationDate { get { return m_tCreationDate; } set { m_tCreationDate = value; } }
		public SessionList Sessions { get; set; }

		public bool IsTabFinished(ulong uTabID)
		{
			// True only when every bit of uTabID is set: with finished bits 0101, asking for 0100
			// gives true and asking for 0110 gives false. A mask of 0 always gives true.
			return (m_uFinishedTabs & uTabID) == uTabID;
		}

		public void SetTabFinished(ulong uTabID, bool bFinished)
		{
			// Sets or clears exactly the bits of uTabID and leaves the other tabs untouched.
			m_uFinishedTabs = bFinished ? (m_uFinishedTabs | uTabID) : (m_uFinishedTabs & ~uTabID);
		}

		/// <summary>Perioden werden nach ihrer numerischen ID sortiert ("10" nach "9")
		/// </summary>
		public int CompareTo(object oOther)
		{
			// A non-Period argument gives a null other ID, which fails the number parse and falls
			// through to the ordinal comparison.
			string sOtherID = (oOther as Period)?.ID;
			long l1, l2;
			// Numeric comparison applies only when both IDs parse as long, so "9" sorts before
			// "10". Otherwise IDs compare ordinally: "10" sorts before "9", and a null ID sorts
			// before any other.
			if (long.TryParse(m_sID, out l1) && long.TryParse(sOtherID, out l2))
			{
				return l1.CompareTo(l2);
			}
			return string.CompareOrdinal(m_sID, sOtherID);
		}

		/// <summary>
		/// Created by the constructor, so these collections are non-null unless replaced whole
		/// through their setters.
		/// </summary>
		public StringCollection AnswersStep1Part1 { get; set; }
		public StringCollection AnswersStep1Part2 { get; set; }
		public StringCollection AnswersStep2Part1 { get; set; }
		public StringCollection AnswersStep2Part2 { get; set; }
		public StringCollection AnswersStep3Part1 { get; set; }
		public StringCollection AnswersStep3Part2 { get; set; }
		public FStringCollection AnswersRuleDeviations { get; set; }

		public FString Title { get { return m_sTitle; } set { m_sTitle = value; } }
		public FString Imprint { get { return m_sImprint; } set { m_sImprint = value; } }
		public FString Intro { get { return m_sIntro; } set { m_sIntro = value; } }
		public FString SummaryAll { get { return m_sSummaryAll; } set { m_sSummaryAll = value; } }
		public FString Perspective { get { return m_sPerspective; } set { m_sPerspective = value; } }
		public FString SystemBoundaries { get { return m_sSystemBoundaries; } set { m_sSystemBoundaries = value; } }
		public FString CommercialEnvmt { get { return m_sCommercialEnvmt; } set { m_sCommercialEnvmt = value; } }
		public FString Vision { get { return m_sVision; } set { m_sVision = value; } }
		public FString CommercialStrategy { get { return m_sCommercialStrategy; } set { m_sCommercialStrategy = value; } }
		public FString IntroductionGP { get { return m_sIntroductionGP; } set { m_sIntroductionGP = value; } }
		public FString IntroductionGE { get { return m_sIntroductionGE; } set { m_sIntroductionGE = value; } }
		public FString IntroductionHK { get { return m_sIntroductionHK; } set { m_sIntroductionHK = value; } }
		public FString IntroductionSK { get { return m_sIntroductionSK; } set { m_sIntroductionSK = value; } }
		public FString IntroductionBK { get { return m_sIntroductionBK; } set { m_sIntroductionBK = value; } }
		public FString InterpretationImpactList { get { return m_sInterpretationImpactList; } set { m_sInterpretationImpactList = value; } }
		public FString InterpretationImpactNet { get { return m_sInterpretationImpactNet; } set { m_sInterpretationImpactNet = value; } }
		public FString InterpretationImportanceChart { get { return m_sInterpretationImportanceChart; } set { m_sInterpretationImportanceChart = value; } }
		public FString InterpretationPotentialChart { get { return m_sInterpretationPotentialChart; } set { m_sInterpretationPotentialChart = value; } }
		public FString InterpretationPotentialPortfolio { get { return m_sInterpretationPotentialPortfolio; } set { m_sInterpretationPotentialPortfolio = value; } }
		public FString InterpretationPriorityPortfolio { get { return m_sInterpretationPriorityPortfolio; } set { m_sInterpretationPriorityPortfolio = value; } }
		public FString InterpretationProfileChartQl { get { return m_sInterpretationProfileChartQl; } set { m_sInterpretationProfileChartQl = value; } }
		public FString InterpretationProfileChartQn { get { return m_sInterpretationProfileChartQn; } set { m_sInterpretationProfileChartQn = value; } }
		public FString InterpretationProfileChartSy { get { return m_sInterpretationProfileChartSy; } set { m_sInterpretationProfileChartSy = value; } }
		public FString InterpretationQQSBarChartGP { get { return m_sInterpretationQQSBarChartGP; } set { m_sInterpretationQQSBarChartGP = value; } }
		public FString InterpretationQQSBarChartGE { get { return m_sInterpretationQQSBarChartGE; } set { m_sInterpretationQQSBarChartGE = value; } }
		public FString InterpretationQQSBarChartHK { get { return m_sInterpretationQQSBarChartHK; } set { m_sInterpretationQQSBarChartHK = value; } }
		public FString InterpretationQQSBarChartSK { get { return m_sInterpretationQQSBarChartSK; } set { m_sInterpretationQQSBarChartSK = value; } }
		public FString InterpretationQQSBarChartBK { get { return m_sInterpretationQQSBarChartBK; } set { m_sInterpretationQQSBarChartBK = value; } }
		public FString InterpretationQQSList { get { return m_sInterpretationQQSList; } set { m_sInterpretationQQSList = value; } }
		public FString InterpretationQQSPortfolio { get { return m_sInterpretationQQSPortfolio; } set { m_sInterpretationQQSPortfolio = value; } }
		public FString InterpretationSensitivityChart { get { return m_sInterpretationSensitivityChart; } set { m_sInterpretationSensitivityChart = value; } }
		public FString InterpretationTimelineGP { get { return m_sInterpretationTimelineGP; } set { m_sInterpretationTimelineGP = value; } }
		public FString InterpretationTimelineGE { get { return m_sInterpretationTimelineGE; } set { m_sInterpretationTimelineGE = value; } }
		public FString InterpretationTimelineHK { get { return m_sInterpretationTimelineHK; } set { m_sInterpretationTimelineHK = value; } }
		public FString InterpretationTimelineSK { get { return m_sInterpretationTimelineSK; } set { m_sInterpretationTimelineSK = value; } }
		public FString InterpretationTimelineBK { get { return m_sInterpretationTimelineBK; } set { m_sInterpretationTimelineBK = value; } }
		public FString InterpretationTimelineAllFactorTypes { get { return m_sInterpretationTimelineAllFactorTypes; } set { m_sInterpretationTimelineAllFactorTypes = value; } }
		public FString BankCommentStep1 { get { return m_sBankCommentStep1; } set { m_sBankCommentStep1 = value; } }
		public FString BankCommentStep2 { get { return m_sBankCommentStep2; } set { m_sBankCommentStep2 = value; } }
		public FString BankCommentStep3 { get { return m_sBankCommentStep3; } set { m_sBankCommentStep3 = value; } }
		public FString BankCommentStep4 { get { return m_sBankCommentStep4; } set { m_sBankCommentStep4 = value; } }
		public FString BankCommentStep5 { get { return m_sBankCommentStep5; } set { m_sBankCommentStep5 = value; } }
		public FString BankCommentStep6 { get { return m_sBankCommentStep6; } set { m_sBankCommentStep6 = value; } }
		public FString BankCommentStep7 { get { return m_sBankCommentStep7; } set { m_sBankCommentStep7 = value; } }
		public FString BankCommentStep8 { get { return m_sBankCommentStep8; } set { m_sBankCommentStep8 = value; } }
		public ulong ContentsInternal { get { return m_uContentsInternal; } set { m_uContentsInternal = value; } }
		public ulong ContentsExternal { get { return m_uContentsExternal; } set { m_uContentsExternal = value; } }
		public ulong ContentsBTBKMU { get { return m_uContentsBTBKMU; } set { m_uContentsBTBKMU = value; } }
		public ulong ContentsBTBBank { get { return m_uContentsBTBBank; } set { m_uContentsBTBBank = value; } }
		public ulong ContentsBTBAll { get { return m_uContentsBTBAll; } set { m_uContentsBTBAll = value; } }
	}
}
