/*
 * Static string utilities cover merging and filtering arrays, separator-delimited lists, lenient
 * parsing with fallbacks, emptiness checks, scanning for digits and letters, filtering
 * NameValueCollection keys and cleaning file names. Most methods answer null, empty or unparsable
 * input with null, false, a negative index or a caller-supplied default rather than throwing. Many
 * of them check for emptiness through NotEmpty and IsEmpty, which treat null and zero-length
 * strings alike.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using CYNOVIO.Data;

namespace WELVAVEX.Strings
{
	[ComVisible(true)]
	public sealed class SH
	{
		
		private const string csStdDateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fff";

		/// <summary>
		/// A new array is built only when both inputs are non-empty. Otherwise the other argument
		/// itself is returned, so {"a"} plus {} yields the same instance as the first argument, and
		/// two nulls yield null.
		/// </summary>
		public static string[] ConcatStringArrays(string[] sArray1, string[] sArray2)
		{
			string[] array = null;
			if (sArray1 != null)
			{
				if (sArray2 != null)
				{
					if (sArray1.Length != 0)
					{
						if (sArray2.Length != 0)
						{
							array = new string[sArray1.Length + sArray2.Length];
							int num = 0;
							for (int i = 0; i < sArray1.Length; i++)
							{
								array[i] = sArray1[i];
								num++;
							}
							for (int j = 0; j < sArray2.Length; j++)
							{
								array[j + num] = sArray2[j];
							}
						}
						else
						{
							array = sArray1;
						}
					}
					else
					{
						array = sArray2;
					}
				}
				else
				{
					array = sArray1;
				}
			}
			else
			{
				array = sArray2;
			}
			return array;
		}

		
		/// <summary>
		/// The comparison is an ordinal ==. The loop has no break and keeps scanning after a match.
		/// A null or empty search string always gives false.
		/// </summary>
		public static bool Contains(string[] saArray, string sSearch)
		{
			bool flag = false;
			if (saArray != null && saArray.Length != 0 && SH.NotEmpty(sSearch))
			{
				string[] array = saArray;
				foreach (string text in array)
				{
					if (text == sSearch)
					{
						flag = true;
					}
				}
			}
			return flag;
		}

		
		public static string[] MakeArray(params string[] saStrings)
		{
			return saStrings;
		}

		
		/// <summary>
		/// Entries at even indices are keys and the next entries are their values, so
		/// ("a","1","b","2") gives a=1 and b=2. A zero or odd count returns null. Repeated keys are
		/// merged by NameValueCollection.Add.
		/// </summary>
		public static NameValueCollection MakeNVC(params string[] saKeysAndValues)
		{
			NameValueCollection nameValueCollection = null;
			if (saKeysAndValues.Length != 0 && saKeysAndValues.Length % 2 == 0)
			{
				int num = saKeysAndValues.Length / 2;
				nameValueCollection = new NameValueCollection(num);
				for (int i = 0; i < num; i++)
				{
					nameValueCollection.Add(saKeysAndValues[i * 2], saKeysAndValues[i * 2 + 1]);
				}
			}
			return nameValueCollection;
		}

		
		public static string[] RemoveEmptyStrings(string[] aInput)
		{
			return SH.RemoveEmptyStrings(aInput, false);
		}

		
		/// <summary>
		/// The first pass counts survivors so that the result can be allocated exactly, and the
		/// second pass fills it. With bTrim, {" ","x",""} becomes {"x"}; without it, the result is
		/// {" ","x"}. When nothing survives, the result is null rather than an empty array.
		/// </summary>
		public static string[] RemoveEmptyStrings(string[] aInput, bool bTrim)
		{
			string[] array = null;
			if (aInput != null && aInput.Length != 0)
			{
				int num = 0;
				string[] array2 = aInput;
				foreach (string text in array2)
				{
					if (SH.NotEmpty(text))
					{
						if (!bTrim || SH.NotEmpty(text.Trim()))
						{
							num++;
						}
					}
				}
				if (num > 0)
				{
					array = new string[num];
					int num2 = 0;
					array2 = aInput;
					foreach (string text2 in array2)
					{
						if (SH.NotEmpty(text2))
						{
							if (!bTrim || SH.NotEmpty(text2.Trim()))
							{
								array[num2] = (bTrim ? text2.Trim() : text2);
								num2++;
							}
						}
					}
				}
			}
			return array;
		}

		
		/// <summary>
		/// With {"a","b"} and ',' the result is "a,b". A null element adds nothing, but its
		/// separator is still written. A null or empty array returns null.
		/// </summary>
		public static string ConcatArrayValues(string[] aInput, char cSeparatorChar)
		{
			string text = null;
			if (SH.NotEmpty(aInput))
			{
				text = "";
				for (int i = 0; i < aInput.Length; i++)
				{
					if (i > 0)
					{
						text += cSeparatorChar.ToString();
					}
					text += aInput[i];
				}
			}
			return text;
		}

		
		/// <summary>
		/// Split keeps empty segments, so an empty sSearch matches "a,,b" but not "a,b".
		/// </summary>
		public static bool ArrayContains(string sInput, char cSeparatorChar, string sSearch)
		{
			bool flag = false;
			if (SH.NotEmpty(sInput))
			{
				string[] array = sInput.Split(new char[]
				{
					cSeparatorChar
				});
				if (array != null && array.Length != 0)
				{
					string[] array2 = array;
					foreach (string text in array2)
					{
						if (text == sSearch)
						{
							flag = true;
							break;
						}
					}
				}
			}
			return flag;
		}

		
		/// <summary>
		/// Empty segments count, so "a,,b" gives 3 and "a," gives 2. Null or empty input gives 0.
		/// </summary>
		public static int ArrayCount(string sInput, char cSeparatorChar)
		{
			int result = 0;
			if (SH.NotEmpty(sInput))
			{
				string[] array = sInput.Split(new char[]
				{
					cSeparatorChar
				});
				if (array != null)
				{
					result = array.Length;
				}
			}
			return result;
		}

		
		/// <summary>
		/// Every character that char.IsWhiteSpace accepts is dropped, including tabs and newlines.
		/// Null or empty input is returned unchanged.
		/// </summary>
		public static string RemoveWhitespaces(string s)
		{
			if (SH.NotEmpty(s))
			{
				string text = "";
				for (int i = 0; i < s.Length; i++)
				{
					if (!char.IsWhiteSpace(s[i]))
					{
						text += s[i].ToString();
					}
				}
				return text;
			}
			return s;
		}

		
		public static string FormatDateTime(DateTime tTime, string sFormat)
		{
			return tTime.ToString(sFormat, DateTimeFormatInfo.InvariantInfo);
		}

		
		/// <summary>
		/// Uses the local clock: a four-digit year, a literal T and milliseconds, with no time-zone
		/// suffix. CurrentDate produces the same text.
		/// </summary>
		public static string Timestamp()
		{
			return SH.FormatDateTime(DateTime.Now, "yyyy-MM-ddTHH:mm:ss.fff");
		}

		
		public static string CurrentDate()
		{
			return DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
		}

		
		public static bool ToBool(string s)
		{
			return SH.ToBool(s, false);
		}

		
		/// <summary>
		/// Lowercases the input and accepts "1", "true", "yes" or "ok". bDefault applies only to
		/// null or empty input, so ToBool("no", true) returns false while ToBool("", true) returns
		/// true.
		/// </summary>
		public static bool ToBool(string s, bool bDefault)
		{
			bool flag = bDefault;
			if (SH.NotEmpty(s))
			{
				s = s.ToLower();
				if (s == "1" || s == "true" || s == "yes" || s == "ok")
				{
					flag = true;
				}
			}
			return flag;
		}

		
		public static long ToLong(string s)
		{
			return SH.ToLong(s, 0L);
		}

		
		public static long ToLong(string s, long lDefault)
		{
			long result;
			if (string.IsNullOrEmpty(s) || !long.TryParse(s, out result))
			{
				result = lDefault;
			}
			return result;
		}

		
		public static int ToInt(string s)
		{
			return SH.ToInt(s, 0);
		}

		
		public static int ToInt(string s, int iDefault)
		{
			int result;
			if (string.IsNullOrEmpty(s) || !int.TryParse(s, out result))
			{
				result = iDefault;
			}
			return result;
		}

		
		public static double ToDouble(string s)
		{
			return SH.ToDouble(s, 0.0);
		}

		
		public static double ToDouble(string s, double dDefault)
		{
			double result;
			if (string.IsNullOrEmpty(s) || !double.TryParse(s, out result))
			{
				result = dDefault;
			}
			return result;
		}

		
		/// <summary>
		/// Null, empty or unparsable text returns DH.INVALID_DATE instead of throwing.
		/// </summary>
		public static DateTime ToDateTime(string s)
		{
			DateTime result;
			if (string.IsNullOrEmpty(s) || !DateTime.TryParse(s, out result))
			{
				result = DH.INVALID_DATE;
			}
			return result;
		}

		
		/// <summary>
		/// Characters outside ASCII are encoded as '?'. Null or empty input returns null.
		/// </summary>
		public static byte[] ToBytes(string s)
		{
			byte[] bytes = null;
			if (SH.NotEmpty(s))
			{
				try
				{
					bytes = Encoding.ASCII.GetBytes(s);
				}
				catch (Exception)
				{
				}
			}
			return bytes;
		}

		
		/// <summary>
		/// A null array makes GetString throw, and the catch turns that into a null result.
		/// </summary>
		public static string ToString(byte[] ba)
		{
			string sResult = null;
			try
			{
				sResult = Encoding.ASCII.GetString(ba);
			}
			catch (Exception)
			{
			}
			return sResult;
		}

		
		/// <summary>
		/// Splits on both ',' and ';' and converts each token with the current culture. Tokens that
		/// fail, including empty ones, are skipped, so "1;x,,3" gives {1,3}. If no token converts,
		/// the result is null.
		/// </summary>
		public static int[] ToIntList(string s)
		{
			int[] array = null;
			if (SH.NotEmpty(s))
			{
				string[] array2 = s.Split(new char[]
				{
					',',
					';'
				});
				if (array2 != null && array2.Length != 0)
				{
					ArrayList arrayList = new ArrayList();
					int value = 0;
					bool flag = false;
					foreach (string sToken in array2)
					{
						flag = false;
						try
						{
							value = System.Convert.ToInt32(sToken);
						}
						catch
						{
							flag = true;
						}
						if (!flag)
						{
							arrayList.Add(value);
						}
					}
					if (arrayList.Count > 0)
					{
						array = new int[arrayList.Count];
						for (int j = 0; j < arrayList.Count; j++)
						{
							array[j] = (int)arrayList[j];
						}
					}
				}
			}
			return array;
		}

		
		public static bool IsEmpty(string s)
		{
			bool result = false;
			if (s == null || s.Length == 0)
			{
				result = true;
			}
			return result;
		}

		
		public static bool IsEmpty(string[] s)
		{
			bool result = false;
			if (s == null || s.Length == 0)
			{
				result = true;
			}
			return result;
		}

		
		public static bool AreEmpty(string s1, string s2)
		{
			bool result = false;
			if (SH.IsEmpty(s1) && SH.IsEmpty(s2))
			{
				result = true;
			}
			return result;
		}

		
		public static bool AreEmpty(string s1, string s2, string s3)
		{
			bool result = false;
			if (SH.IsEmpty(s1) && SH.IsEmpty(s2) && SH.IsEmpty(s3))
			{
				result = true;
			}
			return result;
		}

		
		public static bool NotEmpty(string s)
		{
			bool result = false;
			if (s != null && s.Length > 0)
			{
				result = true;
			}
			return result;
		}

		
		public static bool NotEmpty(string[] s)
		{
			bool result = false;
			if (s != null && s.Length != 0)
			{
				result = true;
			}
			return result;
		}

		
		/// <summary>
		/// A null or empty array gives false. Otherwise any null or empty element makes the result
		/// false; the loop does not stop early.
		/// </summary>
		public static bool AllNotEmpty(params string[] sa)
		{
			bool flag = false;
			if (sa != null && sa.Length != 0)
			{
				flag = true;
				foreach (string text in sa)
				{
					if (SH.IsEmpty(text))
					{
						flag = false;
					}
				}
			}
			return flag;
		}

		
		public static bool NotEmpty(string s1, string s2)
		{
			bool result = false;
			if (SH.NotEmpty(s1) && SH.NotEmpty(s2))
			{
				result = true;
			}
			return result;
		}

		
		public static bool NotEmpty(string s1, string s2, string s3)
		{
			bool result = false;
			if (SH.NotEmpty(s1) && SH.NotEmpty(s2) && SH.NotEmpty(s3))
			{
				result = true;
			}
			return result;
		}

		
		public static bool OneNotEmpty(string s1, string s2, string s3)
		{
			bool result = false;
			if (SH.NotEmpty(s1) || SH.NotEmpty(s2) || SH.NotEmpty(s3))
			{
				result = true;
			}
			return result;
		}

		
		/// <summary>
		/// "1" is matched exactly and the words are matched case-insensitively. IsFalse mirrors
		/// this with "0" and its own words, so text such as "maybe" is neither true nor false.
		/// </summary>
		public static bool IsTrue(string s)
		{
			bool result;
			if (!SH.NotEmpty(s))
			{
				result = false;
			}
			else if (s == "1")
			{
				result = true;
			}
			else
			{
				string text = s.ToLower();
				result = (text == "true" || text == "yes" || text == "ja");
			}
			return result;
		}

		
		public static bool IsFalse(string s)
		{
			bool result;
			if (!SH.NotEmpty(s))
			{
				result = false;
			}
			else if (s == "0")
			{
				result = true;
			}
			else
			{
				string text = s.ToLower();
				result = (text == "false" || text == "no" || text == "nein");
			}
			return result;
		}

		
		/// <summary>
		/// Returns the index of the first digit, so "ab3" gives 2. It returns -1 for null or empty
		/// input and -2 when there is no digit. FirstLetter uses the same codes.
		/// </summary>
		public static int FirstDigit(string s)
		{
			int num = 0;
			if (SH.NotEmpty(s))
			{
				while (num < s.Length && !char.IsDigit(s[num]))
				{
					num++;
				}
				if (num >= s.Length)
				{
					num = -2;
				}
			}
			else
			{
				num = -1;
			}
			return num;
		}

		
		public static int FirstLetter(string s)
		{
			int num = 0;
			if (SH.NotEmpty(s))
			{
				while (num < s.Length && !char.IsLetter(s[num]))
				{
					num++;
				}
				if (num >= s.Length)
				{
					num = -2;
				}
			}
			else
			{
				num = -1;
			}
			return num;
		}

		
		public static string ExtractNumber(string s)
		{
			return SH.ExtractNumber(s, 0);
		}

		
		/// <summary>
		/// Skips forward from iStartIndex to the first digit and returns that run of digits, so
		/// ("a12b34", 3) gives "34". An out-of-range start, or no digit, returns null.
		/// </summary>
		public static string ExtractNumber(string s, int iStartIndex)
		{
			string result = null;
			if (SH.NotEmpty(s) && iStartIndex >= 0 && iStartIndex < s.Length)
			{
				int i = iStartIndex;
				int num = -1;
				while (i < s.Length && !char.IsDigit(s[i]))
				{
					i++;
				}
				if (i < s.Length)
				{
					num = i;
					while (i < s.Length && char.IsDigit(s[i]))
					{
						i++;
					}
					result = s.Substring(num, i - num);
				}
			}
			return result;
		}

		
		/// <summary>
		/// An iMode of 2 keeps keys that contain sKeyPart anywhere; any other value keeps only keys
		/// that start with it. Values are read through the indexer, so a key holding several values
		/// arrives as one comma-joined string. Null or empty input returns null; otherwise the
		/// result is a new collection, possibly empty.
		/// </summary>
		public static NameValueCollection AllPairsWithKeyPart(NameValueCollection oaIn, string sKeyPart, int iMode)
		{
			NameValueCollection nameValueCollection = null;
			if (oaIn != null && oaIn.Count > 0)
			{
				nameValueCollection = new NameValueCollection();
				if (iMode != 2)
				{
					string[] allKeys = oaIn.AllKeys;
					foreach (string text in allKeys)
					{
						if (text.StartsWith(sKeyPart))
						{
							nameValueCollection.Add(text, oaIn[text]);
						}
					}
				}
				else
				{
					string[] allKeys = oaIn.AllKeys;
					foreach (string text2 in allKeys)
					{
						if (text2.IndexOf(sKeyPart) > -1)
						{
							nameValueCollection.Add(text2, oaIn[text2]);
						}
					}
				}
			}
			return nameValueCollection;
		}

		
		/// <summary>
		/// Each listed character becomes '_', so "a/b:c" becomes "a_b_c". The result is then cut to
		/// at most 128 characters.
		/// </summary>
		public static string CorrectFilename(string sFilename)
		{
			char[] array = new char[]
			{
				'\\',
				'<',
				'>',
				':',
				'"',
				'/',
				'|',
				'?',
				'*',
				'\t',
				'\n',
				'\v'
			};
			foreach (char c in array)
			{
				sFilename = sFilename.Replace(c.ToString(), "_");
			}
			if (sFilename.Length > 128)
			{
				return sFilename.Substring(0, 128);
			}
			return sFilename;
		}

		/// <summary>
		/// The private constructor stops instances being created, so members are reached only
		/// through the type.
		/// </summary>
		private SH()
		{
		}
	}
}
