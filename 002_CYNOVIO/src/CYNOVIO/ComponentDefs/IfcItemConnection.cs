/*
 * Describes a drawn link between two net items, named by their ID strings, with its label,
 * tooltip, colour, width, line style and a Hashtable of extra parameters.
 */
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;

namespace CYNOVIO.ComponentDefs
{
	[ComVisible(true)]
	public interface IfcItemConnection
    {
        string  FromItemID { get; set; }
        string  ToItemID { get; set; }
        string  Text { get; set; }
        string  Tooltip { get; set; }
        Color LineColor { get; set; }
		ConnectionWidthType Width { get; set; }
        ConnectionStyleType Style { get; set; }
		Hashtable Params { get; set; }
    }
}
