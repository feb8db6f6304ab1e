/*
 * Stores directed influences between factors of a Project for one reference Period in a two-level
 * Hashtable: source factor, then target factor, then Influence. SetInfluence, GetInfluence,
 * DeleteInfluence and RemoveFactor edit that table. The sum methods walk it to total absolute
 * strengths leaving a factor (active) or reaching it (passive), counting only influences whose two
 * factors are both active in the current period, and the relative, normalised and controllability
 * ratios combine those sums. Loops runs a depth-first search through _Check from each factor
 * extension of the project's current period, passing its settings through three protected fields.
 * The copy, limit, completeness and loop methods dereference m_oProject, so a Project must be set
 * first.
 */
using System;
using System.Collections;

namespace CYNOVIO.Data
{
	/// <summary>
	/// Summary description for InfluenceMatrix.
	/// </summary>
    [Serializable]
	public class InfluenceMatrix
	{
		#region Fields
		
		#region Protected Instance Fields

		[xa("id")]
		protected string m_sID;
		/// <summary>
		/// Outer key is FactorFrom and each value is an inner Hashtable keyed by FactorTo holding
		/// the Influence, so there is one cell per ordered pair of distinct factors and no
		/// diagonal.
		/// </summary>
		protected Hashtable m_aRowTables;
		protected Project m_oProject;
		protected Period m_oReferencePeriod;
		
		#endregion // Protected Instance Fields
		
		#endregion // Fields
		
		#region Properties

		public string ID
			{
			get { return m_sID; }
			set { m_sID = value; }
			}
			

		public Project WorkingProject
			{
			get { return m_oProject; }
			set { m_oProject = value; }
			}
			

		/// <summary>
		/// Read-only here; it changes only through the first constructor or the ReferencePeriodID
		/// setter.
		/// </summary>
		public Period ReferencePeriod
			{
			get { return m_oReferencePeriod; }
			}


		[xe("period-id")]
		public string ReferencePeriodID
			{
			get { return (m_oReferencePeriod == null) ? null : m_oReferencePeriod.ID; }
			// Resolves the ID through the project's Periods. If the project or its Periods is
			// null, the assignment is silently ignored and the old period stays, so the project
			// must be set before this ID when loading.
			set { if ((m_oProject != null) && (m_oProject.Periods != null)) m_oReferencePeriod = m_oProject.Periods.FindByID(value); }
			}
			
		#endregion // Properties

        #region GPT Parameters

        #region Private Fields

        /// <summary>
        /// These defaults are overwritten by every Loops call and are read by _Check during the
        /// recursive search.
        /// </summary>
        protected bool m_bMutualConnections = true;
		protected int m_iMaxHops = 3;
		protected int m_iMinStrength = 1;

		#endregion

        #endregion

        #region Constructors

        public InfluenceMatrix(string sID, Project oProject, Period oReferencePeriod)
			{
			m_sID = sID;
			m_oProject = oProject;
			m_oReferencePeriod = oReferencePeriod;
			m_aRowTables = new Hashtable();
			}


		/// <summary>
		/// Leaves ID and reference period null; they must be filled in later through ID and
		/// ReferencePeriodID.
		/// </summary>
		public InfluenceMatrix(Project oProject)
			{
			m_oProject = oProject;
			m_aRowTables = new Hashtable();
			}


		#endregion // Constructors

		#region Methods

