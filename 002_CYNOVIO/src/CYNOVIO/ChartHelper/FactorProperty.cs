/*
 * Holds the values describing one factor as plain get/set properties, with no validation and no
 * logic linking one value to another. Current values sit beside their Previous and NormalizedOld
 * counterparts. Nothing here copies a current value into its counterpart, so a caller who needs
 * the old figure must save it before overwriting. Id and Name start as null, both markers as empty
 * strings, Type as its zero value and every number as 0.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CYNOVIO.ChartHelper
{
	[ComVisible(true)]
	public class FactorProperty
	{
		private string m_sId;

		private string m_sName;

		/// <summary>
		/// Starts as an empty string rather than null, so reading it needs no null check until a
		/// caller assigns null.
		/// </summary>
		private string m_sMarker = string.Empty;

		/// <summary>
		/// Like Marker, it starts empty and is never updated from Marker by this class.
		/// </summary>
		private string m_sPreviousMarker = string.Empty;

		private Data.FactorType m_eType;

		private double m_dQuantity;

		private double m_dQuality;

		private double m_dSystematic;

		private double m_dActiveSumAbsolute;

		private double m_dPassiveSumAbsolute;

		/// <summary>
		/// The old normalized sums are kept independently; setting ActiveSumNormalized or
		/// PassiveSumNormalized leaves them untouched.
		/// </summary>
		private double m_dActiveSumNormalizedOld;

		private double m_dPassiveSumNormalizedOld;

		private double m_dActiveSumNormalized;

		private double m_dPassiveSumNormalized;

		private double m_dQQSAverage;

		private double m_dControlAbility;

		private double m_dImprovementPotential;

		private double m_dLeverage;

		private int m_iEvaluatedDimensions;

		/// <summary>
		/// Importance and ImportancePercent are stored separately; neither is computed from the
		/// other.
		/// </summary>
		private int m_iImportance;

		private double m_dImportancePercent;

		/// <summary>
		/// BubbleSize, XValue and YValue hold whatever the caller assigns; they are not derived
		/// from the quantity, quality or systematics fields.
		/// </summary>
		private double m_dBubbleSize;

		private double m_dXValue;

		private double m_dYValue;

		/// <summary>
		/// The Previous fields keep the earlier quantity, quality and systematics values side by
		/// side with the current ones, for comparison.
		/// </summary>
		private double m_dPreviousSystematic;

		private double m_dPreviousQuantity;

		private double m_dPreviousQuality;

		public string Id
		{
			get
			{
				return m_sId;
			}
			set
			{
				m_sId = value;
			}
		}

		public string Name
		{
			get
			{
				return m_sName;
			}
			set
			{
				m_sName = value;
			}
		}

		public string Marker
		{
			get
			{
				return m_sMarker;
			}
			set
			{
				m_sMarker = value;
			}
		}

		public string PreviousMarker
		{
			get
			{
				return m_sPreviousMarker;
			}
			set
			{
				m_sPreviousMarker = value;
			}
		}

		public Data.FactorType Type
		{
			get
			{
				return m_eType;
			}
			set
			{
				m_eType = value;
			}
		}

		public double Quantity
		{
			get
			{
				return m_dQuantity;
			}
			set
			{
				m_dQuantity = value;
			}
		}

		public double Quality
		{
			get
			{
				return m_dQuality;
			}
			set
			{
				m_dQuality = value;
			}
		}

		/// <summary>
		/// The property name is plural while its backing field is m_dSystematic, so searches for
		/// either spelling must allow for both.
		/// </summary>
		public double Systematics
		{
			get
			{
				return m_dSystematic;
			}
			set
			{
				m_dSystematic = value;
			}
		}

		public double PreviousQuantity
		{
			get
			{
				return m_dPreviousQuantity;
			}
			set
			{
				m_dPreviousQuantity = value;
			}
		}

		public double PreviousQuality
		{
			get
			{
				return m_dPreviousQuality;
			}
			set
			{
				m_dPreviousQuality = value;
			}
		}

		public double PreviousSystematics
		{
			get
			{
				return m_dPreviousSystematic;
			}
			set
			{
				m_dPreviousSystematic = value;
			}
		}

		public double ActiveSumAbsolute
		{
			get
			{
				return m_dActiveSumAbsolute;
			}
			set
			{
				m_dActiveSumAbsolute = value;
			}
		}

		public double PassiveSumAbsolute
		{
			get
			{
				return m_dPassiveSumAbsolute;
			}
			set
			{
				m_dPassiveSumAbsolute = value;
			}
		}

		public double ActiveSumNormalizedOld
		{
			get
			{
				return m_dActiveSumNormalizedOld;
			}
			set
			{
				m_dActiveSumNormalizedOld = value;
			}
		}

		public double PassiveSumNormalizedOld
		{
			get
			{
				return m_dPassiveSumNormalizedOld;
			}
			set
			{
				m_dPassiveSumNormalizedOld = value;
			}
		}

		public double ActiveSumNormalized
		{
			get
			{
				return m_dActiveSumNormalized;
			}
			set
			{
				m_dActiveSumNormalized = value;
			}
		}

		public double PassiveSumNormalized
		{
			get
			{
				return m_dPassiveSumNormalized;
			}
			set
			{
				m_dPassiveSumNormalized = value;
			}
		}

		public double QQSAverage
		{
			get
			{
				return m_dQQSAverage;
			}
			set
			{
				m_dQQSAverage = value;
			}
		}

		public double ControlAbility
		{
			get
			{
				return m_dControlAbility;
			}
			set
			{
				m_dControlAbility = value;
			}
		}

		public double ImprovementPotential
		{
			get
			{
				return m_dImprovementPotential;
			}
			set
			{
				m_dImprovementPotential = value;
			}
		}

		public double Leverage
		{
			get
			{
				return m_dLeverage;
			}
			set
			{
				m_dLeverage = value;
			}
		}

		public int EvaluatedDimensions
		{
			get
			{
				return m_iEvaluatedDimensions;
			}
			set
			{
				m_iEvaluatedDimensions = value;
			}
		}

		public int Importance
		{
			get
			{
				return m_iImportance;
			}
			set
			{
				m_iImportance = value;
			}
		}

		public double ImportancePercent
		{
			get
			{
				return m_dImportancePercent;
			}
			set
			{
				m_dImportancePercent = value;
			}
		}

		public double BubbleSize
		{
			get
			{
				return m_dBubbleSize;
			}
			set
			{
				m_dBubbleSize = value;
			}
		}

		public double XValue
		{
			get
			{
				return m_dXValue;
			}
			set
			{
				m_dXValue = value;
			}
		}

		public double YValue
		{
			get
			{
				return m_dYValue;
			}
			set
			{
				m_dYValue = value;
			}
		}

		/// <summary>
		/// Leaves every field at the initial value set in its declaration.
		/// </summary>
		public FactorProperty()
		{
		}
	}
}
