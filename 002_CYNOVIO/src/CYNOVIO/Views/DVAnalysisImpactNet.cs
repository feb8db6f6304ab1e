// Replacement for the program's missing impact net view (step 6): written from this project's callers.
namespace CYNOVIO.Views
{
	using System;
	using System.Drawing;
	using WELVAVEX.Configuration;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;
	using CYNOVIO.VisualNet;

	// The factors of the current period and their influences of at least the chosen strength as a net.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVAnalysisImpactNet : DVAnalysisChartView
	{
		/// <summary>
		/// Draws the current period's factors as items of a visual net and joins them by the
		/// influences whose absolute strength reaches a chosen minimum. The constructor hands a net
		/// control to the base chart view, attaches an ImpactNetContainer to it, and registers the
		/// strength choice, the delay and long-name checks and three zoom buttons. Draw rebuilds
		/// the container from empty on every call, adding all factors before any connection.
		/// GetPicture copies the control as it is shown into a bitmap.
		/// </summary>
		private readonly ImpactNetContainer m_oContainer;
		/// <summary>
		/// The minimum of the absolute strength, set to 1, 2 or 3 by the choice. With 2, influences
		/// of strength -3 and 2 are drawn and -1 is not; a strength of 0 is never drawn.
		/// </summary>
		private int m_iMinStrength = 1;

		public DVAnalysisImpactNet(TabIDType eType, Project oProject, IfcDetailViewHost oHost) : base(eType, oProject, oHost, new VisualNetControl())
		{
			Net.HeaderBackColor = Config.Colors.ChartsHeaderBackColor;
			Net.HeaderForeColor = Config.Colors.ChartsHeaderForeColor;
			Net.LegendBackColor = Config.Colors.ChartsLegendBackColor;
			Net.Container = m_oContainer = new ImpactNetContainer(Net, oHost);
			AddChoice("InfluenceStrength", () => new[] { 1, 2, 3 }, () => m_iMinStrength, v => m_iMinStrength = v);
			AddCheck(ViewHelper.Get("ShowDelays"), () => m_oContainer.ShowDelays, b => m_oContainer.ShowDelays = b);
			AddCheck(ViewHelper.Get("LongNames"), () => m_oContainer.LongItemNames, b => m_oContainer.LongItemNames = b);
			AddButton("m_oButtonZoomIn", ViewHelper.Get("ZoomIn"), (s, e) => Net.ZoomRelative(1.25f));
			// 0.8 is the inverse of 1.25, so one zoom in followed by one zoom out returns to the
			// former scale.
			AddButton("m_oButtonZoomOut", ViewHelper.Get("ZoomOut"), (s, e) => Net.ZoomRelative(0.8f));
			AddButton("m_oButtonFullScreen", ViewHelper.Get("FullScreen"), (s, e) => Net.ShowFullScreen(Config.Charts.FullScreenZoomPercent / 100f));
		}

		private VisualNetControl Net
		{
			get { return (VisualNetControl)m_oChart; }
		}

		protected override string Title
		{
			get { return Reports.Strings.ImpactNet; }
		}

		protected override string InterpretationName
		{
			get { return "InterpretationImpactNet"; }
		}

		protected override void Draw()
		{
			Period oPeriod = WorkingProject.CurrentPeriod;
			m_oContainer.WorkingProject = WorkingProject;
			m_oContainer.ItemTextPosition = m_oContainer.LongItemNames ? TextPositionType.BOTTOM : TextPositionType.CENTER;
			m_oContainer.DeleteAllFactors();
			// Without a current period the title stands alone; otherwise the period's short name
			// follows after a space.
			Net.DiagramTitle = cs60.S60481 + (oPeriod == null ? "" : " " + oPeriod.ShortName);
			FactorList aFactors = WorkingProject.ValidFactorsForPeriod(oPeriod, true);
			InfluenceMatrix oMatrix = WorkingProject.InfluencesForPeriod(oPeriod);
			if (aFactors == null)
				return;
			foreach (Factor oFactor in aFactors)
				m_oContainer.AddFactor(oFactor.ExtensionForPeriod(oPeriod, true));
			if (oMatrix == null)
				return;
			// Once all factors are in the net, each influence is added from its source.
			foreach (Factor oFactor in aFactors)
				foreach (Influence oInfluence in oMatrix.InfluencesOfFactor(oFactor, true, false))
					if (Math.Abs(oInfluence.Strength) >= m_iMinStrength)
					{
						m_oContainer.AddConnection(oInfluence);
						// Highlighted influences are brought to the front right after they are
						// added, so later connections do not cover them.
						if (oInfluence.NetConnectionHighlighted)
							m_oContainer.UpdateConnection(oInfluence, ZOrder.TO_FRONT, true);
					}
		}

		protected override Bitmap GetPicture()
		{
			Bitmap oPicture = new Bitmap(Net.Width, Net.Height);
			Net.DrawToBitmap(oPicture, new Rectangle(Point.Empty, Net.Size));
			return oPicture;
		}
	}
}
