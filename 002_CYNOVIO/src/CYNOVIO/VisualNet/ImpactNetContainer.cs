using System;
using System.Drawing;
using System.Runtime.InteropServices;
using DevExpress.Utils.Menu;
using CYNOVIO.ComponentDefs;
using CYNOVIO.Controls;
using CYNOVIO.Data;
using WELVAVEX.Configuration;

namespace CYNOVIO.Net.Containers
{
}

namespace CYNOVIO.VisualNet
{
	/// <summary>
	/// Fills a net with the factors of a project (items coloured by factor type) and its influences
	/// (arrows coloured by sign, labelled with strength and delay), and answers the net's requests.
	/// </summary>
	[ComVisible(true)]
	public class ImpactNetContainer : IfcVisualNetContainer
	{
		readonly IfcDetailViewHost m_oHost;
		Period m_oPeriod;

		public ImpactNetContainer(VisualNetControl oNet, IfcDetailViewHost oHost)
		{
			m_oHost = oHost;
			NetImplementation = oNet;
		}

		public IfcVisualNet NetImplementation { get; set; }
		public Project WorkingProject { get; set; }
		public bool LongItemNames { get; set; }
		public TextPositionType ItemTextPosition { get; set; } = TextPositionType.CENTER;
		public bool ShowDelays { get; set; } = true;

		public void DeleteAllFactors()
		{
			if (NetImplementation != null)
				NetImplementation.DeleteAllItems();
		}

		/// <summary>
		/// One item per factor shown in the net: the logical ID or, with LongItemNames, the name.
		/// </summary>
		public void AddFactor(FactorExtension oExtension)
		{
			Factor oFactor = oExtension == null ? null : oExtension.ParentFactor;
			if (oFactor == null || !oExtension.NetVisible || NetImplementation == null)
				return;
			m_oPeriod = oExtension.ReferencePeriod;
			Color oBack = Config.Colors.ColorOfFactorType(oFactor.Type.ToString());
			NetImplementation.AddItem(new OuterNetItem
			{
				ID = oFactor.ID,
				Name = LongItemNames ? oFactor.Name : oFactor.LogicalID,
				Tooltip = oFactor.Name,
				BackColor = oBack,
				TextColor = CYNOVIO_ControlHelper.UseWhiteTextOn(oBack) ? Color.White : Color.Black,
				Shape = ItemShapeType.CIRCLE,
				NamePosition = ItemTextPosition
			});
		}

		/// <summary>
		/// Adds the arrow of an influence once both its factors are in the net.
		/// </summary>
		public void AddConnection(Influence oInfluence)
		{
			IfcItemConnection oConnection = MakeConnection(oInfluence);
			if (oConnection != null)
				NetImplementation.AddConnection(oConnection);
		}

		public void UpdateConnection(Influence oInfluence, ZOrder eReOrder, bool bHighlighted)
		{
			if (oInfluence == null)
				return;
			oInfluence.NetConnectionHighlighted = bHighlighted;
			IfcItemConnection oConnection = MakeConnection(oInfluence);
			if (oConnection != null)
				NetImplementation.ModifyConnection(oConnection, eReOrder);
		}

		// Positive influences in the positive colour, negative ones in the negative colour; highlighted
		// ones bold, else thicker from strength 2 on; the label is the signed strength and the delay.
		OuterItemConnection MakeConnection(Influence oInfluence)
		{
			if (oInfluence == null || oInfluence.FactorFrom == null || oInfluence.FactorTo == null || NetImplementation == null)
				return null;
			int iStrength = oInfluence.Strength;
			string sText = iStrength > 0 ? "+" + iStrength : iStrength.ToString();
			string sDelay = ShowDelays ? InfluenceMatrixHelper.DelayToString(oInfluence.Delay) : "";
			if (sDelay.Length > 0)
				sText += " / " + sDelay;
			return new OuterItemConnection
			{
				FromItemID = oInfluence.FactorFrom.ID,
				ToItemID = oInfluence.FactorTo.ID,
				Text = sText,
				Tooltip = oInfluence.CommentStrength,
				LineColor = iStrength < 0 ? Config.Colors.NegativeImpact : Config.Colors.PositiveImpact,
				Width = oInfluence.NetConnectionHighlighted ? ConnectionWidthType.BOLD : Math.Abs(iStrength) >= 2 ? ConnectionWidthType.MEDIUM : ConnectionWidthType.THIN,
				Style = ConnectionStyleType.DIRECT,
				Params = oInfluence.NetParams
			};
		}

		InfluenceMatrix Matrix()
		{
			return WorkingProject == null ? null : WorkingProject.InfluencesForPeriod(m_oPeriod ?? WorkingProject.CurrentPeriod);
		}

		#region IfcVisualNetContainer

		// The project has no menus for the net; the net control shows none.
		public void CanvasContextMenuRequested(Point oPos)
		{
		}

		public void ItemContextMenuRequested(IfcNetItem oItem, Point oPos)
		{
		}

		public DXPopupMenu ConnectionContextMenuRequested(IfcItemConnection oConnection)
		{
			return null;
		}

		// Removing an item hides its factor from the net of that period.
		public void ItemDeletionRequested(IfcNetItem oItem)
		{
			Factor oFactor = oItem == null || WorkingProject == null ? null : WorkingProject.Factors.FindByID(oItem.ID);
			FactorExtension oExtension = oFactor == null ? null : oFactor.ExtensionForPeriod(m_oPeriod ?? WorkingProject.CurrentPeriod, true);
			if (oExtension != null)
			{
				oExtension.NetVisible = false;
				NetImplementation.DeleteItem(oItem.ID);
			}
		}

		// Removing a connection removes its influence from the matrix.
		public void ConnectionDeletionRequested(IfcItemConnection oConnection)
		{
			InfluenceMatrix oMatrix = Matrix();
			if (oConnection == null || oMatrix == null)
				return;
			if (oMatrix.DeleteInfluence(WorkingProject.Factors.FindByID(oConnection.FromItemID), WorkingProject.Factors.FindByID(oConnection.ToItemID)) == 0)
				NetImplementation.DeleteConnection(oConnection);
		}

		public void ItemPropertiesRequested(IfcNetItem oItem)
		{
			if (m_oHost != null && oItem != null)
				m_oHost.ShowStatusMessage(oItem.Tooltip);
		}

		public void ConnectionPropertiesRequested(IfcItemConnection oConnection)
		{
			if (m_oHost != null && oConnection != null)
				m_oHost.ShowStatusMessage(oConnection.Text);
		}

		// Factors are created in the factor lists, not in the net.
		public void NewItemRequested()
		{
		}

		// A new connection becomes an influence of strength 1.
		public void NewConnectionRequested(string sItemFromID, string sItemToID)
		{
			InfluenceMatrix oMatrix = Matrix();
			Factor oFrom = WorkingProject == null ? null : WorkingProject.Factors.FindByID(sItemFromID);
			Factor oTo = WorkingProject == null ? null : WorkingProject.Factors.FindByID(sItemToID);
			if (oMatrix == null || oFrom == null || oTo == null || oFrom == oTo)
				return;
			Influence oInfluence = oMatrix.GetInfluence(oFrom, oTo) ?? new Influence(oMatrix, oFrom, oTo);
			if (oInfluence.Strength != 0 && oInfluence.Strength != DH.INVALID_INT)
				return;
			oInfluence.Strength = 1;
			oMatrix.SetInfluence(oInfluence);
			AddConnection(oInfluence);
		}

		#endregion
	}
}
