using System.Collections.Generic;

namespace CYNOVIO.Data
	{
	#region Summary List Class

	/// <summary>
	/// Summary description for QQSAssessmentList.
	/// </summary>
	public class QQSAssessmentList : List<QQSAssessment>
		{
		public QQSAssessmentList() : base()
			{
			}


		/// <summary>
		/// Merges the percentage keys of all assessments into one ascending list without
		/// duplicates. Returns null for an empty list, and an empty list when no assessment has
		/// keys.
		/// </summary>
		public List<int> AllPercentages()
			{
			List<int> aPrcnts = null;
			if (this.Count > 0)
				{
				aPrcnts = new List<int>();
				foreach (QQSAssessment oAsmt in this)
					{
					if (oAsmt.Count > 0)
						{
						// Get Percentage keys and sort them
						int[] prcnts = new int[oAsmt.Keys.Count];
						oAsmt.Keys.CopyTo(prcnts, 0);
						List<int> aPrcnt1 = new List<int>(prcnts);
						aPrcnt1.Sort();

						// Compile a list of all percentages (no duplicates)
						foreach (int iPrcnt1 in aPrcnt1)
							{
							if (!aPrcnts.Contains(iPrcnt1))
								{
								aPrcnts.Add(iPrcnt1);
								}
							}
						}
					}
				}
			if (aPrcnts != null)
				aPrcnts.Sort();
			return aPrcnts;
			}
		}

		#endregion
	}
