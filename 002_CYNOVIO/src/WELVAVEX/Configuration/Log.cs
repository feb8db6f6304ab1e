using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;

namespace WELVAVEX.Configuration
{
	/// <summary>
	/// Base class for the log classes. It provides the fundamental methods to write to a log file.
	/// </summary>
	[ComVisible(true)]
	public class Log
	{
		/// <summary>
		/// Call this in the initialisation phase of the application to set the log file name.
		/// If the method is not called nothing is recorded.
		/// </summary>
		/// <param name="sLogFileName">The name of the log file</param>
		/// <param name="bDeleteLogFileOnStartup">File is deleted on startup, if set</param>
		public static void Initialise(string sLogFileName, bool bDeleteLogFileOnStartup)
		{
			// An empty name leaves the log file name as it was, so nothing new is set up.
			if(Strings.SH.NotEmpty(sLogFileName))
			{
				// Stored before the delete so the exception record from a failed delete still has
				// a file to append to.
				s_sLogFileName = sLogFileName;
				
				if(bDeleteLogFileOnStartup)
				{
					try
					{
						File.Delete(sLogFileName);
					}
					catch(System.Exception ex)
					{
						LogException(ex);
					}
				}
			}
		}

		/// <summary>
		/// Write a line to the log. 
		/// The method itself swallows all exceptions to make sure 
		/// that the application does not freezes due to log problems.
		/// </summary>
		/// <param name="sLine"></param>
		/// <returns>Always 0</returns>
		/// <remarks>It normally is not used with other logs because these provide more specialised methods </remarks>
		protected int _WriteLine(string sLine)
		{
			try
			{ 
				// The file is opened, appended and closed on every line, so no handle stays open
				// between calls; any failure here, including an empty file name, is dropped by the
				// empty catch.
				StreamWriter oSW = File.AppendText(s_sLogFileName);
				oSW.WriteLine(sLine);
				oSW.Flush();
				oSW.Close();
			}
			catch
			{
			}
			// Callers cannot tell success from failure; the value is always 0.
			return 0;
		}

		/// <summary>
		/// writes exception informations to the log file in a readable form.
		/// </summary>
		/// <param name="oEx">The exception that should be recorded</param>
		/// <param name="sComment">An additional comment</param>
		/// <returns>The return value of _WriteLine</returns>
		protected int _LogException(System.Exception oEx, string sComment)
		{
			// A null exception is allowed: the line then reads "unknown exception" with empty
			// message and stack parts.
			string sMessage = oEx == null ? "" : oEx.Message;
			string sStack = oEx == null ? "" : oEx.ToString();
			string sExceptionType = oEx == null ? "unknown exception" : oEx.GetType().ToString();
			string sSource = oEx == null ? "" : oEx.StackTrace;
			string sTime = System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToLongTimeString();
			string sLine;

			// "E" with a tab marks exception records; LogMessage writes "I" with a tab, so the two
			// kinds can be told apart in the file.
			sLine = "E\t";
			sLine += sTime + " "; 

			if(sComment != null)
			{
				sLine += sComment;
				sLine += " ";
			}

			sLine += sExceptionType + "\n";
			sLine += sMessage + "\n";
			sLine += sSource + "\n";

			string sFromMethod = "\tsent from:\n";
			StackTrace oST = new StackTrace();

			// Frame 0 is this method itself, so the loop starts at 1 and lists only the callers,
			// innermost first.
			if(oST.FrameCount > 0)
			{
				int i;
				for(i=1;i<oST.FrameCount;i++)
				{
					MethodBase mb = oST.GetFrame(i).GetMethod();
					sFromMethod += "\t\t" + mb.DeclaringType.FullName + "." + mb.Name  + "\n"; 
				}
			}

			sLine += sFromMethod;

			return _WriteLine(sLine);
		}

		/// <summary>
		/// General function to get the log instance. 
		/// Always call this first to get the instance of a log class.
		/// </summary>
		/// <returns>Handle to the instance of the log class.</returns>
		/// <remarks>
		/// Normally you should not need to call this in your code. Use LogException or LogMessage instead.
		/// </remarks>
		protected static Log TheLog()
		{ 
			bool bErr = false;
			// The single instance is created lazily on first use and reused by every static helper
			// afterwards.
			if( s_theInstance == null)
			{
				try
				{
					s_theInstance = new Log();
				}
				catch(System.Exception oEx)
				{
					Log.LogException(oEx);
					bErr = true;
				}
			}

			if(bErr == false)
			{
				return s_theInstance;
			}
			else
			{
				// The static helpers call through this result without a null check.
				return null;
			}
		}

		/// <summary>
		/// Helper function that wraps the calls that are needed to record an exception.
		/// </summary>
		/// <param name="oEx">The exception to record.</param>
		/// <returns>The value passed back from the _LogException method</returns>
		public static int LogException(System.Exception oEx)
		{
			// The null comment makes _LogException leave out the comment text.
			return Log.TheLog()._LogException(oEx, null); 
		}

		/// <summary>
		/// Helper function that wraps the calls that are needed to record an exception.
		/// with additional comment. 
		/// </summary>
		/// <param name="oEx">An exception</param>
		/// <param name="sComment">A comment for the exception</param>
		/// <returns>The value passed back from the _LogException method</returns>
		/// <remarks>It also overloads LogException(System.Exception oEx)</remarks>
		public static int LogException(System.Exception oEx, string sComment)
		{
			return Log.TheLog()._LogException(oEx, sComment);
		}

		/// <summary>
		/// Helper function that wraps the calls that are needed to record an exception. 
		/// </summary>
		/// <param name="sComment">A comment for the exception</param>
		/// <returns>The value passed back from the _LogException method</returns>
		/// <remarks>It also overloads LogException(System.Exception oEx)
		/// You normally use this to catch "what" happens if code sections are passed without 
		/// appropriate catch handler.
		/// </remarks>
		public static int LogException(string sComment)
		{
			return Log.TheLog()._LogException(null, sComment); 
		}

		/// <summary>
		/// Method that records a message to the log file
		/// </summary>
		/// <param name="sMessage">Message to write to the log file</param>
		/// <returns>The value returned from _WriteLine</returns>
		public static int LogMessage(string sMessage)
		{
			return Log.LogMessage(sMessage, true);
		}

		/// <summary>
		/// Method that records a message to the log file
		/// </summary>
		/// <param name="sMessage">Message to write to the log file</param>
		/// <param name="bIncludeTimeStamp">Include the current time</param>
		/// <returns>The value returned from _WriteLine</returns>
		public static int LogMessage(string sMessage, bool bIncludeTimeStamp)
		{
			string sLine = "I\t";

			if(bIncludeTimeStamp == true)
			{
				string sTime = System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToLongTimeString();
				sLine += sTime + " ";
			}

			sLine += sMessage;
			return Log.TheLog()._WriteLine(sLine);
		}

		protected static Log s_theInstance = null;
		/// <summary>
		/// Character 9 is the tab that also separates the record kind from the rest of each line.
		/// </summary>
		protected static char s_cSeparator = ((char)(9));
		protected static string s_sLogFileName = "";
	}
}
