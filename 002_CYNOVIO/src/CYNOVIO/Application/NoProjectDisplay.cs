// Replacement for the program's missing welcome display shown while no project is open: written from this project's callers.
using System.Drawing;
using System.Windows.Forms;

namespace CYNOVIO.Application
{
	[System.Runtime.InteropServices.ComVisible(true)]
	public class NoProjectDisplay : UserControl
	{
		public NoProjectDisplay()
		{
			Controls.Add(new Label
			{
				Dock = DockStyle.Fill,
				TextAlign = ContentAlignment.MiddleCenter,
				Text = "No project is open.\n\nFile > New creates a project, File > Open opens a project file (.wbp)."
			});
		}
	}
}
