using System;
using System.Threading;
using System.Globalization;

using CYNOVIO.Data;

namespace CYNOVIO.IMEX.Word
{
	/////////////////////////////////////////////////////////////////////////////
	//
	// Class IWH
	//
	/////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// A static class that offers IMEX-Word specific methods.
	/// </summary>
	public static class IWH
	{

		/// <summary>
		/// Shared by all three PreparePicture overloads so each generated shape id stays distinct
		/// within a process; it is never reset.
		/// </summary>
		private static long s_lPictureCounter = 0L;

		/// <summary>
		/// Returns the given string value. If the value is null an empty
		/// string is returned instead. This method exists for convenience
		/// reasons to make code more readable.
		/// </summary>
		public static string _ToString(string sValue)
		{
			if (sValue == null) return "";
			return sValue;
		}

		/// <summary>
		/// Returns the given FString value. If the value is null an empty
		/// fstring is returned instead. This method exists for convenience
		/// reasons to make code more readable.
		/// </summary>
		public static FString _ToString(FString fsValue)
		{
			if (fsValue == null) return FString.Empty;
			return fsValue;
		}

		/// <summary>
		/// Returns the given int value as a string value. If the value equals
		/// DH.INVALID_INT then a '-' (string) is returned instead. This
		/// method exists for convenience reasons to make code more readable.
		/// </summary>
		public static string _ToString(
				int iValue)
		{
			// DH.INVALID_INT prints as a bare "-" so missing values show no units.
			if (iValue == DH.INVALID_INT) return "-";
			return iValue.ToString();
		}

		/// <summary>
		/// Returns the given int value as a string value. If the value equals
		/// DH.INVALID_INT then a '-' (string) is returned instead. If the specified
		/// units are not null the method returns <value><space><units>.
		/// This method exists for convenience
		/// reasons to make code more readable.
		/// </summary>
		public static string _ToString(
				int iValue, string sUnits)
		{
			// Both branches yield "-" for DH.INVALID_INT; units are appended only to a valid
			// value, e.g. 5 and "h" give "5 h".
			if (sUnits != null)
			{
				if (iValue == DH.INVALID_INT) return "-";
				return iValue.ToString() + " " + sUnits;
			}
			else
			{
				if (iValue == DH.INVALID_INT) return "-";
				return iValue.ToString();
			}
		}

		/// <summary>
		/// Returns the given double value as a string value. If the value equals
		/// DH.INVALID_DOUBLE then a '-' (string) is returned instead. This
		/// method exists for convenience reasons to make code more readable.
		/// </summary>
		public static string _ToString(
				double   dValue,
				int?     iDecPlaces = null)
		{
			if (iDecPlaces == null)
			{
				if (dValue == DH.INVALID_DOUBLE) return "-";
				return dValue.ToString();
			}
			else
			{
				if (dValue == DH.INVALID_DOUBLE) return "-";
				// iDecPlaces becomes a fixed-point format, e.g. 2 gives "F2" and 3.14159 prints as
				// "3.14" in the current culture.
				return dValue.ToString("F" + iDecPlaces.ToString());
			}
		}

		/// <summary>
		/// Returns the given double value as a string value with the specified
		/// units appended. If the value equals
		/// DH.INVALID_DOUBLE then a '-' (string) is returned instead. This
		/// method exists for convenience
		/// reasons to make code more readable.
		/// </summary>
		public static string _ToString(
				double   dValue,
				string   sUnits,
				int?     iDecPlaces = null)
		{
			string sRet = "-";

			if (dValue != DH.INVALID_DOUBLE)
			{
				if (iDecPlaces == null)
				{
					sRet = dValue.ToString();
				}
				else
				{
					sRet = dValue.ToString("F" + iDecPlaces.ToString());
				}

				if (sUnits != null)
				{
					sRet += " " + sUnits;
				}
			}

			return sRet;
		}

		/// <summary>
		/// Returns the displayable string for the given boolean value.
		/// This method exists for convenience
		/// reasons to make code more readable.
		/// </summary>
		public static string _ToString(bool bValue)
		{
			if (!bValue)
			{
				return cs70.S70548;
			}
			return cs70.S70547;
		}

