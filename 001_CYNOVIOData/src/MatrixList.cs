/*
 * ArrayList of InfluenceMatrix objects with lookup by reference period or by ID, returning null
 * when nothing matches.
 */
using System;
using System.Collections;

namespace CYNOVIO.Data
{
	/// <summary>
	/// Summary description for MatrixList
	/// </summary>
    [Serializable]

	public class MatrixList : ArrayList
	{
		public MatrixList()
			{
			}

		#region Methods
		
		public InfluenceMatrix FindByPeriod(Period oPeriod)
			{
			InfluenceMatrix oInfl = null;
			if (oPeriod != null)
				{
				// Scans from the end, so when several matrices match, the one added last wins.
				// Each element must be an InfluenceMatrix.
				for (int i = this.Count - 1; i >= 0; i--)
					{
					if ((this[i] as InfluenceMatrix).ReferencePeriod == oPeriod)
						{
						oInfl = this[i] as InfluenceMatrix;
						break;
						}
					}
				}
			return oInfl;		// Null value on failure!
			}
			
		
		public InfluenceMatrix FindByID(string sID)
			{
			InfluenceMatrix oInfl = null;
			for (int i = this.Count - 1; i >= 0; i--)
				{
				if ((this[i] as InfluenceMatrix).ID == sID)
					{
					oInfl = this[i] as InfluenceMatrix;
					break;
					}
				}
			return oInfl;		// Null value on failure!
			}
			
		#endregion // Methods

		}
}
