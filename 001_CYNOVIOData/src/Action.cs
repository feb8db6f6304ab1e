/*
 * Holds the data of an action and of a session participant as field-backed properties, plus a
 * small record of averaged QQS values. An Action is tied to its Project from construction on. Its
 * referenced factors are kept as object references in ReferenceFactors and round-trip through
 * ReferenceFactorIDs as a comma-separated string, resolved against WorkingProject.Factors. Because
 * that lookup needs the project, an Action must be built with its project before the IDs are
 * assigned. Person keeps only its own strings and holds no project link.
 */
using System;

namespace CYNOVIO.Data
{
	/// <summary>
	/// An action (measure) that works on factors of the project.
	/// </summary>
	[Serializable]
	public class Action
	{
		[xa("id")]
		protected string m_sID;
		[xe("name")]
		protected string m_sName;
		[xe("state")]
		protected ActionState m_eState;
		[xe("start-date")]
		protected DateTime m_tStartDate = DH.INVALID_DATE;
		[xe("duration")]
		protected int m_iDuration = DH.INVALID_INT;
		[xe("archived")]
		protected bool m_bArchived;
		[xe("project-leader")]
		protected string m_sProjectLeader;
		[xe("commissioned-by")]
		protected string m_sCommissionedBy;
		[xe("result")]
		protected FString m_sResult;
		[xe("procedure")]
		protected FString m_sProcedure;
		[xe("impact")]
		protected FString m_sImpact;
		[xe("resources")]
		protected FString m_sResources;
		[xe("effort")]
		protected FString m_sEffort;
		[xe("benefit")]
		protected FString m_sBenefit;
		[xe("challenge")]
		protected FString m_sChallenge;
		[xe("resources-ext")]
		protected FString m_sResourcesExt;
		[xe("due-dates")]
		protected FString m_sDueDates;
		[xe("review-pos")]
		protected FString m_sReviewPos;
		[xe("review-neg")]
		protected FString m_sReviewNeg;
		[xe("lessons-learned")]
		protected FString m_sLessonsLearned;
		[xe("rework")]
		protected FString m_sRework;
		[xe("remarks")]
		protected FString m_sRemarks;

		/// <summary>
		/// Creates an empty ReferenceFactors list so that reading or assigning ReferenceFactorIDs
		/// never meets null; WorkingProject has to be non-null before ReferenceFactorIDs is
		/// assigned.
		/// </summary>
		public Action(Project oProject)
		{
			WorkingProject = oProject;
			ReferenceFactors = new FactorList();
		}

		public Action(string sID, string sName, Project oProject)
			: this(oProject)
		{
			m_sID = sID;
			m_sName = sName;
		}

		public Project WorkingProject { get; set; }
		public FactorList ReferenceFactors { get; set; }

		/// <summary>
		/// The getter joins the factor IDs in list order, so factors with IDs 7 and 12 give "7,12",
		/// and it yields null, not an empty string, when no factor is referenced. The setter clears
		/// the list first and splits at commas without trimming. It keeps only IDs that
		/// WorkingProject.Factors resolves, so unknown IDs drop out silently and a repeated ID adds
		/// the same factor twice.
		/// </summary>
		[xe("factor-ids")]
		public string ReferenceFactorIDs
		{
			get
			{
				string sIDs = null;
				foreach (Factor oFactor in ReferenceFactors)
				{
					// The first pass starts from an empty string instead of null, so no leading
					// comma appears.
					sIDs = (sIDs == null ? "" : sIDs + ",") + oFactor.ID;
				}
				return sIDs;
			}
			set
			{
				ReferenceFactors.Clear();
				foreach (string sID in value.Split(','))
				{
					Factor oFactor = WorkingProject.Factors.FindByID(sID);
					if (oFactor != null)
					{
						ReferenceFactors.Add(oFactor);
					}
				}
			}
		}

		public string ID { get { return m_sID; } set { m_sID = value; } }
		public string Name { get { return m_sName; } set { m_sName = value; } }
		public ActionState State { get { return m_eState; } set { m_eState = value; } }
		public DateTime StartDate { get { return m_tStartDate; } set { m_tStartDate = value; } }
		public int Duration { get { return m_iDuration; } set { m_iDuration = value; } }
		public bool Archived { get { return m_bArchived; } set { m_bArchived = value; } }
		public string ProjectLeader { get { return m_sProjectLeader; } set { m_sProjectLeader = value; } }
		public string CommissionedBy { get { return m_sCommissionedBy; } set { m_sCommissionedBy = value; } }
		public FString Result { get { return m_sResult; } set { m_sResult = value; } }
		public FString Procedure { get { return m_sProcedure; } set { m_sProcedure = value; } }
		public FString Impact { get { return m_sImpact; } set { m_sImpact = value; } }
		public FString Resources { get { return m_sResources; } set { m_sResources = value; } }
		public FString Effort { get { return m_sEffort; } set { m_sEffort = value; } }
		public FString Benefit { get { return m_sBenefit; } set { m_sBenefit = value; } }
		public FString Challenge { get { return m_sChallenge; } set { m_sChallenge = value; } }
		public FString ResourcesExt { get { return m_sResourcesExt; } set { m_sResourcesExt = value; } }
		public FString DueDates { get { return m_sDueDates; } set { m_sDueDates = value; } }
		public FString ReviewPos { get { return m_sReviewPos; } set { m_sReviewPos = value; } }
		public FString ReviewNeg { get { return m_sReviewNeg; } set { m_sReviewNeg = value; } }
		public FString LessonsLearned { get { return m_sLessonsLearned; } set { m_sLessonsLearned = value; } }
		public FString Rework { get { return m_sRework; } set { m_sRework = value; } }
		public FString Remarks { get { return m_sRemarks; } set { m_sRemarks = value; } }
	}

	/// <summary>
	/// A person taking part in the project's sessions.
	/// </summary>
	[Serializable]
	public class Person
	{
		[xa("id")]
		protected string m_sID;
		[xe("name")]
		protected string m_sName;
		[xe("function")]
		protected string m_sFunction;
		[xe("ou")]
		protected string m_sOU;
		[xe("role")]
		protected string m_sRole;
		[xe("delegate-for")]
		protected string m_sDelegateFor;

		public Person(Project oProject)
		{
		}

		public Person(string sID, string sName, Project oProject)
		{
			m_sID = sID;
			m_sName = sName;
		}

		public string ID { get { return m_sID; } set { m_sID = value; } }
		public string Name { get { return m_sName; } set { m_sName = value; } }
		public string Function { get { return m_sFunction; } set { m_sFunction = value; } }
		public string OU { get { return m_sOU; } set { m_sOU = value; } }
		public string Role { get { return m_sRole; } set { m_sRole = value; } }
		public string DelegateFor { get { return m_sDelegateFor; } set { m_sDelegateFor = value; } }
	}

	/// <summary>
	/// QQS averages of a period; DH.INVALID_DOUBLE where nothing was rated.
	/// </summary>
	public class QQSAverageValues
	{
		/// <summary>
		/// Plain public fields with no initial values here, so a fresh instance holds 0 in each
		/// until its averages are filled in.
		/// </summary>
		public double QnAverage;
		public double QlAverage;
		public double SyAverage;
		public double QQSAverage;
		public double QQAverage;
	}
}
