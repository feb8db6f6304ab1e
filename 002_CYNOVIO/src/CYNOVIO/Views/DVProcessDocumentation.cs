// Replacement for the program's missing process documentation view (step 8): written from this project's callers.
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

	// The sessions of the current period above (new, delete, details) and the participants of the chosen
	// session below (a new person, a person of the project, remove, details). Persons in no session are removed
	// from the project.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVProcessDocumentation : CYNOVIO_UserControl, IfcDetailView
	{
		/// <summary>
		/// Both grids are the same control type. The ColumnLayout set in the constructor decides
		/// whether a grid shows sessions or persons.
		/// </summary>
		private readonly ProcessDocGridControl m_oSessionCtrl = new ProcessDocGridControl { Name = "m_oSessionCtrl", Dock = DockStyle.Fill, ShowCaption = true, ColumnAutoWidth = true };
		private readonly ProcessDocGridControl m_oPersonCtrl = new ProcessDocGridControl { Name = "m_oPersonCtrl", Dock = DockStyle.Fill, ShowCaption = true, ColumnAutoWidth = true };
		/// <summary>
		/// ShowParticipants fills this list with the project persons who are not in the focused
		/// session. DisplayMember makes each entry show its Name property.
		/// </summary>
		private readonly ComboBox m_oPersons = new ComboBox { Name = "m_oPersons", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Width = 160 };
		private readonly TabIDType m_eType;
		private Project m_oProject;

		/// <summary>
		/// The WorkingProject setter passes the project on to both grids. Each grid is added to its
		/// panel before its bar, so the bar docked at the bottom keeps its strip and the grid fills
		/// the rest.
		/// </summary>
		public DVProcessDocumentation(TabIDType eType, Project oProject, IfcDetailViewHost oHost)
		{
			m_eType = eType;
			WorkingProject = oProject;
			Host = oHost;
			m_oSessionCtrl.Caption = ViewHelper.Get("Sessions");
			m_oSessionCtrl.ColumnLayout = ProcessDocGridControl.ColumnLayoutType.Session;
			// Focusing another session reloads both the participant grid and the person list.
			m_oSessionCtrl.FocusedRowChanged += s => ShowParticipants();
			m_oPersonCtrl.Caption = ViewHelper.Get("Participants");
			m_oPersonCtrl.ColumnLayout = ProcessDocGridControl.ColumnLayoutType.Person;
			SplitContainer oSplit = new SplitContainer { Dock = DockStyle.Fill, Orientation = System.Windows.Forms.Orientation.Horizontal };
			oSplit.Panel1.Controls.Add(m_oSessionCtrl);
			oSplit.Panel1.Controls.Add(Bar(Button("NewSession", OnNewSession), Button("Delete", OnDeleteSession), Button("Details", (s, e) => Details(m_oSessionCtrl))));
			oSplit.Panel2.Controls.Add(m_oPersonCtrl);
			oSplit.Panel2.Controls.Add(Bar(Button("NewPerson", OnNewPerson), m_oPersons, Button("AddPerson", (s, e) => AddParticipant(m_oPersons.SelectedItem as Person)),
				Button("RemovePerson", OnRemovePerson), Button("Details", (s, e) => Details(m_oPersonCtrl))));
			// Pressing Return in either grid opens the same details as that grid's Details button.
			m_oSessionCtrl.ReturnPressed += s => Details(m_oSessionCtrl);
			m_oPersonCtrl.ReturnPressed += s => Details(m_oPersonCtrl);
			Controls.Add(oSplit);
		}

		public Project WorkingProject
		{
			get { return m_oProject; }
			// The chained assignment keeps the view and both grids on the same project.
			set { m_oProject = m_oSessionCtrl.WorkingProject = m_oPersonCtrl.WorkingProject = value; }
		}

		public IfcDetailViewHost Host { get; set; }

		public TabIDType ID
		{
			get { return m_eType; }
		}

		private Session FocusedSession
		{
			get { return m_oSessionCtrl.FocusedRow as Session; }
		}

		private static CYNOVIO_Button Button(string sKey, EventHandler fnClick)
		{
			// The key is used as the control name and as the ViewHelper text key. Every button
			// gets the same 110 by 26 size.
			CYNOVIO_Button oButton = new CYNOVIO_Button { Name = sKey, Text = ViewHelper.Get(sKey), Size = new Size(110, 26) };
			oButton.Click += fnClick;
			return oButton;
		}

		private static FlowLayoutPanel Bar(params Control[] aControls)
		{
			// Each bar is docked at the bottom, 34 pixels high, and holds its controls in the
			// order given.
			FlowLayoutPanel oBar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
			oBar.Controls.AddRange(aControls);
			return oBar;
		}

		private void ShowParticipants()
		{
			Session oSession = FocusedSession;
			// With no focused session the person grid receives null participants. The person list
			// then stays empty, because only a focused session fills it.
			m_oPersonCtrl.Participants = oSession == null ? null : oSession.Participants;
			m_oPersonCtrl.UpdateFilter();
			m_oPersons.Items.Clear();
			if (oSession != null)
				m_oPersons.Items.AddRange(m_oProject.Persons.Where(p => !oSession.Participants.Contains(p)).ToArray());
		}

		private void Details(ProcessDocGridControl oGrid)
		{
			// The grid is refreshed only when the dialog ends with OK.
			if (oGrid.ShowDetails(null) == DialogResult.OK)
				oGrid.UpdateFilter();
		}

		/// <summary>
		/// The session is added to the period before its dialog opens. Any result other than OK
		/// removes it again, so cancelling leaves the period's sessions as they were.
		/// </summary>
		private void OnNewSession(object sender, EventArgs e)
		{
			// Without a project or a current period there is nowhere to add the session.
			Period oPeriod = m_oProject == null ? null : m_oProject.CurrentPeriod;
			if (oPeriod == null)
				return;
			Session oSession = new Session(oPeriod);
			oPeriod.Sessions.Add(oSession);
			if (m_oSessionCtrl.ShowDetails(oSession) != DialogResult.OK)
				oPeriod.Sessions.Remove(oSession);
			m_oSessionCtrl.UpdateFilter();
			m_oSessionCtrl.SelectObject(oSession);
			ShowParticipants();
		}

		private void OnDeleteSession(object sender, EventArgs e)
		{
			Session oSession = FocusedSession;
			// The No answer is the default button, so pressing Enter does not delete.
			if (oSession != null && MBH.WarningYesNo("DELETE_SESSION", MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				m_oProject.CurrentPeriod.Sessions.Remove(oSession);
				// Persons who were only in the deleted session are now in no session, and are
				// removed from the project.
				m_oProject.DeleteUnreferencedPersons();
				m_oSessionCtrl.UpdateFilter();
				ShowParticipants();
			}
		}

		/// <summary>
		/// A null person, such as an empty selection in the list, or a missing focused session does
		/// nothing.
		/// </summary>
		private void AddParticipant(Person oPerson)
		{
			if (oPerson != null && FocusedSession != null)
			{
				FocusedSession.AddParticipant(oPerson);
				ShowParticipants();
			}
		}

		private void OnNewPerson(object sender, EventArgs e)
		{
			if (FocusedSession == null)
				return;
			// The person is created in the project first. OK makes the person a participant, and
			// any other result deletes the person again, so a cancelled dialog leaves no person
			// behind.
			Person oPerson = m_oProject.AddNewPerson();
			if (m_oPersonCtrl.ShowDetails(oPerson) == DialogResult.OK)
				AddParticipant(oPerson);
			else
				m_oProject.DeletePerson(oPerson);
		}

		private void OnRemovePerson(object sender, EventArgs e)
		{
			// After the removal, a person who is in no other session is also dropped from the
			// project.
			if (FocusedSession != null && m_oPersonCtrl.FocusedRow is Person oPerson)
			{
				FocusedSession.RemoveParticipant(oPerson);
				m_oProject.DeleteUnreferencedPersons();
				ShowParticipants();
			}
		}

		/// <summary>
		/// The sessions are loaded before ShowParticipants so that it reads the newly focused
		/// session.
		/// </summary>
		public int ShowData()
		{
			m_oSessionCtrl.UpdateFilter();
			m_oSessionCtrl.SetColumnsWidth(Config.GetValueListI("grid-layout", DVHelper.GCID_ProcessDocListSession));
			m_oPersonCtrl.SetColumnsWidth(Config.GetValueListI("grid-layout", DVHelper.GCID_ProcessDocListPerson));
			ShowParticipants();
			return 0;
		}

		public bool CanProceed()
		{
			Config.PutValueListI("grid-layout", DVHelper.GCID_ProcessDocListSession, m_oSessionCtrl.GetColumnsWidth(-1));
			Config.PutValueListI("grid-layout", DVHelper.GCID_ProcessDocListPerson, m_oPersonCtrl.GetColumnsWidth(-1));
			return true;
		}

		public WorkingStatusType CanFinish(ref string rsMessageText)
		{
			// This step never blocks finishing and leaves the message text untouched.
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
	}
}
