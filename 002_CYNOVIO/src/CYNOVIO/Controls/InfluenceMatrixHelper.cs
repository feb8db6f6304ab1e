using System;
using System.Drawing; // Color
using System.Drawing.Drawing2D; // LinearGradientBrush
using System.Runtime.InteropServices; // ComVisibleAttribute

using CYNOVIO.Data;

using WELVAVEX.Configuration;

namespace CYNOVIO.Controls
{
	/// <summary>
	/// This class holds static helper methods for factor controls and
	/// objects.
	/// </summary>
    [ComVisible(true)]
    public class InfluenceMatrixHelper
	{
        #region Constants and members
        /// <summary>
        /// This enum describes the type of the matrix.
        /// </summary>
        public enum MatrixType
        {
            /// <summary>
            /// The numeric values 0 and 1 may be stored or compared elsewhere, so keep them stable.
            /// </summary>
            Impact = 0,
            Delay = 1
        }

        /// <summary>
        /// The delay texts are compared in StringToDelay after the input is lower-cased, so they
        /// only round-trip if these strings are themselves lower case.
        /// </summary>
        static string cs_Delay1 = cs60.S60362;
        static string cs_Delay2 = cs60.S60363;
        static string cs_Delay3 = cs60.S60364;
        static string cs_Delay4 = cs60.S60365;
        #endregion

        #region Formatting methods

        /// <summary>
        /// This method creates a brush with a specified color.
        /// </summary>
        /// <param name="oColor">This argument holds a reference to the
        /// color of the brush.</param>
        /// <param name="oBounds">This argument holds a reference to
        /// the area to draw.</param>
        /// <returns>The created brush.
        /// </returns>
        public static Brush CreateBrush(Color oColor, RectangleF oBounds)
        {
            Brush oResult = null;

            // An empty rectangle cannot define a gradient, so a solid brush is used instead.
            if (oBounds.IsEmpty)
            {
                oResult = new SolidBrush(oColor);
            }
            else
            {
                // The gradient runs at 270 degrees from the full colour to a colour halfway to
                // white. The caller owns the brush and must dispose it.
                oResult = new LinearGradientBrush(
                    oBounds,
                    oColor,
                    GetLightenColor(
                    oColor, 0.5f),
                    270f);
            }

            return oResult;
        } // CreateBrush

        /// <summary>
        /// This method creates a brush with a specified color.
        /// </summary>
        /// <param name="oColor">This argument holds a reference to the
        /// color of the brush.</param>
        /// <param name="oBounds">This argument holds a reference to
        /// the area to draw.</param>
        /// <returns>The created brush.
        /// </returns>
        public static Brush CreateBrush(Color oColor, Rectangle oBounds)
        {
            return CreateBrush(oColor, new RectangleF(oBounds.Location, oBounds.Size));
        } // CreateBrush

        /// <summary>
        /// This method determines the color
        /// that corresponds to the given factor.
        /// </summary>
        /// <param name="oFactor">This column holds a reference to
        /// the specified for which we need color information.</param>
        /// <param name="oColor">This argument is used for returning
        /// the colur of the factor type.</param>
        /// <returns>true = success, otherwise false</returns>
        public static bool ColorOfFactor(
            Factor oFactor,
            ref Color oColor)
        {
            bool bRet_Val = false;

            if (oFactor != null)
            {
                bRet_Val = true;

                // A factor type with no configured colour returns false and leaves oColor
                // unchanged.
                switch (oFactor.Type)
                {
                    case CYNOVIO.Data.FactorType.BK:
                        oColor = Config.Colors.BK;
                        break;
                    case CYNOVIO.Data.FactorType.GE:
                        oColor = Config.Colors.GE;
                        break;
                    case CYNOVIO.Data.FactorType.GP:
                        oColor = Config.Colors.GP;
                        break;
                    case CYNOVIO.Data.FactorType.HK:
                        oColor = Config.Colors.HK;
                        break;
                    case CYNOVIO.Data.FactorType.SK:
                        oColor = Config.Colors.SK;
                        break;
                    default:
                        bRet_Val = false;
                        break;
                } // switch(oFactor.FactorType)
            } // if (oFactor != null)

            return bRet_Val;
        } // ColorOfFactor
        #endregion

        #region Matrix helper methods

