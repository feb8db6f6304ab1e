using System.Windows.Forms;
using System.Drawing;

namespace Netron.GraphLib.Interfaces
{
	/// <summary>
	/// Interface that declares a widget (own)
	/// </summary>
	public interface IWidget:IPaintable 
	{
		/// <summary>
		/// Returns the cursor to show while the pointer is at this point, so hovering can signal
		/// what the widget does.
		/// </summary>
		Cursor GetCursor(PointF p);
		bool Hit(RectangleF r);
		void OnMouseDown(PointF p);
		void OnMouseMove(PointF p);
	    void OnTransmission();
	}
}
