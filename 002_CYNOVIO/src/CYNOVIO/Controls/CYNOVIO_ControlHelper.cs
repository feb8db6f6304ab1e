using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices; // ComVisibleAttribute

using DevExpress.XtraEditors.Repository; // RepositoryItemComboBox
using DevExpress.XtraGrid;

using WELVAVEX.Configuration;

using CYNOVIO.Data;

namespace CYNOVIO.Controls
{
    /// <summary>
    /// This object implements a ControlHelper class that
    /// provides static methods for commonly used stuff concerning 
    /// controls like EditValidation, Validation of data, 
    /// and some other things.
    /// </summary>
    [ComVisible(true)]
    public class CYNOVIO_ControlHelper
    {
        #region Data validation methods

        /// <summary>
        /// This method sets the BackColor property of a bunch of
        /// controls (inherited from Control) according to the given
        /// result type.
        /// </summary>
        /// <param name="oInput">This argument holds a reference to the
        /// control that needs to be updated.</param>
        /// <param name="eValidateResult">This argument holds the current
        /// state of the input.</param>
        public static void ValidateAction(Control oInput,
            FieldValidateResultType eValidateResult)
        {
            // A null control is ignored and no colour is changed.
            if (null != oInput)
            {
                // Memo subclasses count as editable only when they are not ReadOnly, even if
                // Enabled is true. For other controls the Enabled flag decides.
                bool bEnabled = oInput.Enabled;

                // does the control belong to a subclass 
                // where we have a special ReadOnly property?
                if (oInput is CYNOVIO_Memo_WF)
                {
                    bEnabled = !((CYNOVIO_Memo_WF)oInput).ReadOnly;
                }
                if (oInput is CYNOVIO_Memo_WF)
                {
                    bEnabled = !((CYNOVIO_Memo_WF)oInput).ReadOnly;
                }
                if (oInput is CYNOVIO_MemoForEditor)
                {
                    bEnabled = !((CYNOVIO_MemoForEditor)oInput).ReadOnly;
                }

                // For memos that are not ReadOnly, the Enabled property is read again by
                // reflection so a disabled memo still shows as disabled.
                if (true == bEnabled)
                {
                    // check property for enabled state
                    PropertyInfo oInfo = oInput.GetType().GetProperty(
                        "Enabled", typeof(bool));

                    if (null != oInfo)
                    {
                        bEnabled =
                            (bool)oInfo.GetValue(oInput, (object[])null);
                    }
                } // if (true == bEnabled)

                // do we have a enabled control?
                if (bEnabled)
                {
                    // Green, disabled and any unknown result all get the normal background. Only
                    // red (must) and yellow (should) are highlighted.
                    switch (eValidateResult)
                    {
                        case FieldValidateResultType.green:
                            oInput.BackColor =
                                Config.Colors.EditBgNormal;
                            break;
                        case FieldValidateResultType.red:
                            oInput.BackColor =
                                Config.Colors.EditBgMust;
                            break;
                        case FieldValidateResultType.yellow:
                            oInput.BackColor =
                                Config.Colors.EditBgShould;
                            break;
                        case FieldValidateResultType.disabled:
                            oInput.BackColor =
                                Config.Colors.EditBgNormal;
                            break;
                        default: // in all other cases: use normal
                            oInput.BackColor =
                                Config.Colors.EditBgNormal;
                            break;
                    } // switch (eValidateResult)
                } // if (bEnabled)
                else
                {
                    // no --> disabled
                    oInput.BackColor =
                        SystemColors.ControlLight;
                } // else (Enabled)
            } // not null
        } // ValidateAction
        #endregion

        #region Data convert methods
        /// <summary>
        /// This method tries to convert an object into a variable of
        /// type int.
        /// </summary>
        /// <param name="oValue">This argument holds a reference to
        /// the data that should be converted.</param>
        /// <returns>The value of the object or the default value
        /// iDefault, if the object couldn't be converted.</returns>
        public static int ConvertToInt(object oValue, int iDefault)
        {
            // A null input or a value that cannot be converted returns iDefault, and the
            // conversion exception is swallowed.
            int iResult = iDefault;

            if (null != oValue)
            {
                try
                {
                    // Convert.ToInt32 rounds doubles to even, so 2.5 becomes 2, and it throws on
                    // out-of-range values, which fall back to iDefault.
                    iResult = System.Convert.ToInt32(oValue);
                }
                catch (Exception)
                {
                    iResult = iDefault;
                }
            }

            return iResult;
        }

