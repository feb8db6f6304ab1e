using System.Collections;
using System.Runtime.InteropServices; // ComVisibleAttribute

using CYNOVIO.Data;

namespace CYNOVIO.Controls
{
    /// <summary>
    /// This struct holds only static item tables and lookups and carries no instance data.
    /// </summary>
    [ComVisible(true)]
    public struct ComboBoxItems
    {
        #region Pre-defined items

        /// <summary>
        /// This member summarizes the possible action states
        /// as CYNOVIO_ActionComboBoxItems.
        /// </summary>
        public static CYNOVIO_ActionComboBoxItem[] CBIActionStates =
            new CYNOVIO_ActionComboBoxItem[]
			{
				ComboBoxItems.CBIActionState.INPROGRESS, 
				ComboBoxItems.CBIActionState.PLANNED,
				ComboBoxItems.CBIActionState.FINISHED,
			};

        /// <summary>
        /// This member summarizes indicator ratings
        /// as CYNOVIO_IndicatorRatingComboBoxItems.
        /// </summary>
        public static CYNOVIO_IndicatorRatingComboBoxItem[] 
            CBIIndicatorRatings =
            new CYNOVIO_IndicatorRatingComboBoxItem[]
			{
				ComboBoxItems.CBIIndicatorRating.GOOD, 
				ComboBoxItems.CBIIndicatorRating.MEDIUM,
				ComboBoxItems.CBIIndicatorRating.BAD,
                ComboBoxItems.CBIIndicatorRating.UNKNOWN
			};

        /// <summary>
        /// This member summarizes the possible development goals
        /// as CYNOVIO_DevelopmentGoalComboBoxItems.
        /// </summary>
        public static CYNOVIO_DevelopmentGoalComboBoxItem[] 
            CBIDevelopmentGoals =
            new CYNOVIO_DevelopmentGoalComboBoxItem[]
			{
				ComboBoxItems.CBIDevelopmentGoal.INCREASE, 
				ComboBoxItems.CBIDevelopmentGoal.HOLD,
				ComboBoxItems.CBIDevelopmentGoal.DECREASE,
                ComboBoxItems.CBIDevelopmentGoal.UNKNOWN
			};

        /// <summary> This member summarizes the possible factor types
        /// as CYNOVIO_FactorComboBoxItems. </summary>
        public static CYNOVIO_FactorComboBoxItem[] CBIFactorTypes =
            new CYNOVIO_FactorComboBoxItem[]
			{
				ComboBoxItems.CBIFactorType.GP,
				ComboBoxItems.CBIFactorType.GE,
				ComboBoxItems.CBIFactorType.HK,
				ComboBoxItems.CBIFactorType.SK,
				ComboBoxItems.CBIFactorType.BK
			};
        
        #endregion

