// Replacement for the program's missing main window: written from this project's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;

using CYNOVIO.Controls;
using CYNOVIO.Data;
using CYNOVIO.IMEX;
using CYNOVIO.IMEX.Word;
using CYNOVIO.Views;
using WELVAVEX.Configuration;

namespace CYNOVIO.Application
{
	/// <summary>
	/// The main window: menu and status bar, the navigation panel with the nav bar, the step title with the
	/// period choice over the detail panel, and the help panel. It creates the controllers and owns the project.
	/// </summary>
	public class MainForm : DevExpress.XtraEditors.XtraForm
	{
		private readonly string m_sStartFile;
		// the file the project was opened from or saved to; null for a new project
		private string m_sFile;
		private BarManager m_oBars;
		private Bar m_oMenu;
		private BarStaticItem m_oStatusText;
		private DockPanel m_oNavDock, m_oHelpDock;
		private CYNOVIO_Panel m_oNavPanel, m_oHelpPanel, m_oDetailPanel;
		private CaptionLabel m_oCaption;
		private CYNOVIO_ComboBox m_oPeriods;
		private NavBarControl_EAHE2 m_oNavBar;
		private Timer m_oAutoSave;
		private bool m_bFillingPeriods;
		// menu entries that need an open project
		private readonly List<BarItem> m_aProjectItems = new List<BarItem>();

		public MainForm(string sFirstArg)
		{
			m_sStartFile = sFirstArg;
			_BuildLayout();

			AppState.Help = new HelpController(m_oHelpPanel, new WebBrowser { Dock = DockStyle.Fill, Parent = m_oHelpPanel });
			AppState.StatusDisplay = new StatusDisplayController(this, m_oStatusText);
			AppState.Navigator = new NavigationController(m_oNavPanel);
			AppState.DetailController = new DetailViewController(m_oCaption, m_oDetailPanel);
			FString.RtfPrepender = new RtfPrepender();
			DVHelper.TooltipProvider = AppState.Help;
			DVHelper.KeyValueProvider = AppState.Help;

			// the bar only reports the click; the navigator switches the view and marks the step
			m_oNavBar.ProcessStepChange += eStep => AppState.Navigator.TrySwitchTo(eStep) ? 0 : -1;
			_BuildMenu();
			_ShowNoProject();
			Load += (o, e) => _OnStartup();
			FormClosing += _OnClosing;
		}

		private void _BuildLayout()
		{
			Text = Config.Constants.ApplicationName;
			m_oBars = new BarManager { Form = this };
			m_oMenu = new Bar(m_oBars, "Menu");
			m_oBars.MainMenu = m_oMenu;
			Bar oStatus = new Bar(m_oBars, "Status");
			m_oBars.StatusBar = oStatus;
			m_oStatusText = new BarStaticItem();
			oStatus.AddItem(m_oStatusText);

			// the detail area: step title and period choice over the step views
			m_oDetailPanel = new CYNOVIO_Panel { Dock = DockStyle.Fill };
			CYNOVIO_Panel oCaptionLine = new CYNOVIO_Panel { Dock = DockStyle.Top, Height = 28, Padding = new Padding(2) };
			m_oCaption = new CaptionLabel { Dock = DockStyle.Fill, Name = "m_oCaption" };
			m_oPeriods = new CYNOVIO_ComboBox { Dock = DockStyle.Right, Width = 220, Name = "m_oPeriods" };
			m_oPeriods.SelectedIndexChanged += _OnPeriodSelected;
			oCaptionLine.Controls.Add(m_oCaption);
			oCaptionLine.Controls.Add(m_oPeriods);
			Controls.Add(oCaptionLine);
			Controls.Add(m_oDetailPanel);
			m_oDetailPanel.BringToFront();

			// NavigationController takes the panel's first child as the nav bar, HelpController takes the
			// help panel's grandparent as its dock panel
			DockManager oDocks = new DockManager { Form = this };
			m_oNavDock = oDocks.AddPanel(DockingStyle.Left);
			m_oNavDock.Width = 172;
			m_oNavPanel = new CYNOVIO_Panel { Dock = DockStyle.Fill };
			m_oNavBar = new NavBarControl_EAHE2 { Dock = DockStyle.Fill };
			m_oNavPanel.Controls.Add(m_oNavBar);
			m_oNavDock.ControlContainer.Controls.Add(m_oNavPanel);
			m_oHelpDock = oDocks.AddPanel(DockingStyle.Right);
			m_oHelpPanel = new CYNOVIO_Panel { Dock = DockStyle.Fill, BackColor = SystemColors.Window };
			m_oHelpDock.ControlContainer.Controls.Add(m_oHelpPanel);
		}