		/// <summary>
		/// Returns null and adds nothing unless sNewID is non-empty and oNewPeriod is non-null;
		/// otherwise the copy shares this matrix's project and factors.
		/// </summary>
		public InfluenceMatrix CreatePeriodCopy(string sNewID, Period oNewPeriod, bool bCopyMarker)
			{
			InfluenceMatrix oNewMtrx = null;
			if ((sNewID != null) && (sNewID.Length > 0) && (oNewPeriod != null))
				{
				oNewMtrx = new InfluenceMatrix(sNewID, m_oProject, oNewPeriod);
				// Influences returns null rather than an empty list for an empty matrix, hence the
				// null check before the loop.
				ArrayList aInfluences = this.Influences();
				if ((aInfluences != null) && (aInfluences.Count > 0))
					{
					foreach (Influence oInfl in aInfluences)
						{
						Influence oNewInfl = CreateInfluenceCopyToMatrix(oInfl, oNewMtrx, bCopyMarker);
						oNewMtrx.SetInfluence(oNewInfl);
						}
					}
				
				// The new matrix is registered with the project here, so each successful call adds
				// one more entry to InfluenceMatrices.
				m_oProject.InfluenceMatrices.Add(oNewMtrx);
				}
				
			return oNewMtrx;
			}


		public Influence CreateInfluenceCopyToMatrix(Influence oInfluence, InfluenceMatrix oMtrxTo, bool bCopyMarker)
			{
			// With bCopyMarker the marker is formatted from this matrix's reference period Name,
			// so ReferencePeriod must not be null in that case.
			string sMarker = bCopyMarker ? string.Format(cs80.S80013, this.ReferencePeriod.Name) : "";

			Influence oNewInfluence = null;
			if (oInfluence != null)
				{
				// The copy points at the same factor objects, and CreatePeriodCopy inserts it into
				// the target matrix with SetInfluence after this returns.
				oNewInfluence = new Influence(oMtrxTo, oInfluence.FactorFrom, oInfluence.FactorTo);
				oNewInfluence.Strength = oInfluence.Strength;
				oNewInfluence.Delay = oInfluence.Delay;
				oNewInfluence.StrengthDbl = oInfluence.StrengthDbl;
				oNewInfluence.DelayDbl = oInfluence.DelayDbl;
				// Comments are carried over only when DH.SNE holds for them and are passed through
				// Prepend with the marker; otherwise the copy gets null.
				oNewInfluence.CommentStrength = DH.SNE(oInfluence.CommentStrength) ? oInfluence.CommentStrength.Prepend(sMarker) : null;
				oNewInfluence.CommentDelay = DH.SNE(oInfluence.CommentDelay) ? oInfluence.CommentDelay.Prepend(sMarker) : null;
				}
			
			return oNewInfluence;
			}
			
		
		/// <summary>
		/// Returns null for a null factor, for the same factor on both axes, and for a missing row
		/// or cell, because the Hashtable indexer yields null for an absent key.
		/// </summary>
		public Influence GetInfluence(Factor oRowFactor, Factor oColumnFactor)
			{
			Influence oInfl = null;
			if ((oRowFactor != null) && (oColumnFactor != null) && (oRowFactor != oColumnFactor))
				{
				Hashtable aColTable = null;
				try
					{
					aColTable = m_aRowTables[oRowFactor] as Hashtable;
					}
				catch
					{
					}
				if (aColTable != null)
					{
					try
						{
						oInfl = aColTable[oColumnFactor] as Influence;
						}
					catch
						{
						}
					}
				}
				
			return oInfl;
			}
			
		
		/// <summary>
		/// The cell is keyed by the influence's own factors. Null factors or a self-influence are
		/// ignored without any signal.
		/// </summary>
		public void SetInfluence(Influence oInfluence)
			{
			if (oInfluence != null)
				{
				Factor oRowFactor = oInfluence.FactorFrom;
				Factor oColumnFactor = oInfluence.FactorTo;
				if ((oRowFactor != null) && (oColumnFactor != null) && (oRowFactor != oColumnFactor))
					{
					Hashtable aColTable = null;
					if (m_aRowTables.ContainsKey(oRowFactor))
						{
						aColTable = m_aRowTables[oRowFactor] as Hashtable;
						}

					// The row table is created on first use, so rows exist only for factors that
					// have at least one outgoing influence.
					if (aColTable == null)
						{
						aColTable = new Hashtable();
						m_aRowTables.Add(oRowFactor, aColTable);
						}
						
					// An existing cell is replaced, so setting the same pair twice keeps only the
					// later Influence.
					if (aColTable.ContainsKey(oColumnFactor))
						{
						aColTable[oColumnFactor] = oInfluence;
						}
					else
						{
						aColTable.Add(oColumnFactor, oInfluence);
						}
					}
				}
			}


