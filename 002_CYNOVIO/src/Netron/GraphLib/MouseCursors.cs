/*
 * Holds five static cursor slots; nothing here assigns them, so each is null until set.
 */
using System.Windows.Forms;

namespace Netron.GraphLib
{
	/// <summary>
	/// Summary description for MouseCursors.
	/// </summary>
	public class MouseCursors
	{
		public static Cursor Add;
		public static Cursor Move;
		public static Cursor Cross;
		public static Cursor Select;
		public static Cursor Grip;

		public MouseCursors()
		{
		}
	}
}
