/*
 * Holds the data for a network diagram, with items and the connections between them, in two
 * COM-visible classes. Each class stores its values in protected fields and reads and writes them
 * through properties with no checks. A connection stores its two ends as string IDs, not as
 * references to item objects.
 */
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using CYNOVIO.ComponentDefs;

namespace CYNOVIO.Controls
{
	#region Net item class

	/// <summary>
	/// ComVisible(true) exposes the public members of this class to COM clients as well as to .NET
	/// code.
	/// </summary>
	[ComVisible(true)]
	public class OuterNetItem : IfcNetItem
	{
		protected string m_sID;
		protected string m_sName;
		protected string m_sTooltip;
		protected ItemPosition m_oPosition;
		protected ItemShapeType m_eShape;
		protected TextPositionType m_eNamePosition;

		/// <summary>
		/// The text defaults to black on a white background until a caller assigns other colours.
		/// </summary>
		protected Color m_eTextColor = Color.Black;
		protected Color m_eBackColor = Color.White;

		public Color TextColor
		{
			get { return m_eTextColor; }
			set { m_eTextColor = value; }
		}
		public TextPositionType NamePosition
		{
			get { return m_eNamePosition; }			
			set { m_eNamePosition = value; }
		}
		public Color BackColor
		{
			get { return m_eBackColor; }
			set { m_eBackColor = value; }
		}
		public ItemShapeType Shape
		{
			get { return m_eShape; }
			set { m_eShape = value; }
		}
		public string ID
		{
			get { return m_sID; }
			set { m_sID = value; }
		}
		public ItemPosition Position
		{
			get { return m_oPosition; }
			set { m_oPosition = value; }
		}
		public string Tooltip
		{
			get { return m_sTooltip; }
			set { m_sTooltip = value; }
		}
		public string Name
		{
			get { return m_sName; }
			set { m_sName = value; }
		}

	}
	#endregion

	#region Connections class
	[ComVisible(true)]
	public class OuterItemConnection : IfcItemConnection
	{
		protected string m_sFromItemID;
		protected string m_sToItemID;
		protected string m_sText;
		protected string m_sTooltip;
		protected ConnectionWidthType m_eWidth;
		protected ConnectionStyleType m_eStyle;
		/// <summary>
		/// This table is null until Params is set, and Params hands back this same instance, so
		/// changes made through the getter affect the connection.
		/// </summary>
		protected System.Collections.Hashtable m_oParams;

		/// <summary>
		/// The line colour is black unless a caller sets LineColor.
		/// </summary>
		protected Color m_eLineColor = Color.Black;

		public string FromItemID
		{
			get { return m_sFromItemID; }
			set { m_sFromItemID = value; }
		}
		public string ToItemID
		{
			get { return m_sToItemID; }
			set { m_sToItemID = value; }
		}
		public string Text
		{
			get { return m_sText; }
			set { m_sText = value; }
		}
		public string Tooltip
		{
			get { return m_sTooltip; }
			set { m_sTooltip = value; }
		}
		public Color LineColor
		{
			get { return m_eLineColor; }
			set { m_eLineColor = value; }
		}
		public ConnectionWidthType Width
		{
			get { return m_eWidth; }
			set { m_eWidth = value; }
		}
		public ConnectionStyleType Style
		{
			get { return m_eStyle; }
			set { m_eStyle = value; }
		}
		public System.Collections.Hashtable Params
		{
			get { return m_oParams; }
			set { m_oParams = value; }
		}
	}
	#endregion
}