		/// <summary>
		/// Returns 0 on success, -1 for null or identical factors, and -2 or -3 when a lookup or
		/// removal throws. A pair that was never set also gives 0, because Hashtable.Remove ignores
		/// absent keys.
		/// </summary>
		public int DeleteInfluence(Factor oRowFactor, Factor oColumnFactor)
			{
			int iResult = 0;

			if ((oRowFactor != null) && (oColumnFactor != null) && (oRowFactor != oColumnFactor))
				{
				Hashtable aColTable = null;
				try
					{
					aColTable = m_aRowTables[oRowFactor] as Hashtable;
					}
				catch
					{
					iResult = -2;	// this should not happen, yet it did
					}
				if ((iResult == 0) && (aColTable != null))
					{
					try
						{
						// The row table stays in place even when this leaves it empty.
						aColTable.Remove(oColumnFactor);
						}
					catch
						{
						iResult = -3;	// this should not happen, yet it did
						}
					}
				}
			else
				iResult = -1;	// no factors specified for deletion

			return iResult;
			}


		/// <summary>
		/// Drops the factor's own row and then its column from every remaining row, so no influence
		/// to or from it is left; the result is always 0.
		/// </summary>
		public int RemoveFactor(Factor oFactor)
			{
			int iResult = 0;

			if (m_aRowTables.Contains(oFactor))
				m_aRowTables.Remove(oFactor);
			if (m_aRowTables.Count > 0)
				{
				foreach (Hashtable aColTable in m_aRowTables.Values)
					{
					if (aColTable.Contains(oFactor))
						aColTable.Remove(oFactor);
					}
				}

			return iResult;
			}


		/// <summary>
		/// Flattens every cell into one list; the order follows Hashtable enumeration and is not
		/// defined.
		/// </summary>
		public ArrayList Influences()
			{
			ArrayList aInfl = null;
			if ((m_aRowTables != null) && (m_aRowTables.Count > 0))
				{
				aInfl = new ArrayList();
				foreach (Hashtable aColTable in m_aRowTables.Values)
					{
					if ((aColTable != null) && (aColTable.Count > 0))
						{
						foreach (Influence oInfl in aColTable.Values)
							{
							aInfl.Add(oInfl);
							}
						}
					}
				}
				
			return aInfl;
			}


		public ArrayList InfluencesOfFactor(Factor oFactor)
			{
			return this.InfluencesOfFactor(oFactor, false, false, false);
			}


		public ArrayList InfluencesOfFactor(Factor oFactor, bool bIsSourceOnly, bool bToVisibleFactorsOnly)
			{
			return this.InfluencesOfFactor(oFactor, bIsSourceOnly, bToVisibleFactorsOnly, false);
			}