        /// <summary>
        /// This method tries to convert an object into a variable of
        /// type int.
        /// </summary>
        /// <param name="oValue">This argument holds a reference to
        /// the data that should be converted.</param>
        /// <returns>The value of the object if valid or 
        /// DH.INVALID_INT otherwise.</returns>
        public static int ConvertToInt(object oValue)
        {
            // DH.INVALID_INT is the "no value" marker that callers compare against.
            return ConvertToInt(oValue, DH.INVALID_INT);
        }

        /// <summary>
        /// This method tries to convert an object into a variable of
        /// type double.
        /// </summary>
        /// <param name="oValue">This argument holds a reference to
        /// the data that should be converted.</param>
        /// <returns>The value of the object or the default value
        /// dDefault, if the object couldn't be converted.</returns>
        public static double ConvertToDouble(object oValue, double dDefault)
        {
            double dResult = dDefault;

            if (null != oValue)
            {
                try
                {
                    // String input is parsed with the current culture, so the decimal separator
                    // depends on the user's locale.
                    dResult = System.Convert.ToDouble(oValue);
                }
                catch (Exception)
                {
                    dResult = dDefault;
                }
            }

            return dResult;
        }

        /// <summary>
        /// This method tries to convert an object into a variable of
        /// type double.
        /// </summary>
        /// <param name="oValue">This argument holds a reference to
        /// the data that should be converted.</param>
        /// <returns>The value of the object if valid or 
        /// DH.INVALID_DOUBLE otherwise.</returns>
        public static double ConvertToDouble(object oValue)
        {
            return ConvertToDouble(oValue, DH.INVALID_DOUBLE);
        }

        /// <summary>
        /// This method tries to convert an object into a variable of
        /// type float.
        /// </summary>
        /// <param name="oValue">This argument holds a reference to
        /// the data that should be converted.</param>
        /// <returns>The value of the object or the default value
        /// fDefault, if the object couldn't be converted.</returns>
        public static float ConvertToFloat(object oValue, float fDefault)
        {
            float fResult = fDefault;

            if (null != oValue)
            {
                try
                {
                    // The value goes through double and is then narrowed, so large or precise
                    // values lose precision rather than failing.
                    fResult = (float)(System.Convert.ToDouble(oValue));
                }
                catch (Exception)
                {
                    fResult = fDefault;
                }
            }

            return fResult;
        }

        /// <summary>
        /// Only the text "true", in any letter case, gives true. Any other non-null value, such as
        /// "1" or "yes", gives false rather than bDefault.
        /// </summary>
        public static bool ConvertToBool(object oValue, bool bDefault)
        {
            bool bResult = bDefault;

            if (null != oValue)
            {
                try
                {
                    bResult = ((oValue.ToString().ToLower().Equals("true")));
                }
                catch (Exception)
                {
                    bResult = bDefault;
                }
            }

            return bResult;
        }
        #endregion

        #region Data format methods

        /// <summary>
        /// This method retrieves a string
        /// (short delay / medium delay)
        /// that is normally used in the matrix legend
        /// </summary>
        /// <param name="piShortDelay">This argument holds an reference to
        /// the short time delay of a factor.</param>
        /// <param name="piMediumDelay">This argument holds an reference to
        /// the middle time delay of a factor.</param>
        /// <returns>The delay values in matrix legend compatible format.</returns>
        public static string DelayMatrixLegendText(
            int piShortDelay,
            int piMediumDelay)
        {
            // DH.INVALID_INT marks a delay that is not set. Each of the four combinations of set
            // and unset values picks its own format string.
            int iValueShort = piShortDelay;
            int iValueMiddle = piMediumDelay;
            string sResult = null;

            if (iValueShort != CYNOVIO.Data.DH.INVALID_INT)
            {
                if (iValueMiddle != CYNOVIO.Data.DH.INVALID_INT)
                {
                    sResult = 
                        string.Format(cs60.S60482,
                        iValueShort.ToString(), iValueMiddle.ToString());
                }
                else
                {
                    sResult =
                        string.Format(cs60.S60483, iValueShort.ToString());
                }
            }
            else if (iValueMiddle != CYNOVIO.Data.DH.INVALID_INT)
            {
                sResult = string.Format(cs60.S60484, iValueMiddle.ToString());
            }
            else 
            {
                // no valid data
                sResult = cs60.S60485;
            }

            return sResult;
        } // DelayMatrixLegendText

        #endregion

        /// <summary>true when white text reads better than black on the given background (dark colour).</summary>
        public static bool UseWhiteTextOn(Color oBack)
        {
            return oBack.R * 299 + oBack.G * 587 + oBack.B * 114 < 128000;
        }
    } // CYNOVIO.Controls.ControlHelper
} // CYNOVIO.Controls
