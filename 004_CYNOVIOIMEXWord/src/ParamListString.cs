/*
 * Splits a line at the delimiter into key/value entries separated by the assignment character,
 * then stores each key and value normalized by IWH.NormalizeString. Params stays null when the
 * line or every entry is empty, because the collection is created lazily on the first entry. For
 * example, "Max-Rows=5,Show_All" with ',' and '=' gives maxrows=5 and showall="".
 */
using System;

namespace CYNOVIO.IMEX.Word
{
	/// <summary>
	/// Parse a command line string..
	/// </summary>
	public class ParamListString
	{

		public ParamCollection Params
		{
			get { return m_aParams; }
		}

		protected ParamCollection m_aParams;

		protected char m_cDelimiterChar = ',';

		protected char m_cAssignmentChar = '=';


		public ParamListString(
				string sLine,
				char cDelimiterChar,
				char cAssignmentChar)
		{
			m_cDelimiterChar = cDelimiterChar;
			m_cAssignmentChar = cAssignmentChar;
			_ParseLine(sLine);
		}

		private void _ParseLine(string sLine)
		{
			if (!String.IsNullOrEmpty(sLine))
			{
				string[] sArray
						= sLine.Split(new char[] { m_cDelimiterChar });
				if (sArray != null && sArray.Length > 0)
				{
					foreach (string sParam in sArray)
					{
						_ParseParam(sParam);
					}
				}
			}
		}

		private void _ParseParam(string sParam)
		{
			if (!String.IsNullOrEmpty(sParam))
			{
				string[] sArray = sParam.Split(new char[] { m_cAssignmentChar });
				if (sArray != null && sArray.Length >= 1)
				{
					if (m_aParams == null)
					{
						m_aParams = new ParamCollection();
					}

					string sKey   = sArray[0].Trim();
					// Text after a second assignment character is dropped, so "a=b=c" yields key a
					// with value b. An entry without the assignment character gets an empty value.
					string sValue = sArray.Length > 1 ? sArray[1].Trim() : "";

					IWH.NormalizeString(ref sKey);
					IWH.NormalizeString(ref sValue);
					// NameValueCollection.Add appends to an existing key rather than replacing it.
					// So "x=1,x=2" leaves this["x"] as "1,2".
					m_aParams.Add(sKey, sValue);
				}
			}
		}

	} // class ParamListString
} // namespace CYNOVIO.IMEX.Word
