// Replacement for the program's missing control of this name: written from this project's callers.
namespace CYNOVIO.Controls
{
	// The memo inside CYNOVIO_MemoEditor: a CYNOVIO_Memo_WF that does not offer to open the editor again.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class CYNOVIO_MemoForEditor : CYNOVIO_Memo_WF
	{
		public CYNOVIO_MemoForEditor()
		{
			ShowMemoEditMenu = false;
			ShowToolTip = false;
		}
	}
}
