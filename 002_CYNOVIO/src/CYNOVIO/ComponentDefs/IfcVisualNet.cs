/*
 * The net control keeps its items and connections in Hashtables and reaches its host through
 * Container. IfcVisualNetContainer points back at it through NetImplementation, so each side can
 * call the other. Connections are looked up and deleted by their from and to item IDs, or by the
 * connection object itself. Zoom can be set as an absolute factor or changed by a relative step.
 */
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;

namespace CYNOVIO.ComponentDefs
{
	/// <summary>
	/// Die Schnittstelle des Visual - Net UserControls.
	/// </summary>
	[ComVisible(true)]
	public interface IfcVisualNet
	{
        string DiagramTitle {get; set;}
        Color  CanvasColor {get; set;}
        IfcVisualNetContainer Container { get; set; }

        // Methoden zur Behandlung der Items

		IfcNetItem AddItem(IfcNetItem oItem);
		IfcNetItem GetItem(string sItemID);
		int DeleteItem(string sItemID);
        int DeleteAllItems();
		/// <summary>
		/// The ZOrder argument chooses whether the item stays in its drawing order or moves to the
		/// front or back.
		/// </summary>
		int ModifyItem(IfcNetItem oItem, ZOrder eReOrder);
		int MoveItem(string sItemID, ItemPosition oNewPosition);
		Hashtable Items { get; }

        // Methoden zur Behandlung von Verbindungen (Relations)

        IfcItemConnection AddConnection(IfcItemConnection oConnection);
        IfcItemConnection GetConnection(string sItemFromID, string sItemToID);
        int DeleteConnection(string sItemFromID, string sItemToID);
        int DeleteConnection(IfcItemConnection oConnection);
        int ModifyConnection(IfcItemConnection oConnection, ZOrder eReOrder);
		/// <summary>
		/// This overload takes a plain int in place of the ZOrder enum.
		/// </summary>
		int ModifyConnection(IfcItemConnection oConnection, int iZOrder);
		Hashtable Connections { get;	}

		// Methoden für die Darstellung

		float ZoomRelative(float dZoomRelavtive = 1.25f);
        float ZoomAbsolute { get; set; }
        void ShowFullScreen(float fZoom = 1.0f);
        void CloseFullScreen();
        bool IsFullScreen { get; }
        bool ShowConnectionLabel { get; set; }
    }
}
