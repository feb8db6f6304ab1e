namespace CYNOVIO
{
	/// <summary>
	/// The eight process steps; the number is the step's id in the help file.
	/// </summary>
	public enum ProcessStep
	{
		UNDEFINED = 0,
		STEP1 = 1,
		STEP2 = 2,
		STEP3 = 3,
		STEP4 = 4,
		STEP5 = 5,
		STEP6 = 6,
		STEP7 = 7,
		STEP8 = 8
	}

	/// <summary>
	/// The tabs of the process steps, one bit each (a period keeps its finished tabs as a bit set).
	/// </summary>
	[System.Flags]
	public enum TabIDType : ulong
	{
		INVALID = 0,
		Project = 1UL << 0,
		Problem = 1UL << 1,
		Solution = 1UL << 2,
		AreaOfProtection = 1UL << 3,
		RiskSources = 1UL << 4,
		Externals = 1UL << 5,
		WHAT = 1UL << 6,
		QQSList = 1UL << 7,
		IndicatorAssignment = 1UL << 8,
		IndicatorList = 1UL << 9,
		ImpactMatrix = 1UL << 10,
		DelayMatrix = 1UL << 11,
		AnalysisList = 1UL << 12,
		AnalysisQQSPortfolio = 1UL << 13,
		AnalysisQQSBar = 1UL << 14,
		AnalysisQQSProfile = 1UL << 15,
		AnalysisQQSPotential = 1UL << 16,
		AnalysisTimeline = 1UL << 17,
		AnalysisImpactList = 1UL << 18,
		AnalysisSensitivity = 1UL << 19,
		AnalysisImpactNet = 1UL << 20,
		AnalysisPotentialPortfolio = 1UL << 21,
		AnalysisOtherReports = 1UL << 22,
		ActionAssignment = 1UL << 23,
		ActionList = 1UL << 24,
		Definition = 1UL << 25,
		AreaOfResponsibility = 1UL << 26,
		Revision = 1UL << 27,
		ControlConsequence = 1UL << 28,
		MaximumConsequence = 1UL << 29,
		Documentation = 1UL << 30,
		Library = 1UL << 31
	}

	/// <summary>
	/// Whether a tab or step may count as finished.
	/// </summary>
	public enum WorkingStatusType
	{
		UNDEF = 0,
		UNFINISHED,
		FINISHED
	}
}
