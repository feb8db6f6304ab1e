/*
 * Generic helpers convert between strings, enum values and other types for COM callers. Each
 * method catches any exception, logs it through WELVAVEX.Configuration.Log and returns its
 * fallback result instead of throwing.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace CYNOVIO.ChartHelper
{
	[ComVisible(true)]
	public static class Convert1
	{
		
		/// <summary>
		/// A null string keeps eDefaultValue and logs nothing. Names match case-insensitively. An
		/// unknown name, or a T that is not an enum, is logged and also leaves the default in
		/// place.
		/// </summary>
		public static T StringToEnum<T>(string sString, T eDefaultValue = default(T))
		{
			T result = eDefaultValue;
			try
			{
				if (sString != null)
				{
					if (typeof(T).BaseType == typeof(Enum))
					{
						result = (T)Enum.Parse(typeof(T), sString, true);
					}
					else
					{
						throw new ArgumentException("T must be of type System.Enum");
					}
				}
			}
			catch (Exception ex)
			{
				WELVAVEX.Configuration.Log.LogException(ex);
			}
			return result;
		}

		
		/// <summary>
		/// A T that is not an enum is logged and yields an empty string instead of the value's
		/// name.
		/// </summary>
		public static string EnumToString<T>(T eValue)
		{
			string result = string.Empty;
			try
			{
				if (typeof(T).BaseType == typeof(Enum))
				{
					result = eValue.ToString();
				}
				else
				{
					throw new ArgumentException("T must be of type System.Enum");
				}
			}
			catch (Exception ex)
			{
				WELVAVEX.Configuration.Log.LogException(ex);
			}
			return result;
		}

		
		/// <summary>
		/// Parsing uses the invariant culture, so "1.5" becomes 1.5 as a double on any machine. A
		/// null string or a failed conversion returns oDefaultValue.
		/// </summary>
		public static T StringToValue<T>(string sString, T oDefaultValue = default(T))
		{
			T result = oDefaultValue;
			try
			{
				if (sString != null)
				{
					result = (T)System.Convert.ChangeType(sString, typeof(T), CultureInfo.InvariantCulture);
				}
			}
			catch (Exception ex)
			{
				WELVAVEX.Configuration.Log.LogException(ex);
			}
			return result;
		}

		
		public static string ValueToString<T>(T oValue, string sFormat = null)
		{
			string text = string.Empty;
			try
			{
				// The value is turned into a string first; when a format is given it is applied to
				// the original value, so a numeric format such as "N2" takes effect.
				text = System.Convert.ToString(oValue, CultureInfo.InvariantCulture);
				if (sFormat != null)
				{
					text = string.Format(CultureInfo.InvariantCulture, "{0:" + sFormat + "}", oValue);
				}
			}
			catch (Exception ex)
			{
				WELVAVEX.Configuration.Log.LogException(ex);
			}
			return text;
		}
	}
}
