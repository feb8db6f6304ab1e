// Replacement for the missing table specialists base, process documentation and persons of the Word export: written from this project's callers.
using System.Collections.Generic;

using CYNOVIO.Data;

namespace CYNOVIO.IMEX.Word
{
	/// <summary>
	/// Turns one object (factor, indicator, action, session, person) into the cells of table rows. A column
	/// is fixed or repeated for each period; fixed cells come first.
	/// </summary>
	public abstract class TableSpecialistBase
	{
		protected abstract bool IsColumnPeriodDependent(string sColumn);

		public abstract List<FString> GetValues(Dictionary<int, string> aColumnsFix, Dictionary<int, string> aColumnsPer, object oObj, PeriodList aPeriods);

		/// <summary>Fills slot 0 of both lists with the default layout of one line.</summary>
		protected abstract void GenerateDefaultColumnAssignment(ref List<Dictionary<int, string>> raaColumnAssignmentFix, ref List<Dictionary<int, string>> raaColumnAssignmentPer);

		/// <summary>
		/// An empty column name (e.g. "id++name") leaves the template cell as it is.
		/// </summary>
		protected bool _LeaveColumn(string sColumn)
		{
			return string.IsNullOrEmpty(sColumn);
		}

		/// <summary>
		/// One fixed and one period dictionary per line of column collection iColl (lines are separated by
		/// ',' and cells by '+'), keyed 0..n-1. Without columns the default layout of one line is used.
		/// </summary>
		public void GenerateColumnAssignment(TableParameters oParams, int iColl, out List<Dictionary<int, string>> raaFix, out List<Dictionary<int, string>> raaPer)
		{
			raaFix = new List<Dictionary<int, string>>();
			raaPer = new List<Dictionary<int, string>>();
			List<List<string>> aLines = oParams.ColumnsColls[iColl];
			if (aLines == null || aLines.Count == 0)
			{
				raaFix.Add(null);
				raaPer.Add(null);
				GenerateDefaultColumnAssignment(ref raaFix, ref raaPer);
				return;
			}
			foreach (List<string> aLine in aLines)
			{
				Dictionary<int, string> aFix = new Dictionary<int, string>(), aPer = new Dictionary<int, string>();
				foreach (string sTerm in aLine)
				{
					string sColumn = sTerm.Trim();
					Dictionary<int, string> a = IsColumnPeriodDependent(sColumn) ? aPer : aFix;
					a[a.Count] = sColumn;
				}
				raaFix.Add(aFix);
				raaPer.Add(aPer);
			}
		}
	}

	/// <summary>
	/// Rows for the sessions of the process documentation.
	/// </summary>
	public class TableSpecialistProcessDocu : TableSpecialistBase
	{
		protected override bool IsColumnPeriodDependent(string sColumn) => false;

		public override List<FString> GetValues(Dictionary<int, string> aColumnsFix, Dictionary<int, string> aColumnsPer, object oObj, PeriodList aPeriods)
		{
			Session oSession = oObj as Session;
			if (oSession == null) return null;
			List<FString> aValues = new List<FString>();
			for (int i = 0; i < aColumnsFix.Count; i++)
			{
				string sColumn = aColumnsFix[i];
				FString s = null;
				if (gb.Cmds.EqualsOneOf(sColumn, id.ColumnDate)) s = IWH._ToString(oSession.Date);
				else if (gb.Cmds.EqualsOneOf(sColumn, id.ColumnTopic)) s = IWH._ToString(oSession.Topic);
				else if (gb.Cmds.EqualsOneOf(sColumn, id.ColumnLocation)) s = IWH._ToString(oSession.Location);
				else if (gb.Cmds.EqualsOneOf(sColumn, id.ColumnFromUntil)) s = IWH._ToString(oSession.FromUntil);
				aValues.Add(s);
			}
			return aValues;
		}

		protected override void GenerateDefaultColumnAssignment(ref List<Dictionary<int, string>> raaColumnAssignmentFix, ref List<Dictionary<int, string>> raaColumnAssignmentPer)
		{
			raaColumnAssignmentFix[0] = new Dictionary<int, string> { { 0, gb.Cmds[id.ColumnDate] }, { 1, gb.Cmds[id.ColumnTopic] },
				{ 2, gb.Cmds[id.ColumnLocation] }, { 3, gb.Cmds[id.ColumnFromUntil] } };
			raaColumnAssignmentPer[0] = new Dictionary<int, string>();
		}
	}

	/// <summary>
	/// Rows for the participants of a session.
	/// </summary>
	public class TableSpecialistPersons : TableSpecialistBase
	{
		protected override bool IsColumnPeriodDependent(string sColumn) => false;

		public override List<FString> GetValues(Dictionary<int, string> aColumnsFix, Dictionary<int, string> aColumnsPer, object oObj, PeriodList aPeriods)
		{
			Person oPerson = oObj as Person;
			if (oPerson == null) return null;
			List<FString> aValues = new List<FString>();
			for (int i = 0; i < aColumnsFix.Count; i++)
			{
				string sColumn = aColumnsFix[i];
				FString s = null;
				if (gb.Cmds.EqualsOneOf(sColumn, id.ColumnName)) s = IWH._ToString(oPerson.Name);
				else if (gb.Cmds.EqualsOneOf(sColumn, id.ColumnRole)) s = IWH._ToString(oPerson.Role);
				else if (gb.Cmds.EqualsOneOf(sColumn, id.ColumnOU)) s = IWH._ToString(oPerson.OU);
				else if (gb.Cmds.EqualsOneOf(sColumn, id.ColumnFunction)) s = IWH._ToString(oPerson.Function);
				else if (gb.Cmds.EqualsOneOf(sColumn, id.ColumnDelegateFor)) s = IWH._ToString(oPerson.DelegateFor);
				aValues.Add(s);
			}
			return aValues;
		}

		protected override void GenerateDefaultColumnAssignment(ref List<Dictionary<int, string>> raaColumnAssignmentFix, ref List<Dictionary<int, string>> raaColumnAssignmentPer)
		{
			raaColumnAssignmentFix[0] = new Dictionary<int, string> { { 0, gb.Cmds[id.ColumnName] }, { 1, gb.Cmds[id.ColumnRole] },
				{ 2, gb.Cmds[id.ColumnOU] }, { 3, gb.Cmds[id.ColumnFunction] }, { 4, gb.Cmds[id.ColumnDelegateFor] } };
			raaColumnAssignmentPer[0] = new Dictionary<int, string>();
		}
	}
}