        /// <summary>
        /// This method retrieves the value in the specified influence
		/// of the specified matrix type.
        /// </summary>
        /// <param name="oInfluence">This argument holds an reference to
        /// the influence for which we need the data.</param>
        /// <param name="eMatrixType">This argument holds the type
        /// of our matrix.</param>
        /// <returns>The value as string (an empty string if the value is invalid).</returns>
        public static string GetValue(
            Influence oInfluence,
            MatrixType eMatrixType)
        {
            string sResult = "";

            if (null != oInfluence)
            {
                // read impact value
                int iValue = oInfluence.Strength;

                if (MatrixType.Impact == eMatrixType)
                {
                    // Only strengths from -3 to 3 are shown. Anything outside that range, such as
                    // an invalid marker, gives an empty cell.
                    if ((iValue >= -3) && (iValue <= 3))
                    {
                        sResult = iValue.ToString();
                    }
                    else
                    {
                        // no influence --> empty cell
                        sResult = "";
                    }
                }
                else if (MatrixType.Delay == eMatrixType)
                {
                    // to avoid suggestion about factor and influence state
                    // from data base, always show the latest edited values!
                    if ((iValue >= -3) &&
                        (iValue <= 3) &&
                        (iValue != 0))
                    {
                        // A delay is only shown for a real, non-zero influence. Delay 0 or any
                        // value outside 1–4 gives an empty string.
                        switch (oInfluence.Delay)
                        {
                            case 1:
                                sResult = cs_Delay1;
                                break;
                            case 2:
                                sResult = cs_Delay2;
                                break;
                            case 3:
                                sResult = cs_Delay3;
                                break;
                            case 4:
                                sResult = cs_Delay4;
                                break;
                            default:
                                sResult = "";
                                break;
                        }
                    }
                    else
                    {
                        // Null, rather than an empty string, means there is no influence at all in
                        // the delay matrix, so callers can tell the two cases apart.
                        sResult = null;
                        // no real value
                    }
                }
            } 
            else if (MatrixType.Delay == eMatrixType)
            {
                sResult = null;
            }

            return sResult;
        } // GetValue

        /// <summary>
        /// This method sets the value in the specified influence
        /// of the specified matrix type.
        /// </summary>
        /// <param name="oInfluence">This argument holds an reference to
        /// the influence for which we need the data.</param>
        /// <param name="eMatrixType">This argument holds the type
        /// of our matrix.</param>
        /// <param name="oValue">This argument holds the value of the
        /// influence.</param>
        /// <returns>true if the specified value was valid.</returns>
        public static bool SetValue(
            Influence oInfluence,
            MatrixType eMatrixType,
            object oValue)
        {
            bool bResult = true;

            if (null != oInfluence)
            {
                if (MatrixType.Impact == eMatrixType)
                {
                    // The strength is not range-checked here, so any convertible integer is
                    // stored. Only values that cannot be converted return false.
                    int iValue = CYNOVIO_ControlHelper.ConvertToInt(oValue, DH.INVALID_INT);
                    if (DH.INVALID_INT == iValue)
                    {
                        bResult = false;
                    }
                    else
                    {
                        oInfluence.Strength = iValue;
                    }
                }
                else if (MatrixType.Delay == eMatrixType)
                {
                    // Delay input never fails: unknown or null text is stored as delay 0.
                    string sString = "";
                    if (oValue != null)
                    {
                        sString = oValue.ToString().ToLower();
                    }

                    oInfluence.Delay = InfluenceMatrixHelper.StringToDelay(sString);
                }
            } // not null

            return bResult;
        } // SetValue 

        /// <summary>
        /// This method converts delay number to text
        /// </summary>
        /// <param name="iDelay">This argument holds a reference to a
        /// number indicating a delay between 0..4</param>
        /// <returns>Display string.</returns>
        public static string DelayToString(int iDelay)
        {
            // Values outside 1–4, including 0, give an empty string. This is the inverse of
            // StringToDelay.
            string result = "";
            switch (iDelay)
            {
                case 1:
                    result = cs_Delay1;
                    break;
                case 2:
                    result = cs_Delay2;
                    break;
                case 3:
                    result = cs_Delay3;
                    break;
                case 4:
                    result = cs_Delay4;
                    break;
            }
            return result;
        }

        /// <summary>
        /// This method converts delay as text to number.
        /// </summary>
        /// <param name="sDelay">This argument holds a reference to a
        /// a string representing the delay value.</param>
        /// <returns>A number indicating a delay between 0..4.</returns>
        public static int StringToDelay(string sDelay)
        {
            int result = 0;
            // Trim and ToLower throw on null, so callers must pass a string. SetValue passes an
            // empty string instead of null.
            sDelay = sDelay.Trim();
            sDelay = sDelay.ToLower();
            if (sDelay == cs_Delay1)
            {
                result = 1;
            }
            else if (sDelay == cs_Delay2)
            {
                result = 2;
            }
            else if (sDelay == cs_Delay3)
            {
                result = 3;
            }
            else if (sDelay == cs_Delay4)
            {
                result = 4;
            }
            return result;
        }
        #endregion

        #region Support methods

        /// <summary>
        /// Each channel moves toward 255 by fFactor. Example: R=100 with factor 0.5 gives
        /// (155*0.5)+100 = 177.5, truncated to 177. Alpha is kept.
        /// </summary>
        static Color GetLightenColor(Color oColor, float fFactor)
        {
            float fR = (float)(255 - oColor.R) * fFactor + oColor.R;
            float fG = (float)(255 - oColor.G) * fFactor + oColor.G;
            float fB = (float)(255 - oColor.B) * fFactor + oColor.B;
            return Color.FromArgb(oColor.A, (int)fR, (int)fG, (int)fB);
        }

        #endregion
    } // CYNOVIO.Controls.InfluenceMatrixHelper
}
