/*
 * Describes one node of the visual net: its ID, name, tooltip, colours, position, shape and where
 * its name is drawn.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace CYNOVIO.ComponentDefs
{
    [ComVisible(true)]
    public interface IfcNetItem
    {
        string ID { get; set; }
        string Name { get; set; }
        string Tooltip { get; set; }
        Color TextColor { get; set; }
        Color BackColor { get; set; }
        ItemPosition Position { get; set; }
        ItemShapeType Shape { get; set; }
        TextPositionType NamePosition { get; set; }
    }
}