		/// <summary>
		/// Collects influences whose source is oFactor, or whose target is oFactor unless
		/// bIsSourceOnly is set. Null influences and those with Strength equal to DH.INVALID_INT
		/// are always skipped, and zero strengths are skipped unless bIncludeZeroStrength is set.
		/// </summary>
		public ArrayList InfluencesOfFactor(Factor oFactor, bool bIsSourceOnly, bool bToVisibleFactorsOnly, bool bIncludeZeroStrength)
			{
			ArrayList aInfl = null;
			FactorExtension oFactorExtn = null;
			if ((oFactor != null) && (m_aRowTables != null) && (m_aRowTables.Count > 0))
				{
				aInfl = new ArrayList();
				foreach (Hashtable aColTable in m_aRowTables.Values)
					{
					if ((aColTable != null) && (aColTable.Count > 0))
						{
						foreach (Influence oInfl in aColTable.Values)
							{
							if ((oInfl != null) && (oInfl.Strength != DH.INVALID_INT))
								{
								if (bIncludeZeroStrength || (oInfl.Strength != 0))
									{
									if ((oFactor == oInfl.FactorFrom) || (!bIsSourceOnly && (oFactor == oInfl.FactorTo)))
										{
										oFactorExtn = oInfl.FactorTo.ExtensionForPeriod(m_oProject.CurrentPeriod, true);
										// Visibility is tested on the target factor's extension
										// for the project's CurrentPeriod. For an incoming
										// influence that target is oFactor itself, so oFactor's
										// own visibility decides.
										if (!bToVisibleFactorsOnly || ((oFactorExtn != null) && oFactorExtn.NetVisible))
											{
											aInfl.Add(oInfl);
											}
										}
									}
								}
							}
						}
					}
				}
			return aInfl;
			}


		/// <summary>
		/// Column total: oFactor is looked up in every row. Absolute values are used, so strengths
		/// -2 and 3 give 5.
		/// </summary>
		public int PassiveSum(Factor oFactor)
			{
			int iSum = 0;
			if ((oFactor != null) && (m_aRowTables != null) && (m_aRowTables.Count > 0))
				{
				foreach (Hashtable aColTable in m_aRowTables.Values)
					{
					if ((aColTable != null) && (aColTable.Count > 0))
						{
						Influence oInfl = aColTable[oFactor] as Influence;
						if ((oInfl != null) && oInfl.FactorFrom.IsActiveInCurrentPeriod() && oInfl.FactorTo.IsActiveInCurrentPeriod() && (oInfl.Strength != DH.INVALID_INT))
							{
							iSum += Math.Abs(oInfl.Strength);
							}
						}
					}
				}

			return iSum;
			}
			
		
		public int ActiveSum(Factor oFactor)
			{
			return this.ActiveSum(oFactor, false);
			}
			
		
		/// <summary>
		/// Row total over oFactor's own row. With bICFactorsOnly, a factor failing IsICFactor gives
		/// 0, and targets failing it are left out.
		/// </summary>
		public int ActiveSum(Factor oFactor, bool bICFactorsOnly)
			{
			int iSum = 0;
			if ((oFactor != null) && (m_aRowTables != null) && (m_aRowTables.Count > 0))
				{
				if (!bICFactorsOnly || oFactor.IsICFactor())
					{
					Hashtable aColTable = m_aRowTables[oFactor] as Hashtable;
					if (aColTable != null)
						{
						foreach (Influence oInfl in aColTable.Values)
							{
							if (oInfl.Strength != DH.INVALID_INT)
								{
								if (!bICFactorsOnly || oInfl.FactorTo.IsICFactor())
									{
									if (oInfl.FactorFrom.IsActiveInCurrentPeriod() && oInfl.FactorTo.IsActiveInCurrentPeriod())
										{
										iSum += Math.Abs(oInfl.Strength);
										}
									}
								}
							}
						}
					}
				}

			return iSum;
			}

		
		public double PassiveSumDbl(Factor oFactor)
			{
			double iSum = 0.0;
			if ((oFactor != null) && (m_aRowTables != null) && (m_aRowTables.Count > 0))
				{
				foreach (Hashtable aColTable in m_aRowTables.Values)
					{
					if ((aColTable != null) && (aColTable.Count > 0))
						{
						Influence oInfl = aColTable[oFactor] as Influence;
						if ((oInfl != null) && oInfl.FactorFrom.IsActiveInCurrentPeriod() && oInfl.FactorTo.IsActiveInCurrentPeriod() && (oInfl.StrengthDbl != DH.INVALID_DOUBLE))
							{
							iSum += Math.Abs(oInfl.StrengthDbl);
							}
						}
					}
				}

			return iSum;
			}
			
		
		public double ActiveSumDbl(Factor oFactor)
			{
			return this.ActiveSumDbl(oFactor, false);
			}
			
		
		/// <summary>
		/// Same filtering as ActiveSum, but it reads StrengthDbl and skips DH.INVALID_DOUBLE.
		/// </summary>
		public double ActiveSumDbl(Factor oFactor, bool bICFactorsOnly)
			{
			double iSum = 0.0;
			if ((oFactor != null) && (m_aRowTables != null) && (m_aRowTables.Count > 0))
				{
				if (!bICFactorsOnly || oFactor.IsICFactor())
					{
					Hashtable aColTable = m_aRowTables[oFactor] as Hashtable;
					if (aColTable != null)
						{
						foreach (Influence oInfl in aColTable.Values)
							{
							if (oInfl.StrengthDbl != DH.INVALID_DOUBLE)
								{
								if (!bICFactorsOnly || oInfl.FactorTo.IsICFactor())
									{
									if (oInfl.FactorFrom.IsActiveInCurrentPeriod() && oInfl.FactorTo.IsActiveInCurrentPeriod())
										{
										iSum += Math.Abs(oInfl.StrengthDbl);
										}
									}
								}
							}
						}
					}
				}

			return iSum;
			}