		/// <summary>
		/// Returns the given DateTime value as a string value. If the value equals
		/// DH.INVALID_DATE then a '-' (string) is returned instead. This
		/// method exists for convenience reasons to make code more readable.
		/// </summary>
		public static string _ToString(DateTime dtValue)
		{
			// The short date pattern of the current thread culture is used, so the same date
			// prints differently per culture.
			if (dtValue != DH.INVALID_DATE)
			{
				return dtValue.ToString("d", Thread.CurrentThread.CurrentCulture);
			}
			return "-";
		}

		/// <summary>
		/// Returns the user readable text for a given DevGoalType enum value.
		/// This method exists for convenience reasons to make code more readable.
		/// </summary>
		public static string _ToString(DevGoalType eValue)
		{
			string sRet = null;

			switch (eValue)
			{
				case DevGoalType.INCREASE:
				{
					sRet = cs70.S70311;
				} break;

				case DevGoalType.HOLD:
				{
					sRet = cs70.S70312;
				} break;

				case DevGoalType.DECREASE:
				{
					sRet = cs70.S70313;
				} break;

				default:
				{
					// Any value not listed, including UNKNOWN, prints as "?".
					sRet = "?";
				} break;

			}

			return sRet;
		}

		/// <summary>
		/// Returns the user readable text for a given ActionState enum value.
		/// This method exists for convenience reasons to make code more readable.
		/// </summary>
		public static string _ToString(ActionState eValue)
		{
			string sRet = null;

			switch (eValue)
			{
				case ActionState.INPROGRESS:
				{
					sRet = cs70.S70314;
				} break;

				case ActionState.UNKNOWN:
				{
					sRet = cs70.S70315;
				} break;

				case ActionState.FINISHED:
				{
					sRet = cs70.S70316;
				} break;

				default:
				{
					sRet = "?";
				} break;

			}
			return sRet;
		}

		/// <summary>
		/// Returns a WordML picture fragment for a rating icon, or an empty string for UNKNOWN. A
		/// value outside the switch still produces a picture with an empty source. Requires gb.Doc
		/// to be a WordMLTemplate, or the cast yields null and the call throws.
		/// </summary>
		public static string PreparePicture(QQSRating eValue)
		{
			string sRet = "";

			if (eValue != QQSRating.UNKNOWN)
			{
				string sName = "";
				string sTitle = "";

				switch (eValue)
				{
					case QQSRating.GOOD:
					{
						sName = "cynovio-symbol-1.gif";
						sTitle = "cynovio-symbol-1";
					} break;

					case QQSRating.MEDIUM:
					{
						sName = "cynovio-symbol-2.gif";
						sTitle = "cynovio-symbol-2";
					} break;

					case QQSRating.BAD:
					{
						sName = "cynovio-symbol-3.gif";
						sTitle = "cynovio-symbol-3";
					} break;
				}


				sRet = "<w:pict xmlns:w=\"http://schemas.microsoft.com/office/word/2003/wordml\" " +
					"xmlns:o=\"urn:schemas-microsoft-com:office:office\" " +
					"xmlns:v=\"urn:schemas-microsoft-com:vml\">" +
					"<v:shape id=\"_x0000_i" + s_lPictureCounter.ToString() + "\" type=\"#" + (gb.Doc as WordMLTemplate).CsShapeType + "\" " +
					"style=\"width:12pt;height:12pt\">" +
					"<v:imagedata src=\"wordml://" + sName + "\" o:title=\"" + sTitle + "\"/>" +
					"</v:shape>" +
					"</w:pict>";

				// Incremented only after a picture is built, so UNKNOWN consumes no id.
				s_lPictureCounter++;
			}

			return sRet;
		}