		private BarSubItem _Menu(string sCaption, BarSubItem oParent = null)
		{
			BarSubItem oMenu = new BarSubItem(m_oBars, sCaption);
			if (oParent == null)
			{
				m_oMenu.AddItem(oMenu);
			}
			else
			{
				oParent.AddItem(oMenu);
			}
			return oMenu;
		}

		private void _Item(BarSubItem oMenu, string sCaption, System.Action fnClick, bool bNeedsProject = true)
		{
			BarButtonItem oItem = new BarButtonItem(m_oBars, sCaption);
			oItem.ItemClick += (o, e) => fnClick();
			oMenu.AddItem(oItem);
			if (bNeedsProject)
			{
				m_aProjectItems.Add(oItem);
			}
		}

		private void _BuildMenu()
		{
			BarSubItem oFile = _Menu("File");
			_Item(oFile, "New", () => { if (_AskSave()) NewProject(); }, false);
			_Item(oFile, "Open...", _OnOpen, false);
			_Item(oFile, "Save", () => SaveProject(m_sFile));
			_Item(oFile, "Save as...", () => SaveProject(null));
			_Item(oFile, "Close", () => { if (_AskSave()) CloseProject(); });
			_Item(oFile, "Project details...", _EditProjectDetails);

			// the plug-ins' own menu entries: project files in and out, and the Word export with the
			// templates the help file lists ("name|file", the file relative to the program folder)
			_Item(_Menu("Import", oFile), new WbpImporter().MenuEntryName(), _OnOpen, false);
			BarSubItem oExport = _Menu("Export", oFile);
			_Item(oExport, new WbpExporter().MenuEntryName(), () => SaveProject(null));
			BarSubItem oWord = _Menu(new ExporterWord().MenuEntryName(), oExport);
			foreach (string sTemplate in AppState.Help.GetValues("templates") ?? new List<string>())
			{
				string[] aParts = sTemplate.Split('|');
				_Item(oWord, aParts[0], () => _ExportWord(Path.Combine(Config.Applic.AppDirComplete, aParts[1])));
			}
			_Item(oWord, "Other template...", () => _ExportWord(null));
			_Item(oFile, "Exit", Close, false);

			BarSubItem oPeriod = _Menu("Period");
			_Item(oPeriod, "New period", NewPeriod);
			_Item(oPeriod, "Delete this period...", () => _DeletePeriodData(false));
			_Item(oPeriod, "Delete all other periods...", () => _DeletePeriodData(true));

			BarSubItem oHelp = _Menu("Help");
			_Item(oHelp, "Context help", _ShowContextHelp, false);
			_Item(oHelp, "Help panel", () => AppState.Help.Visible = !AppState.Help.Visible, false);
			BarSubItem oTour = _Menu("Guided tour", oHelp);
			string[] aSections = { "Introduction", "Theory", "Method", "Toolbox", "Summary" };
			GuidedTourSection[] aIds = { GuidedTourSection.INDEX, GuidedTourSection.THEORY, GuidedTourSection.METHOD, GuidedTourSection.TOOLBOX, GuidedTourSection.SUMMARY };
			for (int i = 0; i < aIds.Length; i++)
			{
				GuidedTourSection eSection = aIds[i];
				_Item(oTour, aSections[i], () => AppState.Help.ShowGuidedTour(AppState.Navigator.CurrentStep, eSection), false);
			}
			_Item(oHelp, "Glossary", () => AppState.Help.ShowGlossary(), false);
		}

		/// <summary>
		/// Restores the window layout stored by the last closing.
		/// </summary>
		public void _SetLayout()
		{
			int iX = Config.WndLayout.OriginX, iY = Config.WndLayout.OriginY;
			if (iX != int.MinValue && iY != int.MinValue)
			{
				StartPosition = FormStartPosition.Manual;
				Location = new Point(iX, iY);
			}
			Size = new Size(Config.WndLayout.Width, Config.WndLayout.Height);
			if (Config.WndLayout.Maximised)
			{
				WindowState = FormWindowState.Maximized;
			}
			m_oNavDock.Visibility = (DockVisibility)Config.WndLayout.NavDockState;
			m_oHelpDock.Visibility = (DockVisibility)Config.WndLayout.HlpDockState;
			m_oHelpDock.Width = Config.WndLayout.HlpDockWidth;
		}

		private void _OnStartup()
		{
			// the file named on the command line, else the last project
			string sFile = m_sStartFile ?? (Config.Applic.OpenLastProject ? Config.Applic.LastProject : null);
			if (m_sStartFile != null || File.Exists(sFile ?? ""))
			{
				OpenProject(sFile);
			}
			if (Config.Applic.AutoSave)
			{
				m_oAutoSave = new Timer { Interval = Math.Max(1, Config.Applic.AutoSaveInterval) * 60000 };
				m_oAutoSave.Tick += (o, e) => { if (AppState.MainProject != null && m_sFile != null) SaveProject(m_sFile); };
				m_oAutoSave.Start();
			}
		}

