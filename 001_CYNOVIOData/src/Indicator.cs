/*
 * Models an indicator attached to one factor, with its ranges, as-is and to-be values and
 * development goal held per period in IndicatorExtension objects. The indicator resolves its
 * factor by ID through WorkingProject, and each extension resolves its period the same way, so the
 * project must be set before those ID properties are assigned. Rating and DevelopmentGoal are
 * computed on each read from the stored numbers. IndicatorList reorders indicators by swapping
 * neighbours, and IndicatorExtensionList picks the extension of a period by scanning from the end.
 */
using System;
using System.Collections;

namespace CYNOVIO.Data
{
	/// <summary>
	/// An indicator observed for a factor; its values live in one extension per period.
	/// </summary>
	[Serializable]
	public class Indicator
	{
		[xa("id")]
		protected string m_sID;
		[xe("name")]
		protected string m_sName;
		[xe("definition")]
		protected FString m_sDefinition;
		[xe("interpretation")]
		protected FString m_sInterpretation;
		[xe("source")]
		protected FString m_sSource;
		[xe("units")]
		protected string m_sUnits;

		public Indicator(Project oProject)
		{
			WorkingProject = oProject;
			Extensions = new IndicatorExtensionList();
		}

		public Indicator(string sID, string sName, Project oProject)
			: this(oProject)
		{
			m_sID = sID;
			m_sName = sName;
		}

		public string ID { get { return m_sID; } set { m_sID = value; } }
		public string Name { get { return m_sName; } set { m_sName = value; } }
		public FString Definition { get { return m_sDefinition; } set { m_sDefinition = value; } }
		public FString Interpretation { get { return m_sInterpretation; } set { m_sInterpretation = value; } }
		public FString Source { get { return m_sSource; } set { m_sSource = value; } }
		public string Units { get { return m_sUnits; } set { m_sUnits = value; } }
		public Project WorkingProject { get; set; }
		public Factor ReferenceFactor { get; set; }
		public IndicatorExtensionList Extensions { get; private set; }

		[xe("factor-id")]
		public string ReferenceFactorID
		{
			get { return ReferenceFactor?.ID; }
			// Looks the factor up by ID in WorkingProject.Factors; an unknown ID leaves
			// ReferenceFactor null.
			set { ReferenceFactor = WorkingProject.Factors.FindByID(value); }
		}

		public IndicatorExtension ExtensionForPeriod(Period oPeriod, bool bActive)
		{
			return Extensions.FindByPeriod(oPeriod, bActive);
		}

		/// <summary>Creates the active extension of a period, without values, and adds it.
		/// </summary>
		public IndicatorExtension NewExtension(Period oPeriod)
		{
			IndicatorExtension oExt = new IndicatorExtension(this);
			// The ID is taken from WorkingProject.NewID. Ranges and values start at
			// DH.INVALID_DOUBLE, so Rating reads UNKNOWN until they are set.
			oExt.ID = WorkingProject.NewID();
			oExt.ReferencePeriod = oPeriod;
			Extensions.Add(oExt);
			return oExt;
		}

		public void DeleteExtension(IndicatorExtension oExtension)
		{
			Extensions.Remove(oExtension);
		}

		public void DeleteAllExtensions()
		{
			Extensions.Clear();
		}
	}

	/// <summary>
	/// The ranges and values of an indicator in one period.
	/// </summary>
	[Serializable]
	public class IndicatorExtension
	{
		[xa("id")]
		protected string m_sID;
		[xe("active")]
		protected bool m_bIsActive = true;
		[xe("good-from")]
		protected double m_dRangeGoodFrom = DH.INVALID_DOUBLE;
		[xe("good-to")]
		protected double m_dRangeGoodTo = DH.INVALID_DOUBLE;
		[xe("medium-from")]
		protected double m_dRangeMediumFrom = DH.INVALID_DOUBLE;
		[xe("medium-to")]
		protected double m_dRangeMediumTo = DH.INVALID_DOUBLE;
		[xe("as-is")]
		protected double m_dValueAsIs = DH.INVALID_DOUBLE;
		[xe("to-be")]
		protected double m_dValueToBe = DH.INVALID_DOUBLE;
		[xe("dev-goal")]
		protected DevGoalType m_eDevelopmentGoal;

		public IndicatorExtension(Indicator oParentIndicator)
		{
			ParentIndicator = oParentIndicator;
		}

		public string ID { get { return m_sID; } set { m_sID = value; } }
		public Indicator ParentIndicator { get; private set; }
		public Period ReferencePeriod { get; set; }

		[xe("period-id")]
		public string ReferencePeriodID
		{
			get { return ReferencePeriod?.ID; }
			set { ReferencePeriod = ParentIndicator.WorkingProject.Periods.FindByID(value); }
		}

