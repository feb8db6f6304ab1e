/*
 * Models an influence factor whose per-period data is kept as a list of FactorExtension objects,
 * with the one for a period chosen by AllExtensions.FindByPeriod. A Factor needs its Project from
 * construction on, because setting Type scans WorkingProject.Factors to hand out a logical ID, and
 * new extensions take their IDs from the project. NewExtension and
 * FactorExtension.CreatePeriodCopy both append to the parent's AllExtensions, so the latest entry
 * for a period is the one found later. A QQS record rides along with each extension and is copied
 * with it.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;

namespace CYNOVIO.Data
{
	/// <summary>
	/// An influence factor; its period-dependent data lives in one extension per period.
	/// </summary>
	[Serializable]
	public class Factor
	{
		[xa("id")]
		protected string m_sID;
		[xa("lid")]
		protected string m_sLogicalID = "";
		[xe("name")]
		protected string m_sName;
		[xe("type")]
		protected FactorType m_eType;

		public Factor(Project oProject)
		{
			WorkingProject = oProject;
			MappedTo = new StringCollection();
			AllExtensions = new FactorExtensionList();
			GraphColor = Color.Empty;
			GraphMarker = -1;
		}

		public Factor(string sID, string sName, Project oProject, FactorType eType)
			: this(oProject)
		{
			m_sID = sID;
			m_sName = sName;
			// Assigned through the property rather than the field so that a logical ID is
			// generated; this relies on WorkingProject having been set by the chained constructor.
			Type = eType;
		}

		public string ID { get { return m_sID; } set { m_sID = value; } }
		public string LogicalID { get { return m_sLogicalID; } set { m_sLogicalID = value; } }
		public string Name { get { return m_sName; } set { m_sName = value; } }

		/// <summary>Setting a type gives the factor the next free logical ID of that type, e.g. "HK3".
		/// </summary>
		public FactorType Type
		{
			get { return m_eType; }
			// The logical ID is one above the highest numeric suffix among other factors with the
			// same prefix, so HK1 and HK3 give HK4 and gaps are not reused. This factor itself is
			// skipped, and IDs whose suffix does not parse as an int are ignored. Setting UNKNOWN
			// leaves the logical ID empty.
			set
			{
				m_eType = value;
				m_sLogicalID = "";
				if (value != FactorType.UNKNOWN)
				{
					string sPrefix = value.ToString();
					int iMax = 0, iNr;
					foreach (Factor oFactor in WorkingProject.Factors)
					{
						if (oFactor != this && oFactor.LogicalID.StartsWith(sPrefix)
							&& int.TryParse(oFactor.LogicalID.Substring(sPrefix.Length), out iNr))
						{
							iMax = Math.Max(iMax, iNr);
						}
					}
					m_sLogicalID = sPrefix + (iMax + 1);
				}
			}
		}

		public Project WorkingProject { get; set; }
		public StringCollection MappedTo { get; set; }
		public FactorExtensionList AllExtensions { get; private set; }
		public Color GraphColor { get; set; }
		public int GraphMarker { get; set; }

		public FactorExtension ExtensionForPeriod(Period oPeriod, bool bActive)
		{
			return AllExtensions.FindByPeriod(oPeriod, bActive);
		}

		/// <summary>Creates the active extension of a period with its QQS record and adds it.
		/// </summary>
		public FactorExtension NewExtension(Period oPeriod)
		{
			// The new extension gets its ID from WorkingProject.NewID and a QQS record owned by it
			// before it is appended; it is active because IsActive defaults to true.
			FactorExtension oExt = new FactorExtension(this);
			oExt.ID = WorkingProject.NewID();
			oExt.ReferencePeriod = oPeriod;
			oExt.QQS = new QQSRecord(oExt);
			AllExtensions.Add(oExt);
			return oExt;
		}

		public QQSRecord QQSForPeriod(Period oPeriod)
		{
			// Yields null both when the period has no extension and when its latest extension is
			// inactive.
			return ExtensionForPeriod(oPeriod, true)?.QQS;
		}

		public IndicatorList ConnectedIndicators()
		{
			return WorkingProject.ConnectedIndicators(this);
		}

		public void DeleteExtension(FactorExtension oExtension)
		{
			AllExtensions.Remove(oExtension);
		}

		public void DeleteAllExtensions()
		{
			AllExtensions.Clear();
		}

		/// <summary>Intellectual-capital factors: HK, SK and BK.
		/// </summary>
		public bool IsICFactor()
		{
			// Tests the type bitwise, so a type value that combines HK, SK or BK with other bits
			// also counts.
			return (m_eType & (FactorType.HK | FactorType.SK | FactorType.BK)) != FactorType.UNKNOWN;
		}

		public bool IsActiveInCurrentPeriod()
		{
			// True only when the latest extension of the current period is active.
			return ExtensionForPeriod(WorkingProject.CurrentPeriod, true) != null;
		}
	}

	/// <summary>
	/// The data of a factor in one period.
	/// </summary>
	[Serializable]
	public class FactorExtension
	{
		[xa("id")]
		protected string m_sID;
		[xe("definition")]
		protected FString m_sDefinition;
		[xe("importance")]
		protected int m_iImportance;
		[xe("importance-justification")]
		protected FString m_sImportanceJustification;
		[xe("intpn-timeline")]
		protected FString m_sInterpretationTimeline;
		[xe("active")]
		protected bool m_bIsActive = true;
		[xe("net-visible")]
		protected bool m_bNetVisible = true;

		public FactorExtension(Factor oParentFactor)
		{
			ParentFactor = oParentFactor;
		}

		public string ID { get { return m_sID; } set { m_sID = value; } }
		public Factor ParentFactor { get; private set; }
		public Period ReferencePeriod { get; set; }

		[xe("period-id")]
		public string ReferencePeriodID
		{
			get { return ReferencePeriod?.ID; }
			set { ReferencePeriod = ParentFactor.WorkingProject.Periods.FindByID(value); }
		}

		public FString Definition { get { return m_sDefinition; } set { m_sDefinition = value; } }
		public int Importance { get { return m_iImportance; } set { m_iImportance = value; } }
		public FString ImportanceJustification { get { return m_sImportanceJustification; } set { m_sImportanceJustification = value; } }
		public FString InterpretationTimeline { get { return m_sInterpretationTimeline; } set { m_sInterpretationTimeline = value; } }
		public bool IsActive { get { return m_bIsActive; } set { m_bIsActive = value; } }
		public bool NetVisible { get { return m_bNetVisible; } set { m_bNetVisible = value; } }
		public QQSRecord QQS { get; set; }

		/// <summary>Copies the extension into another period and adds the copy to the factor; the
		/// texts get the copy marker of this period when asked for.
		/// </summary>
		public FactorExtension CreatePeriodCopy(string sNewID, Period oNewPeriod, bool bCopyMarker)
		{
			// The marker text is built from the name of the source period, which is read before
			// the copy is given the new one.
			string sPrepend = bCopyMarker ? string.Format(cs80.S80013, ReferencePeriod.Name) : "";
			FactorExtension oCopy = new FactorExtension(ParentFactor);
			oCopy.ID = sNewID;
			oCopy.ReferencePeriod = oNewPeriod;
			// Each text goes through DH.SNE first: those it rejects become null in the copy, and
			// the rest get the marker prefixed. InterpretationTimeline is not carried over.
			oCopy.Definition = DH.SNE(m_sDefinition) ? m_sDefinition.Prepend(sPrepend) : null;
			oCopy.Importance = m_iImportance;
			oCopy.ImportanceJustification = DH.SNE(m_sImportanceJustification) ? m_sImportanceJustification.Prepend(sPrepend) : null;
			oCopy.IsActive = m_bIsActive;
			oCopy.NetVisible = m_bNetVisible;
			// The QQS record is copied with the new extension as its owner, or stays null when
			// this extension has none.
			oCopy.QQS = QQS?.CreatePeriodCopy(oCopy, bCopyMarker);
			// Appending makes the copy the latest entry for the new period, so FindByPeriod
			// returns it ahead of older ones.
			ParentFactor.AllExtensions.Add(oCopy);
			return oCopy;
		}
	}
}