		/// <summary>
		/// Total of every valid absolute strength in the matrix, which equals the sum of all
		/// factors' active sums with no IC filter.
		/// </summary>
		public int ActiveSumSummary()
		{
			int iSum = 0;

			if ((m_aRowTables != null) && (m_aRowTables.Count > 0))
			{
					foreach (Hashtable aColTable in m_aRowTables.Values)
					{
						foreach (Influence oInfl in aColTable.Values)
							{
							if (oInfl.FactorFrom.IsActiveInCurrentPeriod() && oInfl.FactorTo.IsActiveInCurrentPeriod() && (oInfl.Strength != DH.INVALID_INT))
								{
									iSum += Math.Abs(oInfl.Strength);
								}
							}
					}
			}

			return iSum;
		}

		public double ActiveSumSummaryDbl()
		{
			double iSum = 0.0;

			if ((m_aRowTables != null) && (m_aRowTables.Count > 0))
			{
					foreach (Hashtable aColTable in m_aRowTables.Values)
					{
						foreach (Influence oInfl in aColTable.Values)
							{
							if (oInfl.FactorFrom.IsActiveInCurrentPeriod() && oInfl.FactorTo.IsActiveInCurrentPeriod() &&(oInfl.StrengthDbl != DH.INVALID_DOUBLE))
								{
									iSum += Math.Abs(oInfl.StrengthDbl);
								}
							}
					}
			}

			return iSum;
		}

		/// <summary>
		/// Largest row total over StrengthDbl. An empty matrix, or one with no qualifying cells,
		/// gives 0.0.
		/// </summary>
		public double ActiveSumMaximum()
			{
			double iMax = 0.0;
			double iSum = 0.0;

			if ((m_aRowTables != null) && (m_aRowTables.Count > 0))
				{
				foreach (Hashtable aColTable in m_aRowTables.Values)
					{
					iSum = 0.0;
					foreach (Influence oInfl in aColTable.Values)
						{
						if (oInfl.FactorFrom.IsActiveInCurrentPeriod() && oInfl.FactorTo.IsActiveInCurrentPeriod() && (oInfl.StrengthDbl != DH.INVALID_DOUBLE))
							{
							iSum += Math.Abs(oInfl.StrengthDbl);
							}
						}

					if (iSum > iMax)
						{
						iMax = iSum;
						}
					}
				}
				
			return iMax;
			}

