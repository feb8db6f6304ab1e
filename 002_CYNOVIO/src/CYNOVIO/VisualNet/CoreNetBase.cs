/*
 * Binds plain data objects to Netron diagram entities, so that connections and net items can be
 * read and edited either as cached fields or as live graph objects. NetronBase keeps one entity
 * and tags it with its wrapper, and on detach or rebind it pulls the entity's current state back
 * through Update. The two subclasses keep their values in private fields. Each property setter
 * stores its value and re-runs Attach on the current entity to push every field into it, while
 * most getters first run Update to refresh the fields from the entity. With no entity attached,
 * Attach pushes nothing and Update leaves the fields untouched, so the objects act as simple data
 * holders. Connection routes and Bezier tangents round-trip through a Hashtable of indexed point
 * keys.
 */
using System;
using System.Drawing;
using System.Collections;
using Netron.GraphLib;
using CYNOVIO.ComponentDefs;
using CYNOVIO.Net.Containers;
using CYNOVIO.Controls;
using System.Runtime.InteropServices;

namespace CYNOVIO.VisualNet
{
	/// <summary>
	/// Shared binding logic: one Netron entity per wrapper, linked back to the wrapper through the
	/// entity's Tag.
	/// </summary>
	[ComVisible(true)]
	public abstract class NetronBase
	{
		#region Constructor

		public NetronBase()
		{
		}
		#endregion

		/// <summary>
		/// Switching to a different entity first detaches the old one, which runs Update so the
		/// fields capture the old entity's last state. Passing null only detaches and returns
		/// false. Re-attaching the same entity skips Detach and just sets the Tag again.
		/// </summary>
		virtual public bool Attach(Entity poEntity)
		{
			if(poEntity != m_oNetronEntity)
				Detach();

			m_oNetronEntity = poEntity;

			if(m_oNetronEntity != null)
			{
				m_oNetronEntity.Tag = this;
			}

			return m_oNetronEntity != null;
		}

		/// <summary>
		/// Subclasses override this to copy the entity's state into their fields; the base version
		/// does nothing. Detach and most derived getters call it.
		/// </summary>
		virtual public void Update()
		{
		}
	
		/// <summary>
		/// Update runs before the link is cleared, because afterwards there is no entity left to
		/// read from. Clearing the Tag drops the entity's back-reference to this wrapper.
		/// </summary>
		virtual public void Detach()
		{
			Update();
			if(m_oNetronEntity != null)
			{
				m_oNetronEntity.Tag = null;
			}
			m_oNetronEntity = null;		
		}

		/// <summary>
		/// Assigning goes through the virtual Attach, so subclasses push their fields into the new
		/// entity.
		/// </summary>
		public Entity NetronEntity
		{
			set
			{
				Attach(value);
			}
			get
			{
				return m_oNetronEntity;
			}
		}

		protected Entity m_oNetronEntity = null;

	}

	/// <summary>
	/// Wraps a Netron Connection. Text, tooltip, colour, width and path style are pushed to the
	/// connection on Attach and read back on Update, and intermediate route points and Bezier
	/// tangents travel through the Params table.
	/// </summary>
	[ComVisible(true)]
	public class NetronItemConnection : NetronBase, IfcItemConnection
	{
		/// <summary>
		/// The object starts unattached, so Assign only fills the fields; a null source leaves the
		/// defaults in place.
		/// </summary>
		public NetronItemConnection(IfcItemConnection poConnection)
		{
			Assign(poConnection);
		}

