// Replacement for the program's missing message box helper MBH: written from this project's callers.
namespace CYNOVIO.Controls
{
	using System.Windows.Forms;
	using WELVAVEX.Configuration;

	// Message boxes with the application name as the default caption.
	public static class MBH
	{
		private static string Caption
		{
			get { return Config.Constants.ApplicationName; }
		}

		private static DialogResult Show(IWin32Window poOwner, string psText, string psCaption, MessageBoxButtons eButtons, MessageBoxIcon eIcon, MessageBoxDefaultButton eDefault = MessageBoxDefaultButton.Button1)
		{
			return MessageBox.Show(poOwner, psText, psCaption ?? Caption, eButtons, eIcon, eDefault);
		}

		public static void Error(string psText) { Error(null, psText); }

		public static void Error(IWin32Window poOwner, string psText) { Show(poOwner, psText, null, MessageBoxButtons.OK, MessageBoxIcon.Error); }

		public static void Information(string psText) { Information(null, psText, null); }

		public static void Information(string psText, string psCaption) { Information(null, psText, psCaption); }

		public static void Information(IWin32Window poOwner, string psText, string psCaption) { Show(poOwner, psText, psCaption, MessageBoxButtons.OK, MessageBoxIcon.Information); }

		public static DialogResult InformationYesNo(string psText) { return Show(null, psText, null, MessageBoxButtons.YesNo, MessageBoxIcon.Information); }

		public static DialogResult QuestionYesNo(string psText) { return Show(null, psText, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question); }

		// psKeyOrText is a StringTable key (e.g. "S_132") or, if it is none, the text itself.
		public static DialogResult WarningYesNo(string psKeyOrText, MessageBoxDefaultButton eDefault)
		{
			return Show(null, StringTable.GetString(psKeyOrText) ?? psKeyOrText, null, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, eDefault);
		}
	}
}