		public static string PreparePicture(IndicatorRating eValue)
		{
			string sRet = "";

			if (eValue != IndicatorRating.UNKNOWN)
			{
				string sName = "";
				string sTitle = "";

				switch (eValue)
				{
					case IndicatorRating.GOOD:
					{
						sName = "cynovio-symbol-1.gif";
						sTitle = "cynovio-symbol-1";
					} break;

					case IndicatorRating.MEDIUM:
					{
						sName = "cynovio-symbol-2.gif";
						sTitle = "cynovio-symbol-2";
					} break;

					case IndicatorRating.BAD:
					{
						sName = "cynovio-symbol-3.gif";
						sTitle = "cynovio-symbol-3";
					} break;
				}


				sRet = "<w:pict xmlns:w=\"http://schemas.microsoft.com/office/word/2003/wordml\" " +
					"xmlns:o=\"urn:schemas-microsoft-com:office:office\" " +
					"xmlns:v=\"urn:schemas-microsoft-com:vml\">" +
					"<v:shape id=\"_x0000_i" + s_lPictureCounter.ToString() + "\" type=\"#" + (gb.Doc as WordMLTemplate).CsShapeType + "\" " +
					"style=\"width:12pt;height:12pt\">" +
					"<v:imagedata src=\"wordml://" + sName + "\" o:title=\"" + sTitle + "\"/>" +
					"</v:shape>" +
					"</w:pict>";

				s_lPictureCounter++;
			}

			return sRet;
		}

		/// <summary>
		/// Goal types use symbols 4 to 6, separate from the rating symbols 1 to 3.
		/// </summary>
		public static string PreparePicture(DevGoalType eValue)
		{
			string sRet = "";

			if (eValue != DevGoalType.UNKNOWN)
			{
				string sName = "";
				string sTitle = "";

				switch (eValue)
				{
					case DevGoalType.DECREASE:
					{
						sName = "cynovio-symbol-4.gif";
						sTitle = "cynovio-symbol-4";
					} break;

					case DevGoalType.HOLD:
					{
						sName = "cynovio-symbol-5.gif";
						sTitle = "cynovio-symbol-5";
					} break;

					case DevGoalType.INCREASE:
					{
						sName = "cynovio-symbol-6.gif";
						sTitle = "cynovio-symbol-6";
					} break;
				}


				sRet = "<w:pict xmlns:w=\"http://schemas.microsoft.com/office/word/2003/wordml\" " +
					"xmlns:o=\"urn:schemas-microsoft-com:office:office\" " +
					"xmlns:v=\"urn:schemas-microsoft-com:vml\">" +
					"<v:shape id=\"_x0000_i" + s_lPictureCounter.ToString() + "\" type=\"#" + (gb.Doc as WordMLTemplate).CsShapeType + "\" " +
					"style=\"width:12pt;height:12pt\">" +
					"<v:imagedata src=\"wordml://" + sName + "\" o:title=\"" + sTitle + "\"/>" +
					"</v:shape>" +
					"</w:pict>";

				s_lPictureCounter++;
			}

			return sRet;
		}

		public static bool _IsTrue(string sValue)
		{
			bool bRet = false;

			// Null or empty input is false; otherwise the lowercased value is compared against
			// id.Yes.
			if (!String.IsNullOrEmpty(sValue))
			{
				string sValueLower = sValue.ToLower();

				if(gb.Cmds.EqualsOneOf(sValueLower, id.Yes))
				{
					bRet = true;
				}
			}

			return bRet;
		}

		/// <summary>
		/// Lowercases, drops '-' and '_', and spells out umlauts and ß, so "Ziel-Typ" and "zieltyp"
		/// compare equal.
		/// </summary>
		public static void NormalizeString(ref string sValue)
		{
			if (!String.IsNullOrEmpty(sValue))
			{
				sValue = sValue.ToLower();
				sValue = sValue.Replace("-", "");
				sValue = sValue.Replace("_", "");
				sValue = sValue.Replace("ä", "ae");
				sValue = sValue.Replace("ö", "oe");
				sValue = sValue.Replace("ü", "ue");
				sValue = sValue.Replace("ß", "ss");
			}
		}

	} // class IWH

} // namespace CYNOVIO.IMEX.Word