		#region IfcItemConnection Members
		/// <summary>
		/// Each property setter used here re-runs Attach, so with an entity attached every
		/// assignment pushes all fields again. The FromItemID and ToItemID setters only store the
		/// value.
		/// </summary>
		public void Assign(IfcItemConnection poConnection)
		{
			// We are assigning the user data from or to a predefined component from/to a component in a 3rd party control
			if(poConnection != null)
			{
				FromItemID = poConnection.FromItemID;
				ToItemID = poConnection.ToItemID;
				Text = poConnection.Text;
				Tooltip = poConnection.Tooltip;
				LineColor = poConnection.LineColor;
				Width = poConnection.Width;
				Style = poConnection.Style;

				if(poConnection.Params != null)
				{
					// The source table is shallow-copied, so later changes to the source do not
					// reach this object.
					Params = poConnection.Params.Clone() as Hashtable;
				}
				else
				{
					// The Params getter runs Update first, so with an entity attached the table is
					// rebuilt from the entity and then emptied.
					Params.Clear();
				}
			}
		}

		/// <summary>
		/// Anything that is not a Connection reaches base.Attach as null, which detaches the
		/// current entity and returns false.
		/// </summary>
		override public bool Attach(Entity poEntity)
		{
			//Set the user defined properties from the 3rd party component to the entity
			// Assumed it is a connection
			Connection oConnection = poEntity as Connection;

			// Just check for existence of some computer dependend proerties 
			if(oConnection != null)
			{
				oConnection.Text = m_sText;
				oConnection.Tooltip = m_sTooltip;
				oConnection.LineColor = m_oLineColor;

				// BOLD, MEDIUM and THIN map to Fat, Medium and Thin; DEFAULT or any other value
				// falls back to Thin, so a DEFAULT width reads back as THIN after the next Update.
				switch(m_eWeight)
				{
					case ConnectionWidthType.BOLD:
						oConnection.LineWeight = ConnectionWeight.Fat;
						break;

					case ConnectionWidthType.MEDIUM:
						oConnection.LineWeight = ConnectionWeight.Medium;
						break;

					case ConnectionWidthType.THIN:
						oConnection.LineWeight = ConnectionWeight.Thin;
						break;

					default:
						oConnection.LineWeight = ConnectionWeight.Thin;
						break;
				}

				string sCurPath = oConnection.LinePath;

				// Bezier and Rectangular are written only when the current path differs, while
				// DIRECT and any other style always set Default.
				switch(m_eStyle)
				{
					case ConnectionStyleType.BEZIER:
						if(sCurPath.CompareTo("Bezier") != 0)
						{
							oConnection.LinePath = "Bezier";
						}
						break;

					case ConnectionStyleType.RECT:
						if(sCurPath.CompareTo("Rectangular") != 0)
						{
							oConnection.LinePath = "Rectangular";
						}
						break;

					case ConnectionStyleType.DIRECT:
						oConnection.LinePath = "Default";
						break;	

					default:
						oConnection.LinePath = "Default";
						break;
				}

				if(m_aParams != null)
				{
					PointF [] aoConnectionPoints = oConnection.GetConnectionPoints();
					// Extra points are added only when the connection reports at most four points,
					// so a connection that already has more keeps its current route.
					if((aoConnectionPoints != null)&&(4 >= aoConnectionPoints.Length))
					{
						// This is null unless the connection is drawn by a BezierPainter, and
						// tangents are applied only in that case.
						BezierPainter oBezier = oConnection.ConnectionPainter as BezierPainter;

						int iNrInsertedPoints = 0;
						// Probes stored point indices from 2 upward until a PtX/PtY pair is
						// missing, capped below m_ciMaxPoints. Example: real points at 2 and 3
						// plus -1 markers at 4 insert two points, skip 4 and stop at 5.
						for(int i=2;i<m_ciMaxPoints;i++)
						{
							if( m_aParams.ContainsKey("PtX" + i.ToString()) && m_aParams.ContainsKey("PtY" + i.ToString()))
							{
								PointF oNewPoint = new PointF();
								oNewPoint.X = CYNOVIO_ControlHelper.ConvertToFloat(m_aParams["PtX" + i.ToString()], -1);
								oNewPoint.Y = CYNOVIO_ControlHelper.ConvertToFloat(m_aParams["PtY" + i.ToString()], -1);
								// Negative coordinates are skipped without ending the loop, which
								// is how the -1 markers that Update writes for end handles are
								// passed over.
								if((0 <= oNewPoint.X)&&(0 <= oNewPoint.Y))
								{
									oConnection.AddConnectionPoint(oNewPoint);
									iNrInsertedPoints++;
									if(oBezier != null)
									{
										// The handle for the new point is found by its position so
										// that its tangents can be restored.
										Netron.GraphLib.BezierHandle oHandle = oBezier.FindConnectionPointHandle(oNewPoint);
										if(oHandle != null)
										{
											// set the connection point tangents if present
											if( m_aParams.ContainsKey("PtT1X" + i.ToString()) && m_aParams.ContainsKey("PtT1Y" + i.ToString()))
											{
												oHandle.Tangent1.Enabled = true;
												oNewPoint = new PointF();
												oNewPoint.X = CYNOVIO_ControlHelper.ConvertToFloat(m_aParams["PtT1X" + i.ToString()], -1);
												oNewPoint.Y = CYNOVIO_ControlHelper.ConvertToFloat(m_aParams["PtT1Y" + i.ToString()], -1);
												if((0 <= oNewPoint.X)&&(0 <= oNewPoint.Y))
												{
													oHandle.Tangent1.CurrentPoint = oNewPoint;
												}
											}
											if( m_aParams.ContainsKey("PtT2X" + i.ToString()) && m_aParams.ContainsKey("PtT2Y" + i.ToString()))
											{
												oHandle.Tangent2.Enabled = true;
												oNewPoint = new PointF();
												oNewPoint.X = CYNOVIO_ControlHelper.ConvertToFloat(m_aParams["PtT2X" + i.ToString()], -1);
												oNewPoint.Y = CYNOVIO_ControlHelper.ConvertToFloat(m_aParams["PtT2Y" + i.ToString()], -1);
												if((0 <= oNewPoint.X)&&(0 <= oNewPoint.Y))
												{
													oHandle.Tangent2.CurrentPoint = oNewPoint;
												}
											}
										}
									}
								}
							}
							else
							{
								break;
							}
						}

						if(oBezier != null)
						{
							// The end handles sit at index 1 and at the inserted count plus 2.
							// With two inserted points they are 1 and 4, read from Handles[0] and
							// Handles[3]. Unlike inner points, their tangents are switched off
							// when no key is stored.
							int [] aiEndpoints = new int[2] { 1, iNrInsertedPoints+2};
							foreach(int iBezierPointIndex in aiEndpoints)
							{
								Netron.GraphLib.BezierHandle oHandle = oBezier.Handles[iBezierPointIndex - 1];
								// enable tangent if needed
								if(m_aParams.ContainsKey("PtT1X" + iBezierPointIndex.ToString()) && m_aParams.ContainsKey("PtT1Y" + iBezierPointIndex.ToString()))
								{
									oHandle.Tangent1.Enabled = true;
									PointF oNewPoint = new PointF();
									oNewPoint.X = CYNOVIO_ControlHelper.ConvertToFloat(m_aParams["PtT1X" + iBezierPointIndex.ToString()], -1);
									oNewPoint.Y = CYNOVIO_ControlHelper.ConvertToFloat(m_aParams["PtT1Y" + iBezierPointIndex.ToString()], -1);
									if((0 <= oNewPoint.X)&&(0 <= oNewPoint.Y))
									{
										oHandle.Tangent1.CurrentPoint = oNewPoint;
									}
								}
								else
								{
									oHandle.Tangent1.Enabled = false;
								}

								if(m_aParams.ContainsKey("PtT2X" + iBezierPointIndex.ToString()) && m_aParams.ContainsKey("PtT2Y" + iBezierPointIndex.ToString()))
								{
									oHandle.Tangent2.Enabled = true;
									PointF oNewPoint = new PointF();
									oNewPoint.X = CYNOVIO_ControlHelper.ConvertToFloat(m_aParams["PtT2X" + iBezierPointIndex.ToString()], -1);
									oNewPoint.Y = CYNOVIO_ControlHelper.ConvertToFloat(m_aParams["PtT2Y" + iBezierPointIndex.ToString()], -1);
									if((0 <= oNewPoint.X)&&(0 <= oNewPoint.Y))
									{
										oHandle.Tangent2.CurrentPoint = oNewPoint;
									}
								}
								else
								{
									oHandle.Tangent2.Enabled = false;
								}
							}
						}
						// tried to set additional points!
						if(0 < iNrInsertedPoints)
						{
							oConnection.Invalidate();
						}

					}
				}
			}

			// This runs after the fields have been pushed. When the entity differs, its Detach
			// first calls Update on the old entity, which reloads these fields from it.
			return base.Attach(oConnection);
		}