		public bool IsActive { get { return m_bIsActive; } set { m_bIsActive = value; } }
		public double RangeGoodFrom { get { return m_dRangeGoodFrom; } set { m_dRangeGoodFrom = value; } }
		public double RangeGoodTo { get { return m_dRangeGoodTo; } set { m_dRangeGoodTo = value; } }
		public double RangeMediumFrom { get { return m_dRangeMediumFrom; } set { m_dRangeMediumFrom = value; } }
		public double RangeMediumTo { get { return m_dRangeMediumTo; } set { m_dRangeMediumTo = value; } }
		public double ValueAsIs { get { return m_dValueAsIs; } set { m_dValueAsIs = value; } }
		public double ValueToBe { get { return m_dValueToBe; } set { m_dValueToBe = value; } }

		/// <summary>With both values given, the goal follows from them; otherwise the one set is kept.
		/// </summary>
		public DevGoalType DevelopmentGoal
		{
			get
			{
				// The stored goal is consulted only when DH.CalcDevGoal returns UNKNOWN. Assigning
				// a goal while the two values yield a result changes the field but not what is
				// read.
				DevGoalType eGoal = DH.CalcDevGoal(m_dValueAsIs, m_dValueToBe);
				return eGoal != DevGoalType.UNKNOWN ? eGoal : m_eDevelopmentGoal;
			}
			set { m_eDevelopmentGoal = value; }
		}

		/// <summary>GOOD inside the good range, MEDIUM inside the medium range, BAD outside both;
		/// UNKNOWN without an as-is value or a good range.
		/// </summary>
		public IndicatorRating Rating
		{
			get
			{
				if (m_dValueAsIs == DH.INVALID_DOUBLE || m_dRangeGoodFrom == DH.INVALID_DOUBLE || m_dRangeGoodTo == DH.INVALID_DOUBLE)
				{
					return IndicatorRating.UNKNOWN;
				}
				// The good range is checked first, so a value on a shared bound rates GOOD. With
				// good 10 to 20 and medium 5 to 10, the value 10 gives GOOD, 15 gives GOOD, 7
				// gives MEDIUM and 25 gives BAD.
				if (_InRange(m_dRangeGoodFrom, m_dRangeGoodTo))
				{
					return IndicatorRating.GOOD;
				}
				// An incomplete medium range is skipped, so a value outside the good range then
				// rates BAD.
				if (m_dRangeMediumFrom != DH.INVALID_DOUBLE && m_dRangeMediumTo != DH.INVALID_DOUBLE
					&& _InRange(m_dRangeMediumFrom, m_dRangeMediumTo))
				{
					return IndicatorRating.MEDIUM;
				}
				return IndicatorRating.BAD;
			}
		}

		protected bool _InRange(double dFrom, double dTo)
		{
			// Both bounds are inclusive and may be given in either order, so 20 to 10 covers the
			// same span as 10 to 20.
			return m_dValueAsIs >= Math.Min(dFrom, dTo) && m_dValueAsIs <= Math.Max(dFrom, dTo);
		}

		/// <summary>Copies ranges and values into another period and adds the copy to the indicator.
		/// </summary>
		public IndicatorExtension CreatePeriodCopy(string sNewID, Period oNewPeriod, bool bCopyMarker)
		{
			// MemberwiseClone copies every field, including ParentIndicator and the stored goal,
			// before ID and period are replaced.
			IndicatorExtension oCopy = (IndicatorExtension)MemberwiseClone();
			oCopy.ID = sNewID;
			oCopy.ReferencePeriod = oNewPeriod;
			// Appended last, so IndicatorExtensionList.FindByPeriod finds the copy before any
			// older extension of the same period.
			ParentIndicator.Extensions.Add(oCopy);
			return oCopy;
		}
	}

	[Serializable]
	public class IndicatorList : ArrayList
	{
		public void ShiftIndicatorUp(Indicator oIndicator)
		{
			// IndexOf returns -1 for an indicator not in the list, and _Swap rejects that case
			// together with moves past either end.
			_Swap(IndexOf(oIndicator), IndexOf(oIndicator) - 1);
		}

		public void ShiftIndicatorDown(Indicator oIndicator)
		{
			_Swap(IndexOf(oIndicator), IndexOf(oIndicator) + 1);
		}

		protected void _Swap(int i1, int i2)
		{
			// With three items, moving index 0 up gives i2 = -1 and moving index 2 down gives i2 =
			// 3; both moves are ignored.
			if (i1 >= 0 && i2 >= 0 && i2 < Count)
			{
				object oTmp = this[i1];
				this[i1] = this[i2];
				this[i2] = oTmp;
			}
		}
	}

	[Serializable]
	public class IndicatorExtensionList : ArrayList
	{
		/// <summary>Only the last extension of the period counts; it is returned if its state fits.
		/// </summary>
		public IndicatorExtension FindByPeriod(Period oPeriod, bool bFindActiveExtension = true)
		{
			// Scans backwards and stops at the first extension whose period is the same object. If
			// that extension's active state differs from the flag, null is returned even when an
			// older extension of that period would fit. A null period returns null without
			// scanning.
			for (int i = Count - 1; i >= 0 && oPeriod != null; i--)
			{
				IndicatorExtension oExt = this[i] as IndicatorExtension;
				if (oExt.ReferencePeriod == oPeriod)
				{
					return oExt.IsActive == bFindActiveExtension ? oExt : null;
				}
			}
			return null;
		}
	}
}
