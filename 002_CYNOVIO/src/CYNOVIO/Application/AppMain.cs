/*
 * Starts a Windows Forms application. It sets the application type, loads configuration from the
 * executable's folder and starts the log from that configuration. It then logs the command-line
 * arguments and environment details. It builds and lays out the main form, registers
 * exception-logging handlers and runs the message loop. A separate helper class returns a fixed
 * string.
 */
using System;
using System.Windows.Forms;

namespace CYNOVIO.Application
{
	public class AppMain
	{
		[STAThread]
		static void Main( string[] aArgs )
		{
			// This is set first because Config.Initialise2 receives it below.
			AppState.AppType = WELVAVEX.Configuration.ApplicationType.ICTB;

			System.Windows.Forms.Application.SetUnhandledExceptionMode( UnhandledExceptionMode.CatchException );

			WELVAVEX.Configuration.Config.Initialise2( System.IO.Path.GetDirectoryName( System.Windows.Forms.Application.ExecutablePath ), AppState.AppType );

			// The log settings come from Config, so configuration must be initialised before any
			// logging.
			WELVAVEX.Configuration.Log.Initialise( WELVAVEX.Configuration.Config.Logging.LogFileSetting, WELVAVEX.Configuration.Config.Logging.DeleteLogOnStartup );
			WELVAVEX.Configuration.Log.LogMessage( "---------- application startup --------------------------------" );

			// This stays null when there are no arguments; only the first argument reaches
			// MainForm, though every argument is logged.
			string lstrFirstArg = null;
			if( ( aArgs != null ) && ( aArgs.Length > 0 ) )
			{
				lstrFirstArg = aArgs[ 0 ];

				WELVAVEX.Configuration.Log.LogMessage( "command line arguments:" );
				for( int lintArgsIndex = 0; lintArgsIndex < aArgs.Length; lintArgsIndex++ )
				{
					WELVAVEX.Configuration.Log.LogMessage( aArgs[ lintArgsIndex ] );
				}
			}

			WELVAVEX.Configuration.Log.LogMessage( "config expected at " + WELVAVEX.Configuration.Config.PathAndFileName );
			WELVAVEX.Configuration.Log.LogMessage( "current directory is "+System.Environment.CurrentDirectory );
			WELVAVEX.Configuration.Log.LogMessage( "current thread id is "+System.Threading.Thread.CurrentThread.ManagedThreadId );

			MainForm loMainForm = new MainForm( lstrFirstArg );
			WELVAVEX.Configuration.Log.LogMessage( "main form created" );

			loMainForm._SetLayout();

			try
			{
				// Form construction and layout above run outside the try and before these handlers
				// exist, so exceptions there are neither logged here nor caught below.
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler( UnhandledExHandler );
				System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(ThreadExHandler);

				System.Windows.Forms.Application.EnableVisualStyles();
				System.Windows.Forms.Application.Run( loMainForm );
			}
			catch( Exception loException )
			{
				WELVAVEX.Configuration.Log.LogException( loException );
				// The bare throw rethrows with the original stack trace after logging.
				throw;
			}
		}

		public static void UnhandledExHandler( object oSender, UnhandledExceptionEventArgs oArgs )
		{
			// ExceptionObject may not be an Exception, hence the as-cast and the fallback message.
			Exception loException = oArgs.ExceptionObject as Exception;
			if( loException != null )
			{
				WELVAVEX.Configuration.Log.LogException( loException );
			}
			else
			{
				WELVAVEX.Configuration.Log.LogException( "unknown exception occured" );
			}
			WELVAVEX.Configuration.Log.LogMessage( "(IsTerminating == " + oArgs.IsTerminating + ")" );
		}

		public static void ThreadExHandler( object oSender, System.Threading.ThreadExceptionEventArgs oArgs )
		{
			if( oArgs.Exception != null )
			{
				WELVAVEX.Configuration.Log.LogException( oArgs.Exception );
			}
			else
			{
				WELVAVEX.Configuration.Log.LogException( "unknown thread-exception occured" );
			}
		}
	}
}
namespace gartefen.Charting
{
	public class ChartHelper
	{
		public static string HelpString()
		{
			return "PdiAKLb7fH+EtbS6QrDB++ZGyaWTdCZ98XTxWpat35QkG/OVtfacV2463DFKFqILgg72fHFdSeOdTlUjpAo4J+8IKi+C7YuEZ0yqdpIpIVM=";
		}
	}
}
