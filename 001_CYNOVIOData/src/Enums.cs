namespace CYNOVIO.Data
{
	/// <summary>
	/// Factor types; distinct bits so that they can be combined into masks. Saved by name.
	/// </summary>
	[System.Flags]
	public enum FactorType
	{
		UNKNOWN = 0,
		GP = 1,
		GE = 2,
		HK = 4,
		SK = 8,
		BK = 16,
		ALL = GP | GE | HK | SK | BK
	}

	public enum QQSRating { UNKNOWN = 0, BAD, MEDIUM, GOOD }

	public enum IndicatorRating { UNKNOWN = 0, BAD, MEDIUM, GOOD }

	public enum DevGoalType { UNKNOWN = 0, INCREASE, DECREASE, HOLD }

	public enum ActionState { UNKNOWN = 0, INPROGRESS, FINISHED }

	public enum ToolType { CYNOVIO = 0, BTB }

	public enum SerialisationType { SUPPRESSED = 0, ATTRIBUTE, ELEMENT }

	public delegate void PeriodEventHandler(Period oPeriod);

	public delegate void ProjectEventHandler(Project oProject);

	public delegate void ProjectGroupEventHandler(ProjectGroup oGroup);

	/// <summary>
	/// Prepends plain text to a formatted (RTF) text, keeping its formatting.
	/// </summary>
	public interface IfcStringPrepender
	{
		string Prepend(string sBasicRtf, string sToBePrepended);
	}
}