		/// <summary>
		/// Reads the attached connection back into the fields; without a Connection nothing
		/// changes. An end that is not linked to a shape keeps its previous ID.
		/// </summary>
		override public void Update()
		{
			base.Update();

			Connection oConnection = Connection;
			if(oConnection != null)
			{
				// Get the user defined properties for use from a 3rd party shape from the netron shape

				if(oConnection.From != null)
				{
					if(oConnection.From.BelongsTo != null)
					{
						m_sFromID = oConnection.From.BelongsTo.ID;
					}
				}

				if(oConnection.To != null)
				{
					if(oConnection.To.BelongsTo != null)
					{
						m_sToID = oConnection.To.BelongsTo.ID;
					}
				}

				m_sText = oConnection.Text;
				m_sTooltip = oConnection.Tooltip;
				m_oLineColor = oConnection.LineColor;

				// This is the inverse of the mapping in Attach; an unknown weight yields DEFAULT.
				switch(oConnection.LineWeight)
				{
					case ConnectionWeight.Fat:
						m_eWeight = ConnectionWidthType.BOLD;
						break;

						case ConnectionWeight.Medium:
						m_eWeight = ConnectionWidthType.MEDIUM;
						break;

					case ConnectionWeight.Thin:
						m_eWeight = ConnectionWidthType.THIN;
						break;

					default:
						m_eWeight = ConnectionWidthType.DEFAULT;
						break;
				}

				// Default maps to DIRECT, and any other path name yields DEFAULT.
				switch(oConnection.LinePath)
				{
					case "Bezier":
						m_eStyle = ConnectionStyleType.BEZIER;
						break;

					case "Rectangular":
						m_eStyle = ConnectionStyleType.RECT;
						break;

					case "Default":
						m_eStyle = ConnectionStyleType.DIRECT;
						break;	

					default:
						m_eStyle = ConnectionStyleType.DEFAULT;
						break;
				}

				// The table is rebuilt from scratch, so keys from an earlier state or set through
				// Params do not survive an Update while attached.
				m_aParams.Clear();

				PointF [] aoConnectionPoints = oConnection.GetConnectionPoints();
				if(aoConnectionPoints != null)
				{
					int iLength = aoConnectionPoints.Length;

					BezierPainter oBezier = oConnection.ConnectionPainter as BezierPainter;

					if(oBezier != null)
					{
						int iIndex = 1;
						// Because the length is Handles.Count + 2, the test iIndex >=
						// iBezierLength - 2 matches only the last handle. Example: with four
						// handles, indices 1 and 4 store -1 and indices 2 and 3 store real
						// coordinates, and tangents are stored for every handle whose tangent is
						// enabled.
						int iBezierLength = oBezier.Handles.Count + 2;
						foreach(Netron.GraphLib.BezierHandle oHandle in oBezier.Handles)
						{
							if((iIndex < 2)||(iIndex >= iBezierLength - 2))
							{
								m_aParams.Add("PtX" + iIndex.ToString(), -1);
								m_aParams.Add("PtY" + iIndex.ToString(), -1);
							}
							else
							{
								m_aParams.Add("PtX" + iIndex.ToString(), oHandle.CurrentPoint.X);
								m_aParams.Add("PtY" + iIndex.ToString(), oHandle.CurrentPoint.Y);
							}

							if(oHandle.Tangent1.Enabled == true)
							{
								m_aParams.Add("PtT1X" + iIndex.ToString(), oHandle.Tangent1.CurrentPoint.X);
								m_aParams.Add("PtT1Y" + iIndex.ToString(), oHandle.Tangent1.CurrentPoint.Y);
							}
							if(oHandle.Tangent2.Enabled == true)
							{
								m_aParams.Add("PtT2X" + iIndex.ToString(), oHandle.Tangent2.CurrentPoint.X);
								m_aParams.Add("PtT2Y" + iIndex.ToString(), oHandle.Tangent2.CurrentPoint.Y);
							}
							iIndex++;
						}
					}
					else
					{
						// Without a Bezier painter, the first two and last two points are left out
						// and no tangent keys are written. With six points, only indices 2 and 3
						// are stored.
						for(int i=2;i<iLength-2;i++)
						{
							m_aParams.Add("PtX" + i.ToString(), aoConnectionPoints[i].X);
							m_aParams.Add("PtY" + i.ToString(), aoConnectionPoints[i].Y);
						}
					}
					
				}

			}
		}

