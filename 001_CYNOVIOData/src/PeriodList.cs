/*
 * ArrayList of Period objects whose list position defines the sequence of periods. PredecessorOf,
 * SuccessorOf and Last read neighbours by index, and the finders return the first match or null.
 */
using System;
using System.Collections;

namespace CYNOVIO.Data
{
	/// <summary>
	/// Makes searching for a period/periodid easier
	/// </summary>
    [Serializable]

	public class PeriodList : ArrayList
	{
		#region Constructors
		
		public PeriodList() : base()
			{
			}
		
		#endregion // Constructors
		
		#region Methods
		
		/// <summary>
		/// An out-of-range index throws ArgumentOutOfRangeException; null comes back only when the
		/// element is not a Period.
		/// </summary>
		public Period FindByIndex(int iIndex)
			{
			return this[iIndex] as Period;		// Null value on failure!
			}

		
		public Period FindByID(string sID)
			{
			Period oPerd = null;
			if (this.Count > 0)
				{
				for (int i = 0; i < this.Count; i++)
					{
					if ((this[i] as Period).ID == sID)
						{
						oPerd = this[i] as Period;
						break;
						}
					}
				}
			return oPerd;		// Null value on failure!
			}
			
			
		public Period FindByName(string sPeriodName)
			{
			Period oPerd = null;
			if (this.Count > 0)
				{
				for (int i = 0; i < this.Count; i++)
					{
					if ((this[i] as Period).Name == sPeriodName)
						{
						oPerd = this[i] as Period;
						break;
						}
					}
				}
			return oPerd;		// Null value on failure!
			}
			
			/// <summary>
			/// Uses ArrayList's default comparer, so the resulting order comes from Period's own
			/// comparison and not from this method.
			/// </summary>
			public void SortByID()
			{
				Sort();
			}
		
		
		/// <summary>
		/// Returns null for a null argument, for the first period, or for a period not in the list,
		/// since IndexOf gives -1.
		/// </summary>
		public Period PredecessorOf(Period oPeriod)
			{
			Period oPrevPeriod = null;
			if (oPeriod != null)
				{
				int iIndex = this.IndexOf(oPeriod);
				if (iIndex > 0)
					{
					oPrevPeriod = this[iIndex - 1] as Period;
					}
				}
			return oPrevPeriod;
			}


		/// <summary>
		/// Returns null for the last period or for one not found in the list.
		/// </summary>
		public Period SuccessorOf(Period oPeriod)
			{
			Period oNextPeriod = null;
			if (oPeriod != null)
				{
				int iIndex = this.IndexOf(oPeriod);
				if ((iIndex >= 0) && (iIndex < (this.Count - 1)))
					{
					oNextPeriod = this[iIndex + 1] as Period;
					}
				}
			return oNextPeriod;
			}
			
		
		public Period Last()
			{
			Period oPeriod = null;
			if (this.Count > 0)
				{
				oPeriod = this[this.Count - 1] as Period;
				}
			return oPeriod;
			}
			
		
		#endregion // Methods
		}
}