		public double PassiveSumMaximum()
			{
			double iMax = 0.0;
			double iSum = 0.0;

			if ((m_aRowTables != null) && (m_aRowTables.Count > 0))
				{
				// Only factors that own a row are considered, so a factor that appears only as a
				// target does not take part in this maximum.
				foreach (Factor oFactorViewed in m_aRowTables.Keys)
					{
					iSum = 0.0;
					foreach (Hashtable aColTable in m_aRowTables.Values)
						{
						Influence oInfl = aColTable[oFactorViewed] as Influence;
						if ((oInfl != null) && oInfl.FactorFrom.IsActiveInCurrentPeriod() && oInfl.FactorTo.IsActiveInCurrentPeriod() && (oInfl.StrengthDbl != DH.INVALID_DOUBLE))
							{
							iSum += Math.Abs(oInfl.StrengthDbl);
							}
						}

					if (iSum > iMax)
						{
						iMax = iSum;
						}
					}
				}
				
			return iMax;
			}
		
	
		/// <summary>
		/// Share of the matrix total: an ActiveSumDbl of 4 against an ActiveSumSummaryDbl of 20
		/// gives 0.2. A null factor or a zero total gives DH.INVALID_DOUBLE.
		/// </summary>
		public double ActiveSumRelative(Factor oFactor)
			{
			double dRelSum = DH.INVALID_DOUBLE;
			if (oFactor != null)
				{
				double dSumFactor = this.ActiveSumSummaryDbl();
				double dActSum = this.ActiveSumDbl(oFactor);
				
				if ((dSumFactor != DH.INVALID_DOUBLE) && (dActSum != DH.INVALID_DOUBLE) && (dSumFactor != 0.0))
					{
					dRelSum = dActSum / dSumFactor;
					}
				}
				
			return dRelSum;
			}


		/// <summary>
		/// Uses the same denominator as ActiveSumRelative, so passive shares are also measured
		/// against the total of all strengths.
		/// </summary>
		public double PassiveSumRelative(Factor oFactor)
			{
			double dRelSum = DH.INVALID_DOUBLE;
			if (oFactor != null)
				{
				double dSumFactor = this.ActiveSumSummaryDbl();
				double dPassSum = this.PassiveSumDbl(oFactor);
				
				if ((dSumFactor != DH.INVALID_DOUBLE) && (dPassSum != DH.INVALID_DOUBLE) && (dSumFactor != 0.0))
					{
					dRelSum = dPassSum / dSumFactor;
					}
				}
				
			return dRelSum;
			}


		/// <summary>
		/// Counts factor extensions of the reference period, not the current period, through the
		/// project. A null list or a count of zero gives 0.
		/// </summary>
		public int ActiveSumLimit()
			{
			int iSumLimit = 0;
			int iCount = 0;
			
			FactorExtensionList aFactorExtns = m_oProject.FactorExtensionsForPeriod(m_oReferencePeriod);
			if (aFactorExtns != null)
				{
				iCount = aFactorExtns.Count;
				}

			if (iCount > 0)
				{
				// For example, 5 extensions give (5 - 1) * 3 = 12.
				iSumLimit = (iCount - 1) * 3;
				}
				
			return iSumLimit;
			}


		/// <summary>
		/// With a limit of 12 and an ActiveSumDbl of 6, this returns 0.5. Zero or one extension
		/// gives a limit of 0 and the result DH.INVALID_DOUBLE.
		/// </summary>
		public double ActiveSumNormalised(Factor oFactor)
			{
			double dSum = DH.INVALID_DOUBLE;

			// Calculate highest possible active sum
			// This is the number of factor-extensions visible in the selected period * 3 minus 3

			int iActSumLimit = this.ActiveSumLimit();

			if (iActSumLimit > 0)
				{
				dSum = this.ActiveSumDbl(oFactor) / iActSumLimit;
				}
			
			return dSum;
			}


		/// <summary>
		/// Divides by the same ActiveSumLimit that the active variant uses.
		/// </summary>
		public double PassiveSumNormalised(Factor oFactor)
			{
			double dSum = DH.INVALID_DOUBLE;

			// Calculate highest possible active sum
			// This is the number of factor-extensions visible in the selected period * 3 minus 3

			int iPassSumLimit = this.ActiveSumLimit();

			if (iPassSumLimit > 0)
				{
				dSum = this.PassiveSumDbl(oFactor) / iPassSumLimit;
				}
			
			return dSum;
			}