		/// <summary>
		/// Example: "A" and "B" give "A#B".
		/// </summary>
		public static string MakeConnectionID(string sFromID, string sToID)
		{
			return sFromID + "#" + sToID;
		}

		/// <summary>
		/// Built from the getters, so with an entity attached it reflects the shapes the connection
		/// currently joins.
		/// </summary>
		public string ID
		{
			get
			{
				return MakeConnectionID(FromItemID, ToItemID);
			}
		}


		/// <summary>
		/// The getter refreshes from the entity, while the setter only stores the value and does
		/// not touch the attached connection.
		/// </summary>
		public string FromItemID
		{
			get
			{
				Update();
				return m_sFromID;
			}
			set
			{
				m_sFromID = value;
			}
		}

		public string ToItemID
		{
			get
			{
				Update();
				return m_sToID;
			}
			set
			{
				m_sToID = value;
			}
		}
		
		/// <summary>
		/// From here on the setters store the value and push every field to the entity through
		/// Attach, and the getters pull the fields back first through Update.
		/// </summary>
		public string Text
		{
			get
			{
				Update();
				return m_sText;
			}
			set
			{
				m_sText = value;
				Attach(m_oNetronEntity);
			}
		}

		public string Tooltip
		{
			get
			{
				Update();
				return m_sTooltip;
			}
			set
			{
				m_sTooltip = value;
				Attach(m_oNetronEntity);
			}
		}

