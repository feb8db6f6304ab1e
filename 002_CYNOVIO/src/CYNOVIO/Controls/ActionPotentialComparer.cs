/*
 * Orders factors for one period by a score built from an influence matrix and each factor's QQS
 * record for that period. The comparer keeps the matrix and period and computes ActionPotential
 * for both sides of each pair, so lower scores sort first. Equal scores fall back to
 * FactorComparer.Default. ActionPotential returns the passive sum times the averaged QQS values
 * divided by the active sum, and yields 0 for null inputs, a zero passive sum or no positive
 * average.
 */
using System.Collections;
using System.Runtime.InteropServices; // ComVisibleAttribute

using CYNOVIO.Data;

namespace CYNOVIO.Controls
{
    [ComVisible(true)]
    public class ActionPotentialComparer : IComparer
    {
        readonly InfluenceMatrix m_oMatrix;
        readonly Period m_oPeriod;

        public ActionPotentialComparer(InfluenceMatrix  poMatrix, Period poPeriod)
        {
            m_oMatrix = poMatrix;
            m_oPeriod = poPeriod;
        }

        public int Compare(object x, object y)
        {
            int iResult = 0;

            // An argument that is not a Factor becomes null through the as-cast, so it scores 0.
            double ax = ActionPotential(x as Factor, m_oMatrix, m_oPeriod);
            double ay = ActionPotential(y as Factor, m_oMatrix, m_oPeriod);

            if (ax > ay)
            {
                iResult = 1;
            }
            else if (ax < ay)
            {
                iResult = -1;
            }
            else // == in case of same action potential value
            {
                // Ties, including two scores of 0, defer to FactorComparer.Default, so equal
                // scores still sort by factor type and then by ID.
                iResult = FactorComparer.Default.Compare(x, y);
            }

            return iResult;
        }
        public static double ActionPotential(
            Factor poFactor,
            InfluenceMatrix poMatrix,
            Period poPeriod)
        {
            // Each QQS part stays 0 unless its Used flag is set and its AsIs value is not
            // DH.INVALID_INT, yet it still counts in the division by three.
            double dGoals = 0, dQualities = 0, dQuantities = 0;
            double dResult = 0;

            if (null == poFactor || null == poMatrix || null == poPeriod)
            {
                return 0;
            }

            // passive sum is denominator
            double dDenominator = poMatrix.PassiveSum(poFactor);
            if (0 == dDenominator)
            {
                return 0;
            }

            // active sum is numerator
            double dNumerator = poMatrix.ActiveSum(poFactor);

            QQSRecord oQQS = poFactor.QQSForPeriod(poPeriod);
            if (null != oQQS)
            {
                // are systematics set inside QQS table?
                if (true == oQQS.SystematicsUsed
                    && DH.INVALID_INT != oQQS.SystematicsAsIs)
                {
                    dGoals = System.Convert.ToDouble(oQQS.SystematicsAsIs);
                }

                // are qualities set inside QQS table?
                if (true == oQQS.QualityUsed
                    && DH.INVALID_INT != oQQS.QualityAsIs)
                {
                    dQualities = System.Convert.ToDouble(oQQS.QualityAsIs);
                }

                // are quantities set inside QQS table?
                if (true == oQQS.QuantityUsed
                    && DH.INVALID_INT != oQQS.QuantityAsIs)
                {
                    dQuantities = System.Convert.ToDouble(oQQS.QuantityAsIs);
                }
            }

            // calculate average of QQS
            double dAverage = (dQualities + dQuantities + dGoals) / 3;

            // A negative average is clamped to 0, which the next check turns into a result of 0.
            if (dAverage <= 0)
            {
                dAverage = 0;
            }

            // check if any value was set (or just 0s)
            if (0 == dAverage)
            {
                return 0;
            }

            // Example: passive sum 4, active sum 2 and QQS values 3, 6 and 0 give an average of 3,
            // dTemp = 2 / 4 / 3 = 1/6, and a result of 6.
            double dTemp = dNumerator / dDenominator / dAverage;

            dResult = 1 / dTemp;

            return dResult;
        }
    }
}
