/*
 * Holds one shared object that code can lock on.
 */
using System.Runtime.InteropServices;

namespace CYNOVIO.Common
{
	[ComVisible(true)]
	public static class Mutexes
	{
		
		public static object ExternalEditorAccess = new object();
	}
}
