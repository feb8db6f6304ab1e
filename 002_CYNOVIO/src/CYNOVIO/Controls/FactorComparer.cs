using System;
using System.Collections; // IComparer
using System.Runtime.InteropServices; // ComVisibleAttribute

using CYNOVIO.Data;

namespace CYNOVIO.Controls
{
    /// <summary>
    /// This class implements a simple comparer for factors
    /// (order by factor type GP, GE, HK, SK, BK, then by id).
    /// </summary>
    [ComVisible(true)]
	public class FactorComparer : IComparer
	{
        #region Members
        /// <summary>
        /// One shared instance is enough because the comparer has no state.
        /// </summary>
        private static FactorComparer s_oDefaultComparer = new FactorComparer();

		/// <summary>
		/// This method returns the default comparer.
		/// </summary>
		public static FactorComparer Default
		{
			get
			{
				return s_oDefaultComparer;
			}
        }
        #endregion

        #region Implementation of IComparer
        /// <summary>
        /// This method implements the Compare-method of IComparer.
        /// </summary>
        /// <param name="x">This argument holds a reference to the first
        /// item to compare.</param>
        /// <param name="y">This argument holds a reference to the second
        /// item to compare.</param>
        /// <returns>0 if items are equal, a negative value if x is smaller,
        /// a positive value if x is bigger</returns>
        public int Compare(object x, object y)
        {
            Factor oFactorX = x as Factor;
            Factor oFactorY = y as Factor;

            // Null or non-Factor items sort before all factors.
            if (oFactorX == null
                && oFactorY == null)
                return 0;

            if (oFactorX == null)
                return -1;

            if (oFactorY == null)
                return 1;

            // compare factor types
            FactorType eTypeX = oFactorX.Type;
            FactorType eTypeY = oFactorY.Type;

            // IDs are compared as integers, so "10" sorts after "9". IDs that cannot be converted
            // all become DH.INVALID_INT.
            if (eTypeX == eTypeY)
            {
                // on same factor type: compare ids
                int iIdX = CYNOVIO_ControlHelper.ConvertToInt(oFactorX.ID);
                int iIdY = CYNOVIO_ControlHelper.ConvertToInt(oFactorY.ID);
                // The subtraction can overflow for IDs far apart, which would flip the sign of the
                // result.
                return iIdX - iIdY;
            }


            // Whichever type comes first in CBIFactorTypes wins. A type that is not in the table
            // ties with the other type at 0.
            foreach (CYNOVIO_FactorComboBoxItem item in
                ComboBoxItems.CBIFactorTypes)
            {
                if (item.Type == eTypeX)
                    return -1;
                else if (item.Type == eTypeY)
                    return 1;
            }
            return 0;
        }

        #endregion
    }
}
