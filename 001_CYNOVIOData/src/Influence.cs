using System;
using System.Collections;

namespace CYNOVIO.Data
{
	/// <summary>
	/// One directed influence of a factor on another in an influence matrix.
	/// </summary>
	[Serializable]
	public class Influence
	{
		[xe("strength")]
		protected int m_iStrength = DH.INVALID_INT;
		[xe("delay")]
		protected int m_iDelay = DH.INVALID_INT;
		[xe("strength-dbl")]
		protected double m_dStrengthDbl = DH.INVALID_DOUBLE;
		[xe("delay-dbl")]
		protected double m_dDelayDbl = DH.INVALID_DOUBLE;
		[xe("comment-strength")]
		protected FString m_sCommentStrength;
		[xe("comment-delay")]
		protected FString m_sCommentDelay;

		public Influence(InfluenceMatrix oMatrix)
		{
			Matrix = oMatrix;
		}

		public Influence(InfluenceMatrix oMatrix, Factor oFrom, Factor oTo)
			: this(oMatrix)
		{
			FactorFrom = oFrom;
			FactorTo = oTo;
		}

		public InfluenceMatrix Matrix { get; private set; }
		public Factor FactorFrom { get; set; }
		public Factor FactorTo { get; set; }

		[xe("from-id")]
		public string FactorFromID
		{
			get { return FactorFrom?.ID; }
			set { FactorFrom = Matrix.WorkingProject.Factors.FindByID(value); }
		}

		[xe("to-id")]
		public string FactorToID
		{
			get { return FactorTo?.ID; }
			set { FactorTo = Matrix.WorkingProject.Factors.FindByID(value); }
		}

		/// <summary>Also sets StrengthDbl, which the analyses read.
		/// </summary>
		public int Strength
		{
			get { return m_iStrength; }
			set
			{
				m_iStrength = value;
				m_dStrengthDbl = value == DH.INVALID_INT ? DH.INVALID_DOUBLE : value;
			}
		}

		/// <summary>Also sets DelayDbl.
		/// </summary>
		public int Delay
		{
			get { return m_iDelay; }
			set
			{
				m_iDelay = value;
				m_dDelayDbl = value == DH.INVALID_INT ? DH.INVALID_DOUBLE : value;
			}
		}

		public double StrengthDbl { get { return m_dStrengthDbl; } set { m_dStrengthDbl = value; } }
		public double DelayDbl { get { return m_dDelayDbl; } set { m_dDelayDbl = value; } }
		public FString CommentStrength { get { return m_sCommentStrength; } set { m_sCommentStrength = value; } }
		public FString CommentDelay { get { return m_sCommentDelay; } set { m_sCommentDelay = value; } }
		public Hashtable NetParams { get; set; }
		public bool NetConnectionHighlighted { get; set; }
	}

	/// <summary>
	/// The factors of a closed chain of influences, in order.
	/// </summary>
	[Serializable]
	public class InfluenceLoop : FactorList
	{
	}

	[Serializable]
	public class InfluenceLoopList : ArrayList
	{
		/// <summary>A loop found again from another start factor (the same cycle, rotated) is not added twice.
		/// </summary>
		public void AddLoop(InfluenceLoop oLoop)
		{
			foreach (InfluenceLoop oKnown in this)
			{
				int iStart = oKnown.IndexOf(oLoop[0]);
				if (oKnown.Count == oLoop.Count && iStart >= 0)
				{
					int i = 1;
					while (i < oLoop.Count && oKnown[(iStart + i) % oKnown.Count] == oLoop[i])
					{
						i++;
					}
					if (i == oLoop.Count)
					{
						return;
					}
				}
			}
			Add(oLoop);
		}
	}
}
