// Stand-in replacement for the guided tour and glossary programs the help starts (Windows .exe files, not to be had): a window naming the page asked for.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

static class GuidedTour
{
	[STAThread]
	static void Main(string[] aArgs)
	{
		// the help starts the tour with "/startpage <page>" and the glossary without arguments
		int i = Array.IndexOf(aArgs, "/startpage");
		string sPage = i >= 0 && i + 1 < aArgs.Length ? aArgs[i + 1] : "index";
		string sName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
		Form oForm = new Form { Text = sName, Size = new Size(400, 200) };
		oForm.Controls.Add(new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = sName + "\n\npage: " + sPage });
		Application.Run(oForm);
	}
}
