/*
 * Builds up log text in one public string. AddEx formats an exception's message and stack trace,
 * with an optional caller message, through cs70 format strings. It then passes the result to Add,
 * which wraps it in a further cs70 format and appends it.
 */
using System;
using CYNOVIO.IMEX.Word;


namespace CYNOVIO.IMEX.Word
{
	class ModuleLog
	{

		public string LogMessages = "";

		public void AddEx(Exception oEx)
		{
			AddEx(null, oEx);
		}

		/// <summary>
		/// A null or empty sMessage selects the format without it. oEx must not be null, because
		/// its Message is read.
		/// </summary>
		public void AddEx(string sMessage, Exception oEx)
		{
			if (!String.IsNullOrEmpty(sMessage))
			{
				Add(String.Format(
						cs70.S70347,
						sMessage, oEx.Message, oEx.StackTrace));
			}
			else
			{
				Add(String.Format(
						cs70.S70348,
						oEx.Message, oEx.StackTrace));
			}
		}


		public void Add(string sMessage)
		{
			LogMessages += String.Format(
					cs70.S70349,
					sMessage);
		}

	} // class ModuleLog
} // namespace CYNOVIO.IMEX.Word
