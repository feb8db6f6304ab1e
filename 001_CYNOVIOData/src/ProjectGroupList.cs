/*
 * ArrayList of ProjectGroup objects with lookup by index or ID and a helper that detaches a
 * project from every group.
 */
using System;
using System.Collections;

namespace CYNOVIO.Data
{
	/// <summary>
	/// Makes searching for a ProjectGroup/ProjectGroupID easier
	/// </summary>
    [Serializable]

	public class ProjectGroupList : ArrayList
	{
		#region Methods
		
		/// <summary>
		/// An index outside the list throws instead of returning null.
		/// </summary>
		public ProjectGroup FindByIndex(int iIdx)
			{
			return this[iIdx] as ProjectGroup;		// Null value on failure!
			}

		
		public ProjectGroup FindByID(string sID)
			{
			ProjectGroup oPrjG = null;
			if (!string.IsNullOrEmpty(sID) && (this.Count > 0))
				{
				foreach (ProjectGroup oPrjG1 in this)
					{
					if (oPrjG1.ID == sID)
						{
						oPrjG = oPrjG1;
						break;
						}
					}
				}
			return oPrjG;		// Null value on failure!
			}
			
			
		/// <summary>
		/// Each group that lists the ID loses it, so a project shared by several groups leaves all
		/// of them. Only each group's own collection changes, so this list can be enumerated safely
		/// while doing so.
		/// </summary>
		public void RemoveProject(string sProjectID)
			{
			if (this.Count > 0)
				{
				foreach  (ProjectGroup oPrjGrp in this)
					{
					if (oPrjGrp.ProjectIDsAndComments.ContainsKey(sProjectID))
						{
						oPrjGrp.ProjectIDsAndComments.Remove(sProjectID);			
						}
					}
				}
			}
			
		#endregion // Methods

		}
}