		public ConnectionWidthType Width
		{
			get
			{
				Update();
				return m_eWeight;
			}
			set
			{
				m_eWeight = value;
				Attach(m_oNetronEntity);
			}
		}

		public ConnectionStyleType Style
		{
			get
			{	
				Update();
				return m_eStyle;
			}
			set
			{
				m_eStyle = value;
				Attach(m_oNetronEntity);
			}
		}

		public System.Drawing.Color LineColor
		{
			get
			{	
				Update();
				return m_oLineColor;
			}
			set
			{
				m_oLineColor = value;
				Attach(m_oNetronEntity);
			}
		}
		
		/// <summary>
		/// The getter returns the live table, so edits to it reach the connection only on the next
		/// Attach and are lost if Update rebuilds the table first.
		/// </summary>
		public Hashtable Params
		{
			get
			{
				Update();
				return m_aParams;
			}
			set
			{
				m_aParams = value;
				Attach(m_oNetronEntity);
			}
		}

		/// <summary>
		/// Derived from the cached style without running Update; DIRECT and DEFAULT both yield
		/// Default.
		/// </summary>
		public string LinePath
		{
			get
			{
				string sLinePath = "Default";
				switch(m_eStyle)
				{
					case ConnectionStyleType.BEZIER:
						sLinePath = "Bezier";
						break;

					case ConnectionStyleType.RECT:
						sLinePath = "Rectangular";
						break;

					case ConnectionStyleType.DIRECT:
						break;					
				}
				return sLinePath;
			}
		}