		private void _OnClosing(object sender, FormClosingEventArgs e)
		{
			if (!_AskSave())
			{
				e.Cancel = true;
				return;
			}
			Config.WndLayout.Maximised = WindowState == FormWindowState.Maximized;
			if (WindowState == FormWindowState.Normal)
			{
				Config.WndLayout.OriginX = Left;
				Config.WndLayout.OriginY = Top;
				Config.WndLayout.Width = Width;
				Config.WndLayout.Height = Height;
			}
			Config.WndLayout.NavDockState = (int)m_oNavDock.Visibility;
			Config.WndLayout.HlpDockState = (int)m_oHelpDock.Visibility;
			Config.WndLayout.HlpDockWidth = m_oHelpDock.Width;
			Config.Save();
		}

		#region Project

		/// <summary>
		/// Creates a project with the details and the period span asked for, and its first period.
		/// </summary>
		public void NewProject()
		{
			Project oPrj = new Project();
			using (DlgProjectDetails oDlg = new DlgProjectDetails(oPrj, true))
			{
				if (oDlg.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
			}
			oPrj.AddNewPeriod();
			CloseProject();
			_ShowProject(oPrj, null);
		}

		private void _EditProjectDetails()
		{
			using (DlgProjectDetails oDlg = new DlgProjectDetails(AppState.MainProject, false))
			{
				if (oDlg.ShowDialog(this) == DialogResult.OK)
				{
					_UpdateTitle();
				}
			}
		}

		/// <summary>
		/// Opens the first project of a project file (.wbp) and shows its step 1.
		/// </summary>
		public bool OpenProject(string sFile)
		{
			Project oPrj = File.Exists(sFile) ? new WbpImporter().Import(sFile, "") : null;
			if (oPrj == null)
			{
				MBH.Error(this, "The project file could not be read: " + sFile);
				return false;
			}
			CloseProject();
			_ShowProject(oPrj, sFile);
			Config.Applic.LastProject = sFile;
			return true;
		}

		private void _ShowProject(Project oPrj, string sFile)
		{
			m_sFile = sFile;
			AppState.MainProject = oPrj;
			DetailViewFactory.WorkingProject = oPrj;
			for (ProcessStep eStep = ProcessStep.STEP1; eStep <= ProcessStep.STEP8; eStep++)
			{
				m_oNavBar.EnableProcessStep(eStep);
			}
			AppState.Navigator.Enabled = true;
			AppState.DetailController.LoadProject(oPrj);
			_FillPeriods();
			_UpdateTitle();
		}

		/// <summary>
		/// Saves the project into a project file; asks for the file when none is given.
		/// </summary>
		public bool SaveProject(string sFile)
		{
			Project oPrj = AppState.MainProject;
			if (oPrj == null || AppState.DetailController.SaveDataToProject() < 0)
			{
				return false;
			}
			if (sFile == null)
			{
				using (SaveFileDialog oDlg = new SaveFileDialog { Filter = cs20.S20028, DefaultExt = "wbp", FileName = m_sFile ?? oPrj.Name })
				{
					if (oDlg.ShowDialog(this) != DialogResult.OK)
					{
						return false;
					}
					sFile = oDlg.FileName;
				}
			}
			// the file records its own name; a failed save keeps the previous one
			string sPreviousFile = oPrj.FileName;
			oPrj.FileName = sFile;
			if (new WbpExporter().Export(oPrj, sFile, true, Config.Applic.StripFormattingsOnSave) < 0)
			{
				oPrj.FileName = sPreviousFile;
				MBH.Error(this, cs20.S20032);
				return false;
			}
			m_sFile = Config.Applic.LastProject = sFile;
			AppState.StatusDisplay.ShowStatusMessage("Saved: " + sFile);
			_UpdateTitle();
			return true;
		}

		public void CloseProject()
		{
			if (AppState.MainProject != null)
			{
				AppState.DetailController.DisposeProject();
				AppState.MainProject = null;
				m_sFile = null;
				_ShowNoProject();
			}
		}

		private void _ShowNoProject()
		{
			AppState.Navigator.Enabled = false;
			for (ProcessStep eStep = ProcessStep.STEP1; eStep <= ProcessStep.STEP8; eStep++)
			{
				m_oNavBar.DisableProcessStep(eStep);
				m_oNavBar.SetProcessStepStatus(eStep, WorkingStatusType.UNFINISHED);
			}
			_FillPeriods();
			_UpdateTitle();
		}

		/// <summary>
		/// Lets the view hand over its edits, then asks whether to save the project (or saves it when the
		/// configuration says so). False when the user cancels.
		/// </summary>
		private bool _AskSave()
		{
			if (AppState.MainProject == null)
			{
				return true;
			}
			if (AppState.DetailController.SaveDataToProject() < 0)
			{
				return false;
			}
			if (Config.Applic.AutoSaveOnExit && m_sFile != null)
			{
				return SaveProject(m_sFile);
			}
			DialogResult eAnswer = MessageBox.Show(this, "Save the project before closing it?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			return eAnswer == DialogResult.No || (eAnswer == DialogResult.Yes && SaveProject(m_sFile));
		}

		private void _OnOpen()
		{
			using (OpenFileDialog oDlg = new OpenFileDialog { Filter = cs20.S20028 })
			{
				if (oDlg.ShowDialog(this) == DialogResult.OK && _AskSave())
				{
					OpenProject(oDlg.FileName);
				}
			}
		}

		private void _UpdateTitle()
		{
			Project oPrj = AppState.MainProject;
			Text = Config.Constants.ApplicationName + (oPrj == null ? "" : " - " + oPrj.Name + (m_sFile == null ? "" : " (" + Path.GetFileName(m_sFile) + ")"));
			foreach (BarItem oItem in m_aProjectItems)
			{
				oItem.Enabled = oPrj != null;
			}
		}

		private void _ExportWord(string sTemplate)
		{
			if (AppState.DetailController.SaveDataToProject() < 0)
			{
				return;
			}
			WordPluginWrapper oWord = new WordPluginWrapper(AppState.MainProject);
			oWord.StatusMessageRaised += AppState.StatusDisplay.ShowStatusMessage;
			oWord.Export(sTemplate);
			if (!string.IsNullOrEmpty(oWord.ProblemMessages))
			{
				using (ProtocolDialog oDlg = new ProtocolDialog(oWord.ProblemMessages))
				{
					oDlg.ShowDialog(this);
				}
			}
		}

		#endregion

		#region Periods

		/// <summary>
		/// Adds a period (a copy of the last one) and makes it the current period.
		/// </summary>
		public void NewPeriod()
		{
			Project oPrj = AppState.MainProject;
			if (AppState.DetailController.SaveDataToProject() >= 0)
			{
				oPrj.CurrentPeriod = oPrj.AddNewPeriod(Config.Applic.PeriodCopyMarker);
				_PeriodChanged();
			}
		}

		private void _DeletePeriodData(bool bOtherPeriods)
		{
			Project oPrj = AppState.MainProject;
			if (oPrj.Periods.Count < 2 || AppState.DetailController.SaveDataToProject() < 0)
			{
				return;
			}
			// the dialog offers to save a copy of the project first
			using (ConfirmPeriodDataDeletionDialog oDlg = new ConfirmPeriodDataDeletionDialog(oPrj))
			{
				if (oDlg.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
			}
			if (bOtherPeriods)
			{
				oPrj.DeleteAllPeriodsButOne(oPrj.CurrentPeriod);
			}
			else
			{
				oPrj.DeletePeriod(oPrj.CurrentPeriod);
			}
			// DeletePeriod leaves the stored index of the current period behind
			oPrj.CurrentPeriod = oPrj.CurrentPeriod;
			_PeriodChanged();
		}

		private void _OnPeriodSelected(object sender, EventArgs e)
		{
			Project oPrj = AppState.MainProject;
			Period oPeriod = m_oPeriods.GetSelectedItem() as Period;
			if (m_bFillingPeriods || oPrj == null || oPeriod == null || oPeriod == oPrj.CurrentPeriod)
			{
				return;
			}
			if (AppState.DetailController.SaveDataToProject() >= 0)
			{
				oPrj.CurrentPeriod = oPeriod;
			}
			_PeriodChanged();
		}

		private void _PeriodChanged()
		{
			AppState.DetailController.RefreshDisplay();
			AppState.Navigator.UpdateProcessStepStates();
			_FillPeriods();
		}

		private void _FillPeriods()
		{
			Project oPrj = AppState.MainProject;
			m_bFillingPeriods = true;
			m_oPeriods.Properties.Items.Clear();
			if (oPrj != null)
			{
				foreach (Period oPeriod in oPrj.Periods)
				{
					m_oPeriods.Properties.Items.Add(new CYNOVIO_PeriodComboBoxItem(oPeriod.Name, oPeriod));
				}
				m_oPeriods.SetSelectedItem(oPrj.CurrentPeriod);
			}
			m_oPeriods.Enabled = oPrj != null;
			m_bFillingPeriods = false;
		}

		#endregion

		private void _ShowContextHelp()
		{
			AppState.Help.EnsureHelpPanelVisibility();
			if (AppState.Navigator.CurrentTab != 0)
			{
				AppState.Help.ShowTabHelp(AppState.Navigator.CurrentTab);
			}
			else
			{
				AppState.Help.ShowProcessStepHelp(AppState.Navigator.CurrentStep);
			}
		}
	}
}
