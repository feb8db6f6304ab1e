// Replacement for the program's missing action list view (step 7): written from this project's callers.
namespace CYNOVIO.Views
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using WELVAVEX.Configuration;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;
	using CYNOVIO.Reports;

	// The project's actions: new (kept only when its details are confirmed), delete, details; archived actions
	// can be hidden; the action report, with or without the lessons learned.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVActionList : CYNOVIO_UserControl, IfcDetailView
	{
		/// <summary>
		/// The grid holds the project, via WorkingProject, and also the focused action that every
		/// button works on.
		/// </summary>
		private readonly ActionGridControl m_oActionCtrl = new ActionGridControl { Name = "m_oActionCtrl", Dock = DockStyle.Fill, ShowCaption = true, ShowIndicator = true, ColumnAutoWidth = true };
		private readonly FlowLayoutPanel m_oBar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
		/// <summary>
		/// The check box mirrors Config.Applic.ShowArchivedActions, the same setting that
		/// DVActionAssignment reads.
		/// </summary>
		private readonly CheckBox m_oShowArchived = new CheckBox { Name = "m_oShowArchived", Text = ViewHelper.Get("ShowArchived"), AutoSize = true };
		private readonly CheckBox m_oLessonsLearned = new CheckBox { Name = "m_oLessonsLearned", Text = ViewHelper.Get("LessonsLearned"), AutoSize = true };
		private readonly CYNOVIO_Button m_oDetailsButton, m_oDeleteButton;
		private readonly TabIDType m_eType;
		private ReportTemplate m_oReport;

		public DVActionList(TabIDType eType, Project oProject, IfcDetailViewHost oHost)
		{
			m_eType = eType;
			WorkingProject = oProject;
			Host = oHost;
			m_oActionCtrl.Caption = ViewHelper.Get("Actions");
			m_oActionCtrl.ColumnLayout = ActionGridControl.ColumnLayoutType.Basic;
			// The keyboard and double-click events go to the same handlers as the buttons, so both
			// ways of acting behave alike.
			m_oActionCtrl.FocusedRowChanged += s => UpdateUI();
			m_oActionCtrl.InsertRow += s => OnNew(s, EventArgs.Empty);
			m_oActionCtrl.DeleteRow += s => OnDelete(s, EventArgs.Empty);
			m_oActionCtrl.ReturnPressed += s => OnDetails(s, EventArgs.Empty);
			m_oActionCtrl.DoubleClick += OnDetails;
			AddButton("m_oNewButton", "New", OnNew);
			// Delete and Details are kept in fields so UpdateUI can enable them. New and Report
			// are always enabled.
			m_oDeleteButton = AddButton("m_oDeleteButton", "Delete", OnDelete);
			m_oDetailsButton = AddButton("m_oDetailsButton", "Details", OnDetails);
			m_oBar.Controls.Add(m_oShowArchived);
			// The lessons-learned box is read when the button is clicked. m_oReport is passed by
			// ref so ViewHelper can keep the report between clicks.
			AddButton("m_oReportButton", "Report", (s, e) => ViewHelper.ShowReport(ref m_oReport, WorkingProject, Host, cs40.S40932, eReportType.ActionReport, m_oLessonsLearned.Checked));
			m_oBar.Controls.Add(m_oLessonsLearned);
			// The handler also runs when ShowData sets Checked. It then writes back the value just
			// read and filters once more.
			m_oShowArchived.CheckedChanged += (s, e) =>
			{
				Config.Applic.ShowArchivedActions = m_oShowArchived.Checked;
				UpdateFilter();
			};
			// The bar is added after the grid and so is docked first. The grid therefore fills
			// only the space above the bar.
			Controls.Add(m_oActionCtrl);
			Controls.Add(m_oBar);
		}

		public Project WorkingProject
		{
			// The view keeps no project of its own; the grid is the only holder.
			get { return m_oActionCtrl.WorkingProject; }
			set { m_oActionCtrl.WorkingProject = value; }
		}

		public IfcDetailViewHost Host { get; set; }

		public TabIDType ID
		{
			get { return m_eType; }
		}

		private CYNOVIO_Button AddButton(string sName, string sKey, EventHandler fnClick)
		{
			CYNOVIO_Button oButton = new CYNOVIO_Button { Name = sName, Text = ViewHelper.Get(sKey), Size = new Size(90, 26) };
			oButton.Click += fnClick;
			m_oBar.Controls.Add(oButton);
			return oButton;
		}

		private void UpdateFilter()
		{
			m_oActionCtrl.UpdateFilter(true, m_oShowArchived.Checked);
			UpdateUI();
		}

		private void UpdateUI()
		{
			// Both buttons need a focused action. On an empty grid, or a row that is not an
			// action, both are disabled.
			m_oDetailsButton.Enabled = m_oDeleteButton.Enabled = m_oActionCtrl.FocusedRow is Data.Action;
		}

		public int ShowData()
		{
			// The check box is set before the filter runs, so the grid follows the stored setting.
			m_oShowArchived.Checked = Config.Applic.ShowArchivedActions;
			UpdateFilter();
			m_oActionCtrl.SetColumnsWidth(Config.GetValueListI("grid-layout", DVHelper.GCID_ActionList));
			return 0;
		}

		public bool CanProceed()
		{
			Config.PutValueListI("grid-layout", DVHelper.GCID_ActionList, m_oActionCtrl.GetColumnsWidth(-1));
			return true;
		}

		public WorkingStatusType CanFinish(ref string rsMessageText)
		{
			return WorkingStatusType.FINISHED;
		}

		public bool RollbackPossible()
		{
			return true;
		}

		public void Rollback()
		{
			ShowData();
		}

		private void OnNew(object sender, EventArgs e)
		{
			if (WorkingProject == null)
				return;
			// The new action is added to the project before the dialog opens, so the dialog edits
			// a real action of the project.
			Data.Action oAction = WorkingProject.AddNewAction();
			if (m_oActionCtrl.ShowDetails(oAction) == DialogResult.OK)
			{
				// The filter is refreshed before the new action is selected, so its row is already
				// in the grid.
				UpdateFilter();
				m_oActionCtrl.SelectObject(oAction);
			}
			else
				WorkingProject.DeleteAction(oAction);
		}

		private void OnDelete(object sender, EventArgs e)
		{
			Data.Action oAction = m_oActionCtrl.FocusedRow as Data.Action;
			// The second button is the default, so pressing Enter at the warning keeps the action.
			if (oAction != null && MBH.WarningYesNo("DELETE_ACTION", MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				WorkingProject.DeleteAction(oAction);
				UpdateFilter();
			}
		}

		private void OnDetails(object sender, EventArgs e)
		{
			// Unlike OnNew, this call passes no action. The grid is refreshed only when the dialog
			// returns OK.
			if (m_oActionCtrl.ShowDetails(null) == DialogResult.OK)
				UpdateFilter();
		}
	}
}
