using System.Collections; // IComparer
using System.Runtime.InteropServices; // ComVisibleAttribute
using System.Windows.Forms;

using CYNOVIO.Data;
using CYNOVIO.Controls;

namespace CYNOVIO.Controls
{
    /// <summary>
    /// This class implements a simple comparer for influences
    /// (order by source factor, then by target factor).
    /// </summary>
    [ComVisible(true)]
    public class InfluenceComparer : IComparer
	{
        /// <summary>
        /// A new FactorComparer is created for every comparison instead of using
        /// FactorComparer.Default.
        /// </summary>
        public InfluenceComparer()
        {
        }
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
            int iResult = 0;


            Influence oInfluenceX = x as Influence;
            Influence oInfluenceY = y as Influence;

            // Null or non-Influence items sort first, the same way FactorComparer handles
            // non-factors.
            if (null == oInfluenceX
                && null == oInfluenceY)
            {
                iResult = 0;
            }
            else if (null == oInfluenceX)
            {
                iResult = -1;
            }
            else if (null == oInfluenceY)
            {
                iResult = 1;
            }
            else
            {
                FactorComparer oFactorComparer = new FactorComparer();

                // compare by from factors
                iResult = oFactorComparer.Compare(
                    oInfluenceX.FactorFrom, oInfluenceY.FactorFrom);

                // if equal, compare to factors
                if (0 == iResult)
                {
                    // The target factor is compared only when the source factors rank equal.
                    iResult = oFactorComparer.Compare(
                        oInfluenceX.FactorTo, oInfluenceY.FactorTo);
                }
            }

            return iResult;
        }
    }
}