		/// <summary>
		/// Active sum over passive sum, so 6 over 3 gives 2.0. A passive sum of 0 gives
		/// DH.INVALID_DOUBLE.
		/// </summary>
		public double Controllability(Factor oFactor)
			{
			double dCtrl = DH.INVALID_DOUBLE;
			if (oFactor != null)
				{
				double dActiveSum = this.ActiveSumDbl(oFactor);
				double dPassiveSum = this.PassiveSumDbl(oFactor);
				
				if ((dActiveSum != DH.INVALID_DOUBLE) && (dPassiveSum != DH.INVALID_DOUBLE) && (dPassiveSum != 0.0))
					{
					dCtrl = dActiveSum / dPassiveSum;
					}
				}
				
			return dCtrl;
			}


		/// <summary>
		/// True when every ordered pair of distinct valid factors for the current period has a
		/// cell, whatever its value. A null or empty factor list counts as complete.
		/// </summary>
		public bool IsStrengthMatrixComplete()
			{
			bool bComplete = true;
			FactorList aValidFactors = m_oProject.ValidFactorsForCurrentPeriod();
			if ((aValidFactors != null) && (aValidFactors.Count > 0))
				{
				foreach (Factor oFactor1 in aValidFactors)
					{
					foreach (Factor oFactor2 in aValidFactors)
						{
						if ((oFactor1 != oFactor2) && (this.GetInfluence(oFactor1, oFactor2) == null))
							{
							bComplete = false;
							break;
							}
						}
					
					if (!bComplete)
						break;
					}
				}
				
			return bComplete;
			}