        #region Structures for pre-defined items
        public struct CBIFactorType
        {
            /// <summary>
            /// The order of CBIFactorTypes (GP, GE, HK, SK, BK) defines the sort order used by
            /// FactorComparer, so reordering that array changes the factor sorting.
            /// </summary>
            public static CYNOVIO_FactorComboBoxItem GP = new CYNOVIO_FactorComboBoxItem(
                cs60.S60346,
                CYNOVIO.Data.FactorType.GP);
            public static CYNOVIO_FactorComboBoxItem GE = new CYNOVIO_FactorComboBoxItem(
                cs60.S60347,
                CYNOVIO.Data.FactorType.GE);
            public static CYNOVIO_FactorComboBoxItem HK = new CYNOVIO_FactorComboBoxItem(
                cs60.S60348,
                CYNOVIO.Data.FactorType.HK);
            public static CYNOVIO_FactorComboBoxItem SK = new CYNOVIO_FactorComboBoxItem(
                cs60.S60349,
                CYNOVIO.Data.FactorType.SK);
            public static CYNOVIO_FactorComboBoxItem BK = new CYNOVIO_FactorComboBoxItem(
                cs60.S60350,
                CYNOVIO.Data.FactorType.BK);
        } // CYNOVIO.Controls.ComboBoxItems.CBIFactorType
        public struct CBIActionState
        {
            /// <summary>
            /// These statics are initialised before the arrays in ComboBoxItems use them, because
            /// the arrays reference members of separate nested types.
            /// </summary>
            public static CYNOVIO_ActionComboBoxItem FINISHED =
                new CYNOVIO_ActionComboBoxItem(
                cs60.S60351,
                CYNOVIO.Data.ActionState.FINISHED);
            public static CYNOVIO_ActionComboBoxItem INPROGRESS =
                new CYNOVIO_ActionComboBoxItem(
                cs60.S60352,
                CYNOVIO.Data.ActionState.INPROGRESS);
            public static CYNOVIO_ActionComboBoxItem PLANNED = 
                new CYNOVIO_ActionComboBoxItem(
                cs60.S60353,
                CYNOVIO.Data.ActionState.UNKNOWN);
        } // CYNOVIO.Controls.ComboBoxItems.CBIActionState
        public struct CBIIndicatorRating
        {
            public static CYNOVIO_IndicatorRatingComboBoxItem BAD = 
                new CYNOVIO_IndicatorRatingComboBoxItem(
                cs60.S60354,
                CYNOVIO.Data.IndicatorRating.BAD);
            public static CYNOVIO_IndicatorRatingComboBoxItem MEDIUM = 
                new CYNOVIO_IndicatorRatingComboBoxItem(
                cs60.S60355,
                CYNOVIO.Data.IndicatorRating.MEDIUM);
            public static CYNOVIO_IndicatorRatingComboBoxItem GOOD = 
                new CYNOVIO_IndicatorRatingComboBoxItem(
                cs60.S60356,
                CYNOVIO.Data.IndicatorRating.GOOD);
            /// <summary>
            /// The UNKNOWN rating and the UNKNOWN development goal share the same display string.
            /// </summary>
            public static CYNOVIO_IndicatorRatingComboBoxItem UNKNOWN =
                new CYNOVIO_IndicatorRatingComboBoxItem(
                cs60.S60357,
                CYNOVIO.Data.IndicatorRating.UNKNOWN);
        } // CYNOVIO.Controls.ComboBoxItems.CBIIndicatorRating

        public struct CBIDevelopmentGoal
        {
            public static CYNOVIO_DevelopmentGoalComboBoxItem DECREASE =
                new CYNOVIO_DevelopmentGoalComboBoxItem(
                cs60.S60358,
                CYNOVIO.Data.DevGoalType.DECREASE);
            public static CYNOVIO_DevelopmentGoalComboBoxItem HOLD =
                new CYNOVIO_DevelopmentGoalComboBoxItem(
                cs60.S60359,
                CYNOVIO.Data.DevGoalType.HOLD);
            public static CYNOVIO_DevelopmentGoalComboBoxItem INCREASE =
                new CYNOVIO_DevelopmentGoalComboBoxItem(
                cs60.S60360,
                CYNOVIO.Data.DevGoalType.INCREASE);
            public static CYNOVIO_DevelopmentGoalComboBoxItem UNKNOWN =
                new CYNOVIO_DevelopmentGoalComboBoxItem(
                cs60.S60357,
                CYNOVIO.Data.DevGoalType.UNKNOWN);
        } // CYNOVIO.Controls.ComboBoxItems.CBIDevelopmentGoal

        #endregion

        #region Search methods

        /// <summary>
        /// This method tries to find the corresponding item in the
        /// CBIIndicatorRatings array.
        /// </summary>
        /// <param name="pe">This argument holds an reference
        /// to the indicator rating.</param>
        /// <returns>The corresponding item, null if the
        /// specified enum value could not be found.</returns>
        public static CYNOVIO_IndicatorRatingComboBoxItem FindByIndicatorRating(
            IndicatorRating pe)
        {
            // The lookup returns the shared static instance, not a copy, so callers must not
            // change it. A value that is not in the table returns null.
            CYNOVIO_IndicatorRatingComboBoxItem oResult = null;

            try
            {
                foreach (CYNOVIO_IndicatorRatingComboBoxItem 
                    oCBIIndicatorRating in CBIIndicatorRatings)
                {
                    if (pe == oCBIIndicatorRating.Rating)
                    {
                        oResult = oCBIIndicatorRating;
                        break;
                    }
                }
            }
            catch (System.Exception)
            {
            }

            return oResult;
        } // FindByIndicatorRating

