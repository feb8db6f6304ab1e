/*
 * Callbacks that the net control raises on its host when the user asks for a context menu, a
 * deletion, properties, a new item or a new connection.
 */
using System.Drawing;
using DevExpress.Utils.Menu;
using CYNOVIO.Data;
using System.Runtime.InteropServices;

namespace CYNOVIO.ComponentDefs
{
    [ComVisible(true)]
    public interface IfcVisualNetContainer
    {
        IfcVisualNet NetImplementation { get; set; }
		void CanvasContextMenuRequested(Point oPos);
        void ItemContextMenuRequested(IfcNetItem oItem, Point oPos);
        /// <summary>
        /// Unlike the canvas and item requests, this one returns a DXPopupMenu instead of void.
        /// </summary>
        DXPopupMenu ConnectionContextMenuRequested(IfcItemConnection oConnection);

        // Callback functions are called by the VisualNet UserControl on context menu events

        void ItemDeletionRequested(IfcNetItem oItem);
        void ConnectionDeletionRequested(IfcItemConnection oConnection);
        void ItemPropertiesRequested(IfcNetItem oItem);
        void ConnectionPropertiesRequested(IfcItemConnection oConnection);
        void NewItemRequested();
        /// <summary>
        /// The new connection is named by the IDs of its two items, in the same form as
        /// IfcVisualNet.GetConnection.
        /// </summary>
        void NewConnectionRequested(string sItemFromID, string sItemToID);
    }
}