		/// <summary>
		/// Missing cells do not make this false; only an existing cell with a nonzero, valid
		/// strength and a Delay of 0 or less does.
		/// </summary>
		public bool IsDelayMatrixComplete()
			{
			bool bComplete = true;
			FactorList aValidFactors = m_oProject.ValidFactorsForCurrentPeriod();
			if ((aValidFactors != null) && (aValidFactors.Count > 0))
				{
				foreach (Factor oFactor1 in aValidFactors)
					{
					foreach (Factor oFactor2 in aValidFactors)
						{
						if (oFactor1 != oFactor2)
							{
							Influence oInfl = this.GetInfluence(oFactor1, oFactor2);
							if ((oInfl != null) && (oInfl.Strength != 0) && (oInfl.Strength != DH.INVALID_INT) && (oInfl.Delay <= 0))
								{
								bComplete = false;
								break;
								}
							}
						}
					
					if (!bComplete)
						break;
					}
				}
				
			return bComplete;
			}
		
	
		public InfluenceLoopList Loops(bool bMutualConnections, int iMaxHops, int iMinStrength)
			{
			return this.Loops(bMutualConnections, iMaxHops, iMinStrength, 0);
			}
			
		
		/// <summary>
		/// A value of 0 or less for iMaxLoopCount means no limit. Returns null when the matrix is
		/// empty or the current period has no factor extensions.
		/// </summary>
		public InfluenceLoopList Loops(bool bMutualConnections, int iMaxHops, int iMinStrength, int iMaxLoopCount)
			{
			InfluenceLoopList aLoops = null;
			
			m_bMutualConnections = bMutualConnections;
			m_iMaxHops = iMaxHops;
			m_iMinStrength = iMinStrength;

			if ((m_aRowTables != null) && (m_aRowTables.Count > 0))
				{
				FactorExtensionList aFactorExtns = m_oProject.FactorExtensionsForPeriod(m_oProject.CurrentPeriod, true);
				if ((aFactorExtns != null) && (aFactorExtns.Count > 0))
					{
					aLoops = new InfluenceLoopList();
					Factor oFactor = null;
					foreach (FactorExtension oFactorExtn in aFactorExtns)
						{
						oFactor = oFactorExtn.ParentFactor;
						// Each start factor begins with a null root and path, so the search for
						// cycles is restarted from every factor.
						_Check(oFactor, null, null, aLoops, iMaxLoopCount);
						if ((iMaxLoopCount > 0) && (aLoops.Count >= iMaxLoopCount))
							break;
						}
					}
				}

				
			return aLoops;
			}
			
			
		/// <summary>
		/// sPath holds the comma-joined IDs of the factors visited so far, and oRoot is fixed to
		/// the first factor on the path. Reaching oRoot again closes a loop.
		/// </summary>
		protected void _Check(Factor oTested, Factor oRoot, string sPath, InfluenceLoopList aLoopList, int iMaxLoopCount)
			{
			if (oTested != null)
				{
				int iHops = DH.ArrayCount(sPath, ',');
				if (oTested == oRoot)
					{
					// A loop is recorded only for a non-empty path and, when mutual connections
					// are off, only when iHops exceeds 2.
					if (DH.SNE(sPath) && (m_bMutualConnections || (iHops > 2)))
						{
						InfluenceLoop oLoop = new InfluenceLoop();
						string[] aHops = sPath.Split(',');
						if ((aHops != null) && (aHops.Length > 0))
							{
							Factor oHop = null;
							foreach (string sHop in aHops)
								{
								// IDs are mapped back through the project's Factors, and any ID
								// that does not resolve is left out of the loop.
								oHop = m_oProject.Factors.FindByID(sHop);
								if (oHop != null)
									oLoop.Add(oHop);
								}
							// The loop is still built when the cap is reached, but it is not
							// added, and this branch returns either way.
							if ((iMaxLoopCount <= 0) || (aLoopList.Count < iMaxLoopCount))
								{
								aLoopList.AddLoop(oLoop);
								}
							return;
							}
						}
					}
				else if (!DH.ArrayContains(sPath, ',', oTested.ID) && (iHops < m_iMaxHops))
					{
					if (oRoot == null)
						oRoot = oTested;
						
					if (DH.SE(sPath))
						sPath = oTested.ID;
					else
						sPath = sPath + "," + oTested.ID;
						
					// Follows only outgoing influences to visible targets, and the default filters
					// already drop zero and DH.INVALID_INT strengths.
					ArrayList aInfl = InfluencesOfFactor(oTested, true, true);
					if ((aInfl != null) && (aInfl.Count > 0))
						{
						foreach (Influence oInfl in aInfl)
							{
							// Influences weaker than m_iMinStrength in absolute value are not
							// followed. Once the loop cap is reached, the remaining influences of
							// this factor are abandoned.
							if (Math.Abs(oInfl.Strength) >= m_iMinStrength)
								{
								if ((iMaxLoopCount <= 0) || (aLoopList.Count < iMaxLoopCount))
									{
									_Check(oInfl.FactorTo, oRoot, sPath, aLoopList, iMaxLoopCount);
									}
								else
									return;
								}
							}
						}
					}
				}
			}
			
			
		/// <summary>
		/// True when oToBeTested has a nonzero outgoing influence to a visible target that is
		/// oReference.
		/// </summary>
		protected bool _CheckConnectionsForTarget(Factor oToBeTested, Factor oReference)
			{
			bool bIncluded = false;
			if ((oReference != null) && (oToBeTested != null))
				{
				ArrayList aInfl = this.InfluencesOfFactor(oToBeTested, true, true);
				if ((aInfl != null) && (aInfl.Count > 0))
					{
					foreach (Influence oInfl in aInfl)
						{
						if (oInfl.FactorTo == oReference)
							{
							bIncluded = true;
							break;
							}
						}
					}
				}
			return bIncluded;
			}

		#endregion // Methods

		}
}