        /// <summary>
        /// This method tries to find the corresponding item in the
        /// CBIDevelopmentGoals array.
        /// </summary>
        /// <param name="pe">This argument holds an reference
        /// to the development goal.</param>
        /// <returns>The corresponding item, null if the
        /// specified enum value could not be found.</returns>
        public static CYNOVIO_DevelopmentGoalComboBoxItem FindByDevelopmentGoal(
            DevGoalType pe)
        {
            CYNOVIO_DevelopmentGoalComboBoxItem oResult = null;

            try
            {
                foreach (CYNOVIO_DevelopmentGoalComboBoxItem 
                    oCBIDevelopmentGoal in CBIDevelopmentGoals)
                {
                    if (pe == oCBIDevelopmentGoal.DevelopmentGoal)
                    {
                        oResult = oCBIDevelopmentGoal;
                        break;
                    }
                }
            }
            catch (System.Exception)
            {
            }

            return oResult;
        } // FindByDevelopmentGoal

        /// <summary>
        /// This method tries to find the corresponding item in the
        /// CBIActionStates array.
        /// </summary>
        /// <param name="peActionState">This argument holds an reference
        /// to the action state.</param>
        /// <returns>The corresponding item, null if the
        /// specified enum value could not be found.</returns>
        public static CYNOVIO_ActionComboBoxItem FindByActionState(ActionState peActionState)
        {
            CYNOVIO_ActionComboBoxItem oResult = null;

            try
            {
                foreach (CYNOVIO_ActionComboBoxItem oCBIActionState in CBIActionStates)
                {
                    if (peActionState == oCBIActionState.State)
                    {
                        oResult = oCBIActionState;
                        break;
                    }
                }
            }
            catch (System.Exception)
            {
            }

            return oResult;
        } // FindByActionState

        /// <summary>
        /// This method tries to find the correct combobox item
        /// for the specified factor type.
        /// </summary>
        /// <param name="peFactorType">This argument holds a reference
        /// to the factor type.</param>
        /// <returns>The corresponding item, null if the
        /// specified enum value could not be found.</returns>
        public static CYNOVIO_FactorComboBoxItem FindByFactorType(
            CYNOVIO.Data.FactorType peFactorType)
        {
            CYNOVIO_FactorComboBoxItem oResult = null;

            try
            {
                foreach (CYNOVIO_FactorComboBoxItem oFactorCBI in CBIFactorTypes)
                {
                    if (peFactorType == oFactorCBI.Type)
                    {
                        oResult = oFactorCBI;
                        break;
                    }
                }
            }
            catch (System.Exception)
            {
            }

            return oResult;
        } // FindByFactorType

        /// <summary>
        /// This method tries to find the correct combobox items
        /// for the specified factor types.
        /// </summary>
        /// <param name="paTypes">This argument holds a list of factor types.</param>
        /// <returns>A list of corresponding items, empty if the
        /// specified enum values could not be found.</returns>
        public static IList FindByFactorTypes(
            params CYNOVIO.Data.FactorType[] paTypes)
        {
            // Types without a matching item are skipped, so the result can be shorter than
            // paTypes. The list keeps the order of paTypes, including duplicates.
            IList oResult = new ArrayList();

            if (null != paTypes)
            {
                try
                {
                    // collect values for all specified factors
                    foreach (CYNOVIO.Data.FactorType eFactorType in paTypes)
                    {
                        object oValue = FindByFactorType(eFactorType);
                        if (null != oValue)
                        {
                            oResult.Add(oValue);
                        }
                    } // foreach (FactorType eFactorType in oTypes)
                }
                catch (System.Exception oEx)
                {
                    WELVAVEX.Configuration.Log.LogException(oEx);
                }
            } // not null

            return oResult;
        } // FindByFactorTypes
        #endregion
    }
} // namespace CYNOVIO.Controls
