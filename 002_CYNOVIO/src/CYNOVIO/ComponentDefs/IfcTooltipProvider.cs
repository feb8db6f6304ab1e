/*
 * Finds tooltip text by ID and applies tooltips to a Windows Forms control.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace CYNOVIO.ComponentDefs
{
	[ComVisible(true)]
	public interface IfcTooltipProvider
	{
		string FindTooltip(string sTooltipID);
		void FillToolTips(Control oControl);
	}
}
