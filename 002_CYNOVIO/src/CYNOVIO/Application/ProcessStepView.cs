// The program's missing tab view of a process step: written from this project's callers.
namespace CYNOVIO.Application
{
	using System;
	using System.Windows.Forms;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;
	using CYNOVIO.GUI;
	using CYNOVIO.Views;
	using DevExpress.XtraTab;
	using WELVAVEX.Configuration;

	// One tab per detail view; a view is created when its tab is first shown. Leaving a tab asks its view
	// whether it may be left. The check box below the tabs marks a finishable tab finished in the
	// current period, if its view agrees.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class ProcessStepView : CYNOVIO_UserControl
	{
		private readonly CYNOVIO_TabControl m_oTabs = new CYNOVIO_TabControl { Dock = DockStyle.Fill, Name = "m_oTabs" };
		private readonly CheckBox m_oFinished = new CheckBox { Dock = DockStyle.Right, AutoSize = true, Text = cs60.S60351, Name = "m_oFinished" };
		private Project m_oProject;
		// set while the view itself changes the tab or the check box
		private bool m_bUpdating;

		public ProcessStepView(ProcessStep eStep, Project oPrj)
		{
			m_oProject = oPrj;
			Name = "ProcessStepView";
			Panel oBar = new Panel { Dock = DockStyle.Bottom, Height = 24, Padding = new Padding(4, 2, 8, 2) };
			oBar.Controls.Add(m_oFinished);
			Controls.Add(m_oTabs);
			Controls.Add(oBar);
			m_oTabs.SelectedPageChanging += OnPageChanging;
			m_oTabs.SelectedPageChanged += OnPageChanged;
			m_oFinished.CheckedChanged += (s, e) => { if (!m_bUpdating) MarkFinished(m_oFinished.Checked); };
		}

		private ExtendedTabPage CurrentPage => m_oTabs.SelectedTabPage as ExtendedTabPage;

		public Project WorkingProject
		{
			get => m_oProject;
			set
			{
				m_oProject = value;
				foreach (ExtendedTabPage oPage in m_oTabs.TabPages)
					oPage.WorkingProject = value;
			}
		}

		// The view is created by the tab page with { tab, project, host, extra arguments… }.
		public void AddTab(string sCaption, TabIDType eTab, bool bFinishable, Type tView, object[] aExtra)
		{
			object[] aParams = new object[3 + (aExtra == null ? 0 : aExtra.Length)];
			aParams[0] = eTab;
			aParams[1] = m_oProject;
			aParams[2] = AppState.StatusDisplay;
			aExtra?.CopyTo(aParams, 3);
			m_bUpdating = true;
			m_oTabs.TabPages.Add(new ExtendedTabPage(sCaption, eTab, bFinishable, tView, aParams));
			m_bUpdating = false;
		}

		public IfcDetailView CurrentView() => CurrentPage?.DetailView;

		// Negative when the current view may not be left.
		public int SaveDataToProject()
		{
			IfcDetailView oView = CurrentView();
			return oView == null || oView.CanProceed() ? 0 : -1;
		}

		// Shows the current view again from the project, dropping its pending edits where it can.
		public void RefreshDisplay()
		{
			IfcDetailView oView = CurrentView();
			if (oView != null && oView.RollbackPossible())
				oView.Rollback();
			else
				CurrentPage?.LoadAndShow();
			UpdateFinished();
		}

		// 0: the tab shown last
		public void ShowDataFromProject(TabIDType eTab)
		{
			m_bUpdating = true;
			foreach (ExtendedTabPage oPage in m_oTabs.TabPages)
				if (oPage.TabID == eTab)
					m_oTabs.SelectedTabPage = oPage;
			m_bUpdating = false;
			CurrentPage?.LoadAndShow();
			UpdateFinished();
		}

		private void OnPageChanging(object sender, TabPageChangingEventArgs e)
		{
			IfcDetailView oView = (e.PrevPage as ExtendedTabPage)?.DetailView;
			if (!m_bUpdating && oView != null && !oView.CanProceed())
				e.Cancel = true;
		}

		private void OnPageChanged(object sender, TabPageChangedEventArgs e)
		{
			if (m_bUpdating || CurrentPage == null)
				return;
			CurrentPage.LoadAndShow();
			UpdateFinished();
			if (Config.Applic.AutoChangeHelp)
				AppState.Help.ShowTabHelp(CurrentPage.TabID);
		}

		// A tab counts as finished only when its view's CanFinish says so; otherwise its message is shown.
		private void MarkFinished(bool bFinished)
		{
			ExtendedTabPage oPage = CurrentPage;
			Period oPeriod = m_oProject?.CurrentPeriod;
			string sMessage = null;
			if (bFinished && oPage.DetailView.CanFinish(ref sMessage) != WorkingStatusType.FINISHED)
				MBH.Information(ParentForm, string.IsNullOrEmpty(sMessage) ? cs20.S20635 : sMessage, oPage.Text);
			else
			{
				oPeriod.SetTabFinished((ulong)oPage.TabID, bFinished);
				AppState.Navigator.UpdateProcessStepStates();
			}
			UpdateFinished();
		}

		private void UpdateFinished()
		{
			ExtendedTabPage oPage = CurrentPage;
			Period oPeriod = m_oProject?.CurrentPeriod;
			m_bUpdating = true;
			m_oFinished.Enabled = oPage != null && oPage.Finishable && oPage.IsLoaded && oPeriod != null;
			m_oFinished.Checked = m_oFinished.Enabled && oPeriod.IsTabFinished((ulong)oPage.TabID);
			m_bUpdating = false;
		}
	}
}