		/// <summary>
		/// Null when nothing is attached or when the entity is not a Connection.
		/// </summary>
		public Connection Connection
		{
			get
			{
				return m_oNetronEntity as Connection;
			}
		}
		#endregion

		#region Class Members
		private string m_sFromID = string.Empty;
		private string m_sToID = string.Empty;
		private string m_sText = string.Empty;
		private string m_sTooltip = string.Empty;
		private System.Drawing.Color m_oLineColor = Color.Black;
		/// <summary>
		/// Keys are PtX&lt;i&gt;/PtY&lt;i&gt; for point coordinates and PtT1X&lt;i&gt;,
		/// PtT1Y&lt;i&gt;, PtT2X&lt;i&gt;, PtT2Y&lt;i&gt; for tangents, with a 1-based point index.
		/// </summary>
		private Hashtable m_aParams = new Hashtable();	// dynamic information about the connection
		private ConnectionStyleType m_eStyle;
		private ConnectionWidthType m_eWeight;

		/// <summary>
		/// Exclusive upper bound on the point index that Attach probes.
		/// </summary>
		private const int m_ciMaxPoints = 1024;
		#endregion
	}

	/// <summary>
	/// Wraps a Netron Shape with the same push-on-set, pull-on-get pattern, covering ID, label,
	/// colours, position, resizability, transparency, label position and whether new connections
	/// may start or end at the shape.
	/// </summary>
	[ComVisible(true)]
	public class NetronNetItem : NetronBase, IfcNetItem
	{
		/// <summary>
		/// The two editing flags come from the expert-mode configuration before Assign runs, and
		/// Assign does not copy them from the source item.
		/// </summary>
		public NetronNetItem(IfcNetItem poItem)
		{
			AllowNewConnection = WELVAVEX.Configuration.Config.ExpertMode.EditableNet;
			IsSizeable = WELVAVEX.Configuration.Config.ExpertMode.EditableNet;
			Assign(poItem);
		}

		#region IfcNetItem Members
		/// <summary>
		/// Each setter re-runs Attach, so with a shape attached all fields are pushed once per
		/// property. The final Invalidate requests a repaint after the last one.
		/// </summary>
		public void Assign(IfcNetItem poItem)
		{
			// We are assigning the user data from or to a predefined component from/to a component in a 3rd party control
			if(poItem != null)
			{
				ID = poItem.ID;
				Name = poItem.Name;
				Tooltip = poItem.Tooltip;
				TextColor = poItem.TextColor;
				BackColor = poItem.BackColor;
				Position = poItem.Position;
				NamePosition = poItem.NamePosition;
				Shape = poItem.Shape;

				if(Item != null)
				{
					Item.Invalidate();
				}
			}
		}

		/// <summary>
		/// Without a shape, the result is a zero-sized rectangle at the cached position, or
		/// RectangleF.Empty when there is no position. An attached shape supplies its own
		/// calculated rectangle instead.
		/// </summary>
		public System.Drawing.RectangleF PreCalculateLabelRect()
		{
			ItemPosition oPosition = Position;
			RectangleF oLabelRect = (oPosition != null) ? new RectangleF(oPosition.X, oPosition.Y, 0, 0) : RectangleF.Empty;
			Shape oShape = m_oNetronEntity as Shape;
			if(oShape != null)
			{
				oLabelRect = oShape.PreCalculateLabelRect();
			}
			return oLabelRect;
		}
	
