using System;
using System.Runtime.InteropServices;  // ComVisibleAttribute
using System.Windows.Forms;

using CYNOVIO.Data;

namespace CYNOVIO.Controls
{
    /// <summary>
    /// This class is the basic class for combo box items that
    /// are used in the CYNOVIO-project combo box controls.
    /// </summary>
    [ComVisible(true)]
    public class CYNOVIO_ComboBoxItem
    {
        #region Constructor
        /// <summary>
        /// The CYNOVIO_ComboBoxItem Constructor sets some default values
        /// which makes it possible to use the ComboboxItem in standard
        /// Windows Controls and DevExpress controls.
        /// </summary>
        /// <param name="poDisplayValue">This argument holds an reference to
        /// the display value that is used as Text property of the combobox
        /// item.</param>
        /// <param name="poValue">This argument holds a reference to
        /// an object that will be stored inside Value property as data storage.</param>
        public CYNOVIO_ComboBoxItem(string poDisplayValue, object poValue)
        {
            // Both values are stored as given and cannot be changed afterwards.
            m_sDisplayValue = poDisplayValue;
            m_oValue = poValue;
        }
        #endregion

        #region The selected item
        /// <summary>
        /// This member holds the stored value.
        /// </summary>
        public object Value
        {
            get
            {
                return m_oValue;
            }
        }
        /// <summary>
        /// This member holds the displayed text.
        /// </summary>
        public string DisplayValue
        {
            get
            {
                return m_sDisplayValue;
            }
        }
        #endregion

        #region Overloaded methods
        /// <summary>
        /// This method overrides the ToString() method it just
        /// returns the current value of the DisplayValue member.
        /// </summary>
        /// <returns>The display value.</returns>
        public override string ToString()
        {
            // Windows Forms and DevExpress list controls show ToString(), so the display value is
            // what appears in the list.
            return DisplayValue;
        }
        #endregion

        #region Member variables
        private string m_sDisplayValue;
        private object m_oValue;
        #endregion
    }

    [ComVisible(true)]
    public class CYNOVIO_FactorComboBoxItem : CYNOVIO_ComboBoxItem
    {
        public CYNOVIO_FactorComboBoxItem(string psDisplayValue, CYNOVIO.Data.FactorType peFactorType)   
            : base (psDisplayValue, peFactorType)
        {
        }

        /// <summary>
        /// Gets the value as FactorType.
        /// </summary>
        public CYNOVIO.Data.FactorType Type
        {
            get
            {
                // This is an unboxing cast, which only succeeds because the constructor always
                // stores a FactorType.
                return (CYNOVIO.Data.FactorType)this.Value;
            }
        }
    }

    [ComVisible(true)]
    public class CYNOVIO_ActionComboBoxItem : CYNOVIO_ComboBoxItem
    {
        public CYNOVIO_ActionComboBoxItem(string psDisplayValue, ActionState peActionState)
            : base(psDisplayValue, peActionState)
        {
        }

        /// <summary>
        /// Gets the value as ActionState.
        /// </summary>
        public ActionState State
        {
            get
            {
                    // This cast works only because the constructor always stores an ActionState.
                    return (ActionState)this.Value;
            }
        }
    }

    [ComVisible(true)]
    public class CYNOVIO_DevelopmentGoalComboBoxItem : CYNOVIO_ComboBoxItem
    {
        public CYNOVIO_DevelopmentGoalComboBoxItem(string psDisplayValue, DevGoalType pe)
            : base(psDisplayValue, pe)
        {
        }

        /// <summary>
        /// Gets the value as DevGoalType.
        /// </summary>
        public DevGoalType DevelopmentGoal
        {
            get
            {
                return (DevGoalType)this.Value;
            }
        }
    }

    [ComVisible(true)]
    public class CYNOVIO_IndicatorRatingComboBoxItem : CYNOVIO_ComboBoxItem
    {
        public CYNOVIO_IndicatorRatingComboBoxItem(string psDisplayValue, IndicatorRating pe)
            : base(psDisplayValue, pe)
        {
        }

        /// <summary>
        /// Gets the value as IndicatorRating.
        /// </summary>
        public IndicatorRating Rating
        {
            get
            {
                return (IndicatorRating)this.Value;
            }
        }
    }

    [ComVisible(true)]
    public class CYNOVIO_PeriodComboBoxItem : CYNOVIO_ComboBoxItem
    {
        public CYNOVIO_PeriodComboBoxItem(string psDisplayValue, Period poPeriod)
            : base(psDisplayValue, poPeriod)
        {
        }

        /// <summary>
        /// Gets the value as Period.
        /// </summary>
        public Period PeriodItem
        {
            get
            {
                // A Period is stored by reference, so later changes to the Period are visible
                // through this item.
                return (Period)this.Value;
            }
        }
    }

	/// <summary>
	/// This class implements an CYNOVIO like radio group item value.
	/// </summary>
    [ComVisible(true)]
    public class CYNOVIO_RadioGroupItemValue
	{
		/// <summary>
		/// Any enum type is accepted. Callers must cast Value back to the enum they expect.
		/// </summary>
		public CYNOVIO_RadioGroupItemValue(string psDisplayValue, System.Enum peValue)
        {
			m_sDisplayValue = psDisplayValue;
            m_eValue = peValue;
        }

		/// <summary>
		/// This property retrieves the enum member.
		/// </summary>
		public System.Enum Value
		{
			get
			{
				return m_eValue;
			}
		}

		/// <summary>
		/// This member variable retrieves the displayed value.
		/// </summary>
		public string DisplayValue
		{
			get
			{
				return m_sDisplayValue;
			}
		}

        /// <summary>
        /// This member overloads the default ToString member in order
        /// to provide a correct caption to our wrapper object.
        /// </summary>
        /// <returns>Displayed text</returns>
        public override string ToString()
        {
            return DisplayValue;
        }

		private string m_sDisplayValue;
		private System.Enum m_eValue;
	}
}
