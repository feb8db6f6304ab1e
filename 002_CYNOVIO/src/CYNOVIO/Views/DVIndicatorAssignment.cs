// The program's missing indicator assignment view: written from this project's callers.
namespace CYNOVIO.Views
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;
	using WELVAVEX.Configuration;

	// The active factors above, the indicators of the period with their factors below; the focused
	// indicator is assigned to the focused factor or released.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVIndicatorAssignment : CYNOVIO_UserControl, IfcDetailView
	{
		/// <summary>
		/// The upper panel of the split holds the factor grid. The lower panel holds the indicator
		/// grid and the button bar docked above it.
		/// </summary>
		private SplitContainer m_oSplit;
		private EFGridControl m_oFactorCtrl;
		private IndGridControl m_oIndicatorCtrl;
		private FlowLayoutPanel m_oButtonPanel;
		private CYNOVIO_Button m_oAssignButton, m_oReleaseButton;

		private readonly TabIDType m_eType;
		private Project m_oProject;
		private IfcDetailViewHost m_oHost;

		/// <summary>
		/// Both grids call UpdateUI when their focus moves, so the two buttons always match the
		/// current pair of rows. Both buttons go through Assign: Assign passes the focused factor
		/// and Release passes null.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DVIndicatorAssignment));
			m_oSplit = new SplitContainer();
			m_oFactorCtrl = new EFGridControl();
			m_oIndicatorCtrl = new IndGridControl();
			m_oButtonPanel = new FlowLayoutPanel();
			m_oAssignButton = new CYNOVIO_Button();
			m_oReleaseButton = new CYNOVIO_Button();
			SuspendLayout();
			m_oSplit.Dock = DockStyle.Fill;
			m_oSplit.Orientation = System.Windows.Forms.Orientation.Horizontal;
			m_oSplit.Name = "m_oSplit";
			m_oFactorCtrl.Dock = DockStyle.Fill;
			m_oFactorCtrl.Name = "m_oFactorCtrl";
			m_oFactorCtrl.ShowCaption = true;
			m_oFactorCtrl.FocusedRowChanged += s => UpdateUI();
			m_oIndicatorCtrl.Dock = DockStyle.Fill;
			m_oIndicatorCtrl.Name = "m_oIndicatorCtrl";
			m_oIndicatorCtrl.ShowCaption = true;
			m_oIndicatorCtrl.FocusedRowChanged += s => UpdateUI();
			m_oButtonPanel.Dock = DockStyle.Top;
			m_oButtonPanel.Height = 32;
			m_oButtonPanel.Name = "m_oButtonPanel";
			m_oAssignButton.Name = "m_oAssignButton";
			m_oAssignButton.Width = 120;
			resources.ApplyResources(m_oAssignButton, "m_oAssignButton");
			m_oAssignButton.Click += (s, e) => Assign(FocusedFactor);
			m_oReleaseButton.Name = "m_oReleaseButton";
			m_oReleaseButton.Width = 120;
			resources.ApplyResources(m_oReleaseButton, "m_oReleaseButton");
			m_oReleaseButton.Click += (s, e) => Assign(null);
			m_oButtonPanel.Controls.Add(m_oAssignButton);
			m_oButtonPanel.Controls.Add(m_oReleaseButton);
			m_oSplit.Panel1.Controls.Add(m_oFactorCtrl);
			m_oSplit.Panel2.Controls.Add(m_oIndicatorCtrl);
			m_oSplit.Panel2.Controls.Add(m_oButtonPanel);
			Controls.Add(m_oSplit);
			Name = "DVIndicatorAssignment";
			resources.ApplyResources(m_oFactorCtrl, "m_oFactorCtrl");
			resources.ApplyResources(m_oIndicatorCtrl, "m_oIndicatorCtrl");
			ResumeLayout(false);
		}

		/// <summary>
		/// The column layouts are set after InitializeComponent because the grids must exist first.
		/// On IndGridControl, setting ColumnLayout rebuilds its columns at once. The factor grid is
		/// limited to active factors.
		/// </summary>
		public DVIndicatorAssignment(TabIDType eType, Project oPrj, IfcDetailViewHost oHost)
		{
			m_eType = eType;
			m_oProject = oPrj;
			m_oHost = oHost;
			InitializeComponent();
			m_oFactorCtrl.ColumnLayout = EFGridControl.ColumnLayoutType.Basic;
			m_oFactorCtrl.ShowOnlyActiveFactors = true;
			m_oIndicatorCtrl.ColumnLayout = IndGridControl.ColumnLayoutType.Basic;
		}

		public TabIDType ID => m_eType;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Project WorkingProject
		{
			get => m_oProject;
			set => m_oProject = value;
		}

		public IfcDetailViewHost Host
		{
			get => m_oHost;
			set => m_oHost = value;
		}

		private Factor FocusedFactor => m_oFactorCtrl.FocusedRow as Factor;

		private void UpdateUI()
		{
			Indicator oIndicator = m_oIndicatorCtrl.FocusedRow as Indicator;
			m_oAssignButton.Enabled = oIndicator != null && FocusedFactor != null && oIndicator.ReferenceFactor != FocusedFactor;
			// Release needs only a focused indicator that has a reference factor. With no focused
			// indicator, the null-conditional yields null and the button is disabled.
			m_oReleaseButton.Enabled = oIndicator?.ReferenceFactor != null;
		}

		private void Assign(Factor oFactor)
		{
			Indicator oIndicator = m_oIndicatorCtrl.FocusedRow as Indicator;
			if (oIndicator == null)
				return;
			oIndicator.ReferenceFactor = oFactor;
			// The row is refreshed so its virtual Factor column shows the new logical ID. UpdateUI
			// then recomputes the buttons for the changed reference.
			m_oIndicatorCtrl.RefreshRow(-1);
			UpdateUI();
		}

		public int ShowData()
		{
			m_oFactorCtrl.CaptionColor = Config.Colors.FactorList;
			m_oIndicatorCtrl.CaptionColor = Config.Colors.IndicatorList;
			// Only the factor grid receives the project here. The indicator grid reads its project
			// from this parent view through DVHelper.GetParentWorkingProject.
			m_oFactorCtrl.WorkingProject = m_oProject;
			m_oFactorCtrl.UpdateFilter();
			m_oIndicatorCtrl.UpdateFilter();
			// Column widths are read from the "grid-layout" values under this view's keys.
			// CanProceed writes them back under the same keys.
			m_oFactorCtrl.SetColumnsWidth(Config.GetValueListI("grid-layout", DVHelper.GCID_IndicatorAssignmentEF));
			m_oIndicatorCtrl.SetColumnsWidth(Config.GetValueListI("grid-layout", DVHelper.GCID_IndicatorAssignmentI));
			UpdateUI();
			return 0;
		}

		public bool CanProceed()
		{
			Config.PutValueListI("grid-layout", DVHelper.GCID_IndicatorAssignmentEF, m_oFactorCtrl.GetColumnsWidth(-1));
			Config.PutValueListI("grid-layout", DVHelper.GCID_IndicatorAssignmentI, m_oIndicatorCtrl.GetColumnsWidth(-1));
			return true;
		}

		// Finished when every factor has an indicator.
		public WorkingStatusType CanFinish(ref string rsMessageText)
		{
			// Without a project the status is UNDEF rather than unfinished.
			if (m_oProject == null)
				return WorkingStatusType.UNDEF;
			return m_oProject.EveryFactorHasGotAnIndicator() ? WorkingStatusType.FINISHED : WorkingStatusType.UNFINISHED;
		}

		public bool RollbackPossible() => true;

		/// <summary>
		/// Rollback only runs ShowData again. It does not restore ReferenceFactor values that
		/// Assign has already written to the indicators.
		/// </summary>
		public void Rollback() => ShowData();
	}
}
