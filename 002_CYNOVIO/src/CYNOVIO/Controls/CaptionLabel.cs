// Replacement for the program's missing IfcCaptionCtrl implementation (the step title over the detail panel): written from this project's callers.
using System.Drawing;
using System.Windows.Forms;

namespace CYNOVIO.Controls
{
	[System.Runtime.InteropServices.ComVisible(true)]
	public class CaptionLabel : CYNOVIO_Label, IfcCaptionCtrl
	{
		public CaptionLabel()
		{
			AutoSize = false;
			Height = 28;
			Padding = new Padding(6, 0, 0, 0);
			TextAlign = ContentAlignment.MiddleLeft;
			Font = new Font(Font.FontFamily, 11f, FontStyle.Bold);
		}

		public string Caption { get { return Text; } set { Text = value; } }

		public void Clear()
		{
			Text = "";
		}
	}
}
