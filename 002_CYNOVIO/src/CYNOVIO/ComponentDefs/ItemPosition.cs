/*
 * Holds a pair of long X and Y coordinates used to place an item.
 */
using System.Runtime.InteropServices;

namespace CYNOVIO.ComponentDefs
{
	[ComVisible(true)]
	public class ItemPosition
	{
		public ItemPosition()
		{
		}

		public ItemPosition(long lX, long lY)
		{
			X = lX;
			Y = lY;
		}

		public long X;
		public long Y;
	}
}
