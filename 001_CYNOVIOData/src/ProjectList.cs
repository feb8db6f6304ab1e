using System;
using System.Collections;
using System.Collections.Specialized;

namespace CYNOVIO.Data
{
	/// <summary>
	/// Makes searching for a project/projectid easier
	/// </summary>
    [Serializable]

	public class ProjectList : ArrayList
	{
		#region Constructors
		
		public ProjectList() : base()
			{
			}
		
		#endregion // Constructors
		
		#region Methods
		
		public Project FindByIndex(int iIdx)
			{
			return this[iIdx] as Project;		// Null value on failure!
			}

		
		public Project FindByID(string sID)
			{
			Project oPject = null;
			if (!string.IsNullOrEmpty(sID) && (this.Count > 0))
				{
				foreach (Project oPject1 in this)
					{
					if (oPject1.ID == sID)
						{
						oPject = oPject1;
						break;
						}
					}
				}
			return oPject;		// Null value on failure!
			}
			
		
		/// <summary>
		/// IDs that are not found are skipped; returns null instead of an empty list when none are
		/// found.
		/// </summary>
		public ProjectList FindByIDs(StringCollection aIDs)
			{
			ProjectList aPjcts = null;		// Null value on failure!
			if ((aIDs != null) && (aIDs.Count > 0))
				{
				aPjcts = new ProjectList();
				Project oPject = null;
				foreach (string sID in aIDs)
					{
					oPject = this.FindByID(sID);
					if (oPject != null)
						{
						aPjcts.Add(oPject);
						}
					}
				if (aPjcts.Count == 0)
					{
					aPjcts = null;
					}
				}
			return aPjcts;		// Null value on failure!
			}
			

		/// <summary>
		/// Names may repeat, so every match is returned; the comparison is exact and
		/// case-sensitive.
		/// </summary>
		public ProjectList FindByName(string sName)
			{
			ProjectList aPjcts = null;		// Null value on failure!
			if (!string.IsNullOrEmpty(sName))
				{
				aPjcts = new ProjectList();
				foreach (Project oPject in this)
					{
					if (oPject.Name == sName)
						{
						aPjcts.Add(oPject);
						}
					}
				if (aPjcts.Count == 0)
					{
					aPjcts = null;
					}
				}
			return aPjcts;		// Null value on failure!
			}

		#endregion // Methods
		}
}