		/// <summary>
		/// Copies the attached shape's state into the fields. A new ItemPosition is created on each
		/// call, so positions returned earlier do not change.
		/// </summary>
		override public void Update()
		{
			base.Update();

			// Get the user defined properties for use from a 3rd party shape from the netron shape
			Shape oShape = Item;

			if(oShape!= null)
			{
				m_sID = oShape.ID;
				m_sName = oShape.Text;
				m_sTooltip = oShape.Tooltip;
				m_oTextColor = oShape.TextColor;
				m_oBackColor = oShape.ShapeColor;
				
				m_oPosition = new ItemPosition();
				m_oPosition.X = GraphicsHelper.MakeInt32(oShape.X);
				m_oPosition.Y = GraphicsHelper.MakeInt32(oShape.Y);

				m_bIsSizeable = oShape.IsResizable;

				m_iTransparency = oShape.Transparency;

				// Rectangle, RoundedRectangle and Square all become RECT, and types other than
				// these and Circle yield DEFAULT.
				switch(oShape.ShapeType)
				{
					case Netron.GraphLib.BasicShapeType.Circle:
						m_eShapeType = ItemShapeType.CIRCLE;
						break;

					case Netron.GraphLib.BasicShapeType.Rectangle:
					case Netron.GraphLib.BasicShapeType.RoundedRectangle:
					case Netron.GraphLib.BasicShapeType.Square:
						m_eShapeType = ItemShapeType.RECT;
						break;

					default:
						m_eShapeType = ItemShapeType.DEFAULT;
						break;
				}

				switch(oShape.LabelPosition)
				{
					case Netron.GraphLib.Shape.LabelPositionType.CENTER:
						m_eTextPosition = TextPositionType.CENTER;
						break;

					case Netron.GraphLib.Shape.LabelPositionType.TOP:
						m_eTextPosition = TextPositionType.TOP;
						break;

					case Netron.GraphLib.Shape.LabelPositionType.BOTTOM:
						m_eTextPosition = TextPositionType.BOTTOM;
						break;

					default:
						m_eTextPosition = TextPositionType.DEFAULT;
						break;
				}

			}
		}

		/// <summary>
		/// Non-Shape entities reach base.Attach as null and detach the current one. The position is
		/// written only when one is known, and the single connection flag controls both incoming
		/// and outgoing new connections.
		/// </summary>
		override public bool Attach(Entity poEntity)
		{
			//Set the user defined properties from the 3rd party component to the entity
			Shape oShape = poEntity as Shape;
			// Just check for existence of some computer dependend proerties 
			if(oShape != null)
			{
				oShape.ID = m_sID;
				oShape.Text = m_sName;
				oShape.Tooltip = m_sTooltip;
				oShape.TextColor = m_oTextColor;
				oShape.ShapeColor = m_oBackColor;

				if(m_oPosition != null)
				{
					oShape.X = m_oPosition.X;
					oShape.Y = m_oPosition.Y;
				}

				oShape.IsResizable = m_bIsSizeable;

				oShape.Transparency = m_iTransparency;

				oShape.NewConnectionsFrom(m_bAllowNewConnections);
				oShape.NewConnectionsTo(m_bAllowNewConnections);

				// DEFAULT and CENTER both become CENTER, so a DEFAULT position reads back as
				// CENTER after Update.
				switch(m_eTextPosition)
				{
					case CYNOVIO.ComponentDefs.TextPositionType.TOP:
						oShape.LabelPosition = Netron.GraphLib.Shape.LabelPositionType.TOP;
						break;
					case CYNOVIO.ComponentDefs.TextPositionType.BOTTOM:
						oShape.LabelPosition = Netron.GraphLib.Shape.LabelPositionType.BOTTOM;
						break;
					case CYNOVIO.ComponentDefs.TextPositionType.CENTER:
					default:
						oShape.LabelPosition = Netron.GraphLib.Shape.LabelPositionType.CENTER;
						break;
				}

				oShape.Invalidate();
			}

			return base.Attach(oShape);
		}
	
		public Netron.GraphLib.Shape Item
		{
			get
			{
				return m_oNetronEntity as Shape;
			}
		}

