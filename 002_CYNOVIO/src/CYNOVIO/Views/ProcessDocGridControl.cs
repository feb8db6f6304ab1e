/*
 * Shows either the sessions of the current period or a list of participants in a grid, as chosen
 * by ColumnLayout. Setting ColumnLayout rebuilds the columns. UpdateFilter then sorts the source
 * collection in place, copies its non-null entries into a new list and binds that list as
 * DataSource, so the layout and the Participants or project must be set before it runs.
 * ShowDetails opens a session or person dialog for a given row or the focused row and redraws
 * after OK. The session Date column is virtual and is read and written through the virtual cell
 * value handlers wired in InitializeComponent.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using CYNOVIO.Controls;
using CYNOVIO.Data;

using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace CYNOVIO.Views
{
	#region Class Definition ProcessDocGridControl
	
	// ===========================================================================
    [System.Runtime.InteropServices.ComVisible(true)] public class ProcessDocGridControl : CYNOVIO_GridControl
    {
		#region Class SessionComparer
		
		// =======================================================================
		private class SessionComparer : IComparer<Session>
		{
			/// <summary>
			/// Orders sessions by ascending date and puts sessions whose Date is DH.INVALID_DATE
			/// after all dated ones. Equal dates, and two undated sessions, fall back to
			/// CompareTopics. For example, a dated session against an undated one gives -1 and the
			/// reverse gives 1; two sessions on the same day are ordered by topic. If either
			/// argument is null the result is 0.
			/// </summary>
			public int Compare(Session oSession1, Session oSession2)
			{
				int iCompareResult = 0;
				if (oSession1 != null && oSession2 != null)
				{
					if (oSession1.Date == DH.INVALID_DATE)
					{
						if (oSession2.Date != DH.INVALID_DATE)
						{
							iCompareResult = 1;
						}
						else
						{
							iCompareResult = CompareTopics(oSession1, oSession2);
						}
					}
					else if (oSession2.Date == DH.INVALID_DATE)
					{
						if (oSession1.Date != DH.INVALID_DATE)
						{
							iCompareResult = -1;
						}
						else
						{
							iCompareResult = CompareTopics(oSession1, oSession2);
						}
					}
					else
					{
						iCompareResult = DateTime.Compare(oSession1.Date, oSession2.Date);
						if (iCompareResult == 0)
						{
							iCompareResult = CompareTopics(oSession1, oSession2);
						}
					}
				}
				return iCompareResult;
			}

			/// <summary>
			/// Sessions with an empty or null topic sort after those with a topic, and two of them are
			/// equal. Otherwise the topics are compared with the culture-sensitive string.Compare.
			/// </summary>
			private static int CompareTopics(Session oSession1, Session oSession2)
			{
				if (string.IsNullOrEmpty(oSession1.Topic))
				{
					return string.IsNullOrEmpty(oSession2.Topic) ? 0 : 1;
				}
				if (string.IsNullOrEmpty(oSession2.Topic))
				{
					return -1;
				}
				return string.Compare(oSession1.Topic, oSession2.Topic);
			}
		}

		#endregion


		#region Class PersonComparer
		
		// =======================================================================
		private class PersonComparer : IComparer<Person>
		{
			/// <summary>
			/// Orders by Role, then by Name, both with the culture-sensitive string.Compare, under
			/// which a null string sorts before any non-null one. A null person compares equal to
			/// anything.
			/// </summary>
			public int Compare(Person oPerson1, Person oPerson2)
			{
				int iCompareResult = 0;
				if (oPerson1 != null && oPerson2 != null)
				{
					iCompareResult = string.Compare(oPerson1.Role, oPerson2.Role);
					if (iCompareResult == 0)
					{
						iCompareResult = string.Compare(oPerson1.Name, oPerson2.Name);
					}
				}
				return iCompareResult;
			}
		}

		#endregion


		#region [ColumnLayoutType]

		// ===========================================================================
        public enum ColumnLayoutType
		{
			/// <summary>
			/// None builds no data columns, and UpdateFilter leaves the DataSource unchanged for
			/// it. Person and PersonShort bind the same data and differ only in their columns.
			/// </summary>
			None = 0,
			Session = 1,
			Person = 2,
			PersonShort = 3
		}

		#endregion


		#region Member Variables
		
		// =======================================================================
		private CYNOVIO.Data.Project m_oWorkingProject = null;
		private ColumnLayoutType m_eColumnLayout = ColumnLayoutType.None;
		/// <summary>
		/// Holds the participants shown by the two person layouts; UpdateFilter sorts this list in
		/// place before copying it.
		/// </summary>
		private PersonList m_aParticipants = null;
		private System.ComponentModel.IContainer components;
		
		#endregion

		#region Construction/Destruction
		
		// =======================================================================
		public ProcessDocGridControl() : base()
		{
			InitializeComponent();
			CaptionColor = WELVAVEX.Configuration.Config.Colors.SessionList;
		}

		#endregion


		#region Properties
		
		// =======================================================================
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Project WorkingProject
		{
			set { m_oWorkingProject = value; }
			get
			{
				// A project set through the setter wins. Otherwise it is looked up from the parent
				// controls through DVHelper on every read, so the result can be null.
				Project oProject = m_oWorkingProject;
				if (oProject == null)
				{
					oProject = DVHelper.GetParentWorkingProject(this);
				}
				return oProject;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColumnLayoutType ColumnLayout
		{
			get { return m_eColumnLayout; }
			set
			{
				// Every assignment, even of the same value, clears and rebuilds the columns, so
				// set it before UpdateFilter binds data.
				m_eColumnLayout = value;
				SetColumnLayout();
			}
		}

		public PersonList Participants
		{
			get { return m_aParticipants; }
			set { m_aParticipants = value; }
		}

		#endregion


		#region Methods
		
		// =======================================================================
		public void UpdateFilter()
		{
			try
			{
				// Each call binds a fresh list. In the session layout without a project the
				// DataSource becomes null, but with a project and no current period the previous
				// DataSource stays bound.
				switch (m_eColumnLayout)
				{
					case ColumnLayoutType.Session:
						if (WorkingProject != null)
						{
							Period oPeriod = WorkingProject.CurrentPeriod;
							if (oPeriod != null)
							{
								List<Session> aFilter = new List<Session>();
								// The period's own Sessions list is sorted in place before its
								// entries are copied.
								this.AddFromCollection(oPeriod.Sessions, aFilter);
								this.DataSource = aFilter;
							}
						}
						else
						{
							this.DataSource = null;
						}
						break;

					case ColumnLayoutType.Person:
					case ColumnLayoutType.PersonShort:
						if (m_aParticipants != null)
						{
							PersonList aFilter = new PersonList();
							this.AddFromCollection(m_aParticipants, aFilter);
							this.DataSource = aFilter;
						}
						else
						{
							this.DataSource = null;
						}
						break;
				} 
			}
			catch (Exception oEx)
			{
				WELVAVEX.Configuration.Log.LogException(oEx);
			}
		}

		public DialogResult ShowDetails(object oObject)
		{
			DialogResult eDlgResult = DialogResult.None;
			try
			{
				// With no argument the focused row is used, and an open cell editor must validate
				// and close first. If validation fails the method returns None without opening a
				// dialog.
				if (oObject == null)
				{
					oObject = FocusedRow;
					if (oObject != null)
					{
						if (IsEditing)
						{
							if (!ValidateEditor())
							{
								return eDlgResult;
							}
							CloseEditor(false);
						}
					}
				}
				if (oObject != null)
				{
					// Anything that is not a Session is handed to the person dialog through an as
					// Person cast.
					if (oObject is Session)
					{
						DlgSessionDetails oSessionDetails = new DlgSessionDetails(oObject as Session);
						eDlgResult = oSessionDetails.ShowDialog(this);
					}
					else
					{
						DlgPersonDetails oPersonDetails = new DlgPersonDetails(oObject as Person);
						eDlgResult = oPersonDetails.ShowDialog(this);
					}
					
					if (eDlgResult == DialogResult.OK)
					{
						// The empty BeginUpdate/EndUpdate pair makes the grid redraw so that the
						// values edited in the dialog show.
						this.BeginUpdate();
						this.EndUpdate();
					}	
				}
			}
			catch (Exception oEx)
			{
				WELVAVEX.Configuration.Log.LogException(oEx);
			}
			return eDlgResult;
		}

		#endregion
		

		#region Protected & Private Methods
		
		// =======================================================================
		private void SetColumnLayout()
		{
			try
			{
				// The old columns are cleared first, and the new ones are added between BeginInit
				// and EndInit. AddLastColumn runs for every layout, None included. Whether each
				// column is editable follows the expert-mode setting, and Topic and Name get the
				// non-empty validator.
				this.Columns.Clear();
				// One date editor with no null date is created for each rebuild and used only by
				// the session Date column.
				RepositoryItemDateEdit oDateTimeEdit = new RepositoryItemDateEdit(); 
				oDateTimeEdit.NullDate = null; 

				this.BeginInit();
				switch (m_eColumnLayout)
				{
					case ColumnLayoutType.Session:
						CYNOVIO_GridControlColumn oSessionTopic = new CYNOVIO_GridControlColumn();
						oSessionTopic.Caption = cs20.S21029;
						oSessionTopic.Fieldname = "Topic";
						oSessionTopic.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
						oSessionTopic.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
						
						CYNOVIO_GridControlColumn oSessionDate = new CYNOVIO_GridControlColumn();
						oSessionDate.Caption = cs20.S21030;
						oSessionDate.Fieldname = "Date";
						oSessionDate.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
						oSessionDate.Validator = CYNOVIO_EmptyValidator.CanEmptyValidator;
						oSessionDate.ColumnEdit = oDateTimeEdit;
						// The Date column is virtual, so its values pass through
						// OnGetVirtualCellValue and OnSetVirtualCellValue. Those handlers turn
						// DH.INVALID_DATE into an empty cell and parse edits back into
						// Session.Date.
						oSessionDate.IsVirtualColumn = true;
						oSessionDate.VirtualType = typeof(DateTime);

						CYNOVIO_GridControlColumn oSessionLocation = new CYNOVIO_GridControlColumn();
						oSessionLocation.Caption = cs20.S21031;
						oSessionLocation.Fieldname = "Location";
						oSessionLocation.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
						oSessionLocation.Validator = CYNOVIO_EmptyValidator.CanEmptyValidator;

						CYNOVIO_GridControlColumn oSessionFromUntil = new CYNOVIO_GridControlColumn();
						oSessionFromUntil.Caption = cs20.S21037;
						oSessionFromUntil.Fieldname = "FromUntil";
						oSessionFromUntil.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;

						this.AddColumn(oSessionTopic);
						this.AddColumn(oSessionDate);
						this.AddColumn(oSessionLocation);
						this.AddColumn(oSessionFromUntil);
						break;

					case ColumnLayoutType.Person:
						CYNOVIO_GridControlColumn oParticipantName = new CYNOVIO_GridControlColumn();
						oParticipantName.Caption = cs20.S21032;
						oParticipantName.Fieldname = "Name";
						oParticipantName.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
						oParticipantName.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
						
						CYNOVIO_GridControlColumn oSessionRole = new CYNOVIO_GridControlColumn();
						oSessionRole.Caption = cs20.S21033;
						oSessionRole.Fieldname = "Role";
						oSessionRole.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
						oSessionRole.Validator = CYNOVIO_EmptyValidator.CanEmptyValidator;

						CYNOVIO_GridControlColumn oSessionOU = new CYNOVIO_GridControlColumn();
						oSessionOU.Caption = cs20.S21034;
						oSessionOU.Fieldname = "OU";
						oSessionOU.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;

						CYNOVIO_GridControlColumn oSessionFunction = new CYNOVIO_GridControlColumn();
						oSessionFunction.Caption = cs20.S21035;
						oSessionFunction.Fieldname = "Function";
						oSessionFunction.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;

						CYNOVIO_GridControlColumn oSessionDelegateFor = new CYNOVIO_GridControlColumn();
						oSessionDelegateFor.Caption = cs20.S21036;
						oSessionDelegateFor.Fieldname = "DelegateFor";
						oSessionDelegateFor.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;

						this.AddColumn(oParticipantName);
						this.AddColumn(oSessionRole);
						this.AddColumn(oSessionOU);
						this.AddColumn(oSessionFunction);
						this.AddColumn(oSessionDelegateFor);
						break;

					case ColumnLayoutType.PersonShort:
						// Only name and role, the first two columns of the Person layout.
						CYNOVIO_GridControlColumn oParticipantName2 = new CYNOVIO_GridControlColumn();
						oParticipantName2.Caption = cs20.S21032;
						oParticipantName2.Fieldname = "Name";
						oParticipantName2.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
						oParticipantName2.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
						
						CYNOVIO_GridControlColumn oSessionRole2 = new CYNOVIO_GridControlColumn();
						oSessionRole2.Caption = cs20.S21033;
						oSessionRole2.Fieldname = "Role";
						oSessionRole2.Editable = WELVAVEX.Configuration.Config.ExpertMode.EditableLists;
						oSessionRole2.Validator = CYNOVIO_EmptyValidator.CanEmptyValidator;

						this.AddColumn(oParticipantName2);
						this.AddColumn(oSessionRole2);
						break;
				}
				this.AddLastColumn(false, true);
				this.EndInit();
			}
			catch (Exception oEx)
			{
				WELVAVEX.Configuration.Log.LogException(oEx);
			}
		}
		
		private void AddFromCollection(List<Session> aSessionsIn, List<Session> aSessionsOut)
		{
			try
			{
				// A null input leaves the output untouched. Otherwise the input is sorted with
				// SessionComparer and null entries are skipped in the copy.
				if (aSessionsIn != null)
				{
					aSessionsIn.Sort(new SessionComparer());
					foreach (Session oSession in aSessionsIn)
					{
						if (oSession != null)
						{
							aSessionsOut.Add(oSession);
						}
					}
				}
			}
			catch (Exception oEx)
			{
				WELVAVEX.Configuration.Log.LogException(oEx);
			}
		}

		private void AddFromCollection(PersonList aParticipantsIn, PersonList aParticipantsOut)
		{
			try
			{
				// Works like the session overload, with PersonComparer ordering by role and then
				// by name.
				if (aParticipantsIn != null)
				{
					aParticipantsIn.Sort(new PersonComparer());
					foreach (Person oPerson in aParticipantsIn)
					{
						if (oPerson != null)
						{
							aParticipantsOut.Add(oPerson);
						}
					}
				}
			}
			catch (Exception oEx)
			{
				WELVAVEX.Configuration.Log.LogException(oEx);
			}
		}

		// ---------------------------------------------------------------------------
		// GetCellValue and SetCellValue Events
		// ---------------------------------------------------------------------------
		private void OnGetVirtualCellValue(CYNOVIO_GridControl sender, VirtualValueEventArg e)
		{
			// Without a project, Handled stays false and the column gets no value from here.
			if (e != null && WorkingProject != null)
			{
				Session oSession = e.RowValue as Session;
				if (oSession != null)
				{
					// Handled is set for every Session row, but a value is supplied only for the
					// Date field in the Session layout. An undated session shows an empty string
					// instead of DH.INVALID_DATE.
					e.Handled = true;

					if (m_eColumnLayout == ColumnLayoutType.Session)
					{
						if (e.Fieldname == "Date")
						{
							if (oSession.Date != DH.INVALID_DATE)
							{
								e.CellValue = oSession.Date;
							}
							else
							{
								e.CellValue = "";
							}
						}
					}
				}
			}
		}

		private void OnSetVirtualCellValue(CYNOVIO_GridControl sender, VirtualValueEventArg e)
		{
			if (e != null && WorkingProject != null)
			{
				try
				{
					Session oSession = e.RowValue as Session;
					if (oSession != null)
					{
						e.Handled = true;
	
						// The try/finally keeps BeginUpdate and EndUpdate paired even when the
						// date conversion throws.
						this.BeginUpdate();
						try
						{
						if (m_eColumnLayout == ColumnLayoutType.Session)
						{
							if (e.Fieldname == "Date")
							{
								// Convert.ToDateTime gives DateTime.MinValue for null and throws
								// FormatException for an empty or unparsable string. That
								// exception is only logged and the date stays unchanged; EndUpdate
								// still runs.
								oSession.Date = Convert.ToDateTime(e.CellValue);
							}
						}
						}
						finally
						{
							this.EndUpdate();
						}
					}
				}
				catch (Exception oEx)
				{
					WELVAVEX.Configuration.Log.LogException(oEx);
				}
			}
		}
		#endregion


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessDocGridControl));
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// ProcessDocGridControl
			// 
			this.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("ProcessDocGridControl.Appearance.BorderColor")));
			this.Appearance.Options.UseBorderColor = true;
			resources.ApplyResources(this, "$this");
			this.Name = "ProcessDocGridControl";
			this.GetVirtualCellValue += new CYNOVIO.Controls.GetSetVirtualValueEventHandler(this.OnGetVirtualCellValue);
			this.SetVirtualCellValue += new CYNOVIO.Controls.GetSetVirtualValueEventHandler(this.OnSetVirtualCellValue);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
	
	#endregion
}
