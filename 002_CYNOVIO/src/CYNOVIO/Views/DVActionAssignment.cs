// Replacement for the program's missing action assignment view (step 7): written from this project's callers.
namespace CYNOVIO.Views
{
	using System;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using WELVAVEX.Configuration;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;

	// The factors of the current period above; below the actions that work on the chosen factor. Another
	// action of the project is assigned to the factor from the list, the chosen one is taken from it.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVActionAssignment : CYNOVIO_UserControl, IfcDetailView
	{
		/// <summary>
		/// Only active factors are listed. A change of the focused row refills both the action grid
		/// and the list below it.
		/// </summary>
		private readonly EFGridControl m_oFactorCtrl = new EFGridControl { Name = "m_oFactorCtrl", Dock = DockStyle.Fill, ShowOnlyActiveFactors = true, ShowCaption = true, ColumnAutoWidth = true };
		private readonly ActionGridControl m_oActionCtrl = new ActionGridControl { Name = "m_oActionCtrl", Dock = DockStyle.Fill, ShowCaption = true, ColumnAutoWidth = true };
		/// <summary>
		/// DropDownList lets the user pick only the actions ShowActions put into the list, and each
		/// one is shown by its Name.
		/// </summary>
		private readonly ComboBox m_oActions = new ComboBox { Name = "m_oActions", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Width = 200 };
		private readonly TabIDType m_eType;
		private Project m_oProject;

		public DVActionAssignment(TabIDType eType, Project oProject, IfcDetailViewHost oHost)
		{
			m_eType = eType;
			// The setter also hands the project to both grids, so this must run before ShowData
			// fills them.
			WorkingProject = oProject;
			Host = oHost;
			m_oFactorCtrl.Caption = ViewHelper.Get("Factors");
			m_oFactorCtrl.ColumnLayout = EFGridControl.ColumnLayoutType.Basic;
			m_oActionCtrl.Caption = ViewHelper.Get("Actions");
			m_oActionCtrl.ColumnLayout = ActionGridControl.ColumnLayoutType.Factor;
			// Every change of the factor refreshes the lower half. Without this the list would
			// still offer the actions of the previous factor.
			m_oFactorCtrl.FocusedRowChanged += s => ShowActions();
			FlowLayoutPanel oBar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
			oBar.Controls.Add(m_oActions);
			// Assign takes its action from the list, and Unassign takes it from the focused row of
			// the action grid. Both work on the factor focused above.
			oBar.Controls.Add(Button("Assign", (oFactor, oAction) => oAction.ReferenceFactors.Add(oFactor), () => m_oActions.SelectedItem));
			oBar.Controls.Add(Button("Unassign", (oFactor, oAction) => oAction.ReferenceFactors.Remove(oFactor), () => m_oActionCtrl.FocusedRow));
			SplitContainer oSplit = new SplitContainer { Dock = DockStyle.Fill, Orientation = System.Windows.Forms.Orientation.Horizontal };
			oSplit.Panel1.Controls.Add(m_oFactorCtrl);
			oSplit.Panel2.Controls.Add(m_oActionCtrl);
			// Panel2 holds the grid, which fills it, and the bar, which is docked at its bottom
			// edge.
			oSplit.Panel2.Controls.Add(oBar);
			Controls.Add(oSplit);
		}

		public Project WorkingProject
		{
			get { return m_oProject; }
			// The chained assignment gives the view and both grids the same project, and null
			// clears all three.
			set { m_oProject = m_oFactorCtrl.WorkingProject = m_oActionCtrl.WorkingProject = value; }
		}

		public IfcDetailViewHost Host { get; set; }

		public TabIDType ID
		{
			get { return m_eType; }
		}

		// A button that changes the action fnAction gives for the chosen factor.
		private CYNOVIO_Button Button(string sKey, Action<Factor, Data.Action> fnChange, Func<object> fnAction)
		{
			CYNOVIO_Button oButton = new CYNOVIO_Button { Name = sKey, Text = ViewHelper.Get(sKey), Size = new Size(120, 26) };
			oButton.Click += (s, e) =>
			{
				// Nothing happens when no factor is focused or when fnAction yields no action, for
				// example when nothing is chosen in the list.
				if (m_oFactorCtrl.FocusedRow is Factor oFactor && fnAction() is Data.Action oAction)
				{
					fnChange(oFactor, oAction);
					// The view refreshes at once, so an assigned action leaves the list and shows
					// in the grid, and an unassigned one does the reverse.
					ShowActions();
				}
			};
			return oButton;
		}

		private void ShowActions()
		{
			Factor oFactor = m_oFactorCtrl.FocusedRow as Factor;
			m_oActionCtrl.Factor = oFactor;
			// The archive setting is the same Config.Applic.ShowArchivedActions value that the
			// check box of DVActionList writes.
			m_oActionCtrl.UpdateFilter(true, Config.Applic.ShowArchivedActions);
			// The list is always emptied first. With no factor or no project it stays empty, and
			// Assign then does nothing.
			m_oActions.Items.Clear();
			// The list offers each action of the project that does not yet refer to the factor. A
			// null ReferenceFactors counts as no reference.
			if (oFactor != null && m_oProject != null)
				m_oActions.Items.AddRange(m_oProject.Actions.Cast<Data.Action>().Where(a => a.ReferenceFactors == null || !a.ReferenceFactors.Contains(oFactor)).ToArray());
		}

		public int ShowData()
		{
			m_oFactorCtrl.UpdateFilter();
			// The column widths come from the "grid-layout" values under a separate key for each
			// grid, and CanProceed writes them back.
			m_oFactorCtrl.SetColumnsWidth(Config.GetValueListI("grid-layout", DVHelper.GCID_ActionAssignmentEF));
			m_oActionCtrl.SetColumnsWidth(Config.GetValueListI("grid-layout", DVHelper.GCID_ActionAssignmentA));
			ShowActions();
			return 0;
		}

		public bool CanProceed()
		{
			Config.PutValueListI("grid-layout", DVHelper.GCID_ActionAssignmentEF, m_oFactorCtrl.GetColumnsWidth(-1));
			Config.PutValueListI("grid-layout", DVHelper.GCID_ActionAssignmentA, m_oActionCtrl.GetColumnsWidth(-1));
			return true;
		}

		public WorkingStatusType CanFinish(ref string rsMessageText)
		{
			// This view never blocks finishing the step and leaves the message untouched.
			return WorkingStatusType.FINISHED;
		}

		public bool RollbackPossible()
		{
			return true;
		}

		public void Rollback()
		{
			// Assign and Unassign change the actions at once. Rollback only shows the data again
			// and does not undo them.
			ShowData();
		}
	}
}