		/// <summary>
		/// Unlike most getters, ID returns the cached value without running Update.
		/// </summary>
		public string ID
		{
			set
			{
				m_sID = value;
				Attach(m_oNetronEntity);
			}
			get
			{
				return m_sID;
			}
		}
		
		public string Name
		{
			get
			{
				Update();
				return m_sName;
			}
			set
			{
				m_sName = value;
				Attach(m_oNetronEntity);
			}
		}

		public string Tooltip
		{
			set
			{
				m_sTooltip = value;
				Attach(m_oNetronEntity);
			}
			get
			{
				Update();
				return m_sTooltip;
			}
		}

		public System.Drawing.Color TextColor
		{
			set
			{
				m_oTextColor = value;
				Attach(m_oNetronEntity);
			}
			get
			{	
				Update();
				return m_oTextColor;
			}
		}

		public System.Drawing.Color BackColor
		{
			set
			{
				m_oBackColor = value;
				Attach(m_oNetronEntity);
			}
			get
			{	
				Update();
				return m_oBackColor;
			}
		}

		/// <summary>
		/// The setter keeps the given object, but while attached each read replaces the field with
		/// a new object built by Update.
		/// </summary>
		public ItemPosition Position
		{
			set
			{
				m_oPosition = value;
				Attach(m_oNetronEntity);
			}
			get
			{
				Update();
				return m_oPosition;
			}
		}

		public CYNOVIO.ComponentDefs.ItemShapeType Shape
		{
			set
			{
				m_eShapeType = value;
				Attach(m_oNetronEntity);
			}
			get
			{
				Update();
				return m_eShapeType;
			}
		}

		public CYNOVIO.ComponentDefs.TextPositionType NamePosition
		{
			get
			{
				Update();
				return m_eTextPosition;
			}
			set
			{
				m_eTextPosition = value;
				Attach(m_oNetronEntity);
			}
		}

		/// <summary>
		/// Read straight from the attached shape and not cached; Size.Empty when nothing is
		/// attached.
		/// </summary>
		public Size Size
		{
			get
			{
				Size oSize = Size.Empty;

				if(Item != null)
				{
					oSize = new Size(GraphicsHelper.MakeInt32(Item.Width),GraphicsHelper.MakeInt32(Item.Height));
				}

				return oSize;
			}
		}

		public bool IsSizeable
		{
			set
			{
				m_bIsSizeable = value;
				Attach(m_oNetronEntity);
			}
			get
			{
				Update();
				return m_bIsSizeable;
			}
		}
		
		/// <summary>
		/// One flag governs both directions, since Attach passes it to NewConnectionsFrom and
		/// NewConnectionsTo. Update does not read it back from the shape.
		/// </summary>
		public bool AllowNewConnection
		{
			set
			{
				m_bAllowNewConnections = value;
				Attach(m_oNetronEntity);
			}
			get
			{
				Update();
				return m_bAllowNewConnections;
			}
		}

		public int Transparency
		{
			set
			{
				m_iTransparency = value;
				Attach(m_oNetronEntity);
			}
			get
			{
				Update();
				return m_iTransparency;
			}
		}
		#endregion

		#region Class Members
		private string m_sID = string.Empty;
		private string m_sName = string.Empty;
		private string m_sTooltip = string.Empty;
		private ItemShapeType m_eShapeType;
		private TextPositionType m_eTextPosition;
		private System.Drawing.Color m_oTextColor = Color.Black;
		private System.Drawing.Color m_oBackColor = Color.White;
		/// <summary>
		/// Stays null until a position is set or Update reads one from a shape; while it is null,
		/// Attach leaves the shape's coordinates alone.
		/// </summary>
		private ItemPosition m_oPosition;
		private bool m_bIsSizeable = false;
		private bool m_bAllowNewConnections = false;
		private int m_iTransparency = 0;
		#endregion
	}	
}
