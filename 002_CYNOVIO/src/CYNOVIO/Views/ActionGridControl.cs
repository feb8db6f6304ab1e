/*
 * Shows a project's actions in a grid and can narrow them to those that reference one factor.
 * Setting ColumnLayout rebuilds the columns. UpdateFilter builds a new ActionList from the working
 * project's actions, sorted by the last remembered criterion and filtered by the active/archived
 * flags and the reference factor, then assigns it as DataSource. Clicking a sortable header stores
 * that field's criterion and order and reruns UpdateFilter, so the list arrives already sorted.
 * StartDate, Duration, State and "A?" are virtual columns whose values pass through the get/set
 * virtual value handlers instead of plain binding.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using WELVAVEX.Configuration;

using CYNOVIO.Controls;
using CYNOVIO.Data;

namespace CYNOVIO.Views
{
	[ComVisible(true)]
	public class ActionGridControl : CYNOVIO_GridControl
	{
		// Required designer variable.
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Remembered filter flags, so that a header sort can rebuild the list with the same
		/// active/archived choice.
		/// </summary>
		private bool					m_bShowActiveActions = true;
		private bool					m_bShowArchivedActions = true;

		/// <summary>
		/// Basic and Factor build the same columns; Factor also turns on reference-factor filtering
		/// in AddFromCollection. None builds no data columns.
		/// </summary>
		private ColumnLayoutType		m_eColumnLayout;

		/// <summary>
		/// Created on first use by ActionStateEditor, so every rebuild of the State column reuses
		/// one instance.
		/// </summary>
		private CYNOVIO_ComboBoxEditor		m_oActionStateEditor;
		/// <summary>
		/// Used only under the Factor layout; when null, no action is filtered out by factor.
		/// </summary>
		private Factor					m_oReferenceFactor;

		/// <summary>
		/// An explicitly set project; when null, WorkingProject falls back to the parent's project.
		/// </summary>
		private Project					m_oWorkingProject;

		/// <summary>
		/// Last sort chosen by OnGridColumnSort and applied by AddFromCollection each time the list
		/// is rebuilt.
		/// </summary>
		private ActionList.SortCriteriaType	m_iCurrentSortCriteriaType;
		private ColumnSortOrder				m_eCurrentColumnSortOrder;

		public enum ColumnLayoutType
		{
			None = 0,
			Basic,
			Factor,
		}

		public ActionGridControl()
		{
			InitializeComponent();
			CaptionColor = Config.Colors.ActionList;
		}

		//--------------
		// dispose
		//--------------

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//-----------------------
		// Component Designer
		//-----------------------
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionGridControl));
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// ActionGridControl
			// 
			this.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("ActionGridControl.Appearance.BorderColor")));
			this.Appearance.Options.UseBorderColor = true;
			this.Name = "ActionGridControl";
			this.BeforeShowToolTip += new CYNOVIO.Controls.ToolTipEventHandler(this.OnBeforeShowTooltip);
			this.GridColumnSort += new System.Action<string, DevExpress.Data.ColumnSortOrder>(this.OnGridColumnSort);
			this.GetVirtualCellValue += new CYNOVIO.Controls.GetSetVirtualValueEventHandler(this.OnGetVirtualCellValue);
			this.SetVirtualCellValue += new CYNOVIO.Controls.GetSetVirtualValueEventHandler(this.OnSetVirtualCellValue);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}

		//-------------
		// properties
		//-------------
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Project WorkingProject
		{
			get { return m_oWorkingProject ?? DVHelper.GetParentWorkingProject(this); }
			set { m_oWorkingProject = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColumnLayoutType ColumnLayout
		{
			get { return m_eColumnLayout; }
			// The setter rebuilds all columns at once, even when the value is unchanged.
			set { m_eColumnLayout = value; SetColumnLayout(); }
		}

		//-------------
		// editors
		//-------------
		public CYNOVIO_ComboBoxEditor ActionStateEditor
		{
			get
			{
				if (m_oActionStateEditor == null)
				{
					m_oActionStateEditor = new CYNOVIO_ComboBoxEditor();
					m_oActionStateEditor.BeginInit();
					m_oActionStateEditor.AllowFocused = false;
					m_oActionStateEditor.AutoHeight = false;
					m_oActionStateEditor.Buttons.AddRange(
						new DevExpress.XtraEditors.Controls.EditorButton[] {
						new DevExpress.XtraEditors.Controls.EditorButton
						(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
					// The items come from ComboBoxItems.CBIActionStates; the get handler shows one
					// of them via FindByActionState and the set handler reads State back from the
					// chosen item.
					m_oActionStateEditor.Items.AddRange(ComboBoxItems.CBIActionStates);
					m_oActionStateEditor.Name = "ActionStateEditor";
					m_oActionStateEditor.EndInit();
				}
				return m_oActionStateEditor;
			}
		}

		//---------------
		// filter
		//---------------
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Factor Factor
		{
			get { return m_oReferenceFactor; }
			set { m_oReferenceFactor = value; }
		}

		//---------------
		// public update
		//---------------
		public void UpdateFilter(bool bActives = true, bool bArchiveds = true)
		{
			try
			{
				// Stored before the list is built so OnGridColumnSort can reuse the same flags
				// later.
				m_bShowActiveActions = bActives;
				m_bShowArchivedActions = bArchiveds;

				ActionList oActions = new ActionList();

				// With no working project the grid gets an empty list rather than keeping the old
				// rows.
				if (WorkingProject != null)
					AddFromCollection(WorkingProject.Actions, oActions, bActives, bArchiveds);

				DataSource = oActions;
			}
			catch (Exception oEx)
			{
				Log.LogException(oEx);
			}
		}

		//--------------
		// show details
		//--------------
		public DialogResult ShowDetails(Data.Action oAction)
		{
			DialogResult eResult = DialogResult.None;

			try
			{
				// A null argument means the focused row, which may itself be null.
				if (oAction == null)
				{
					oAction = FocusedRow as Data.Action;		// Can be null as well
					// A pending cell edit is validated and committed first, so the dialog works on
					// the current value.
					if (oAction != null && IsEditing)
					{
						// check if editor is modified and its value is not valid, 
						// then we do not leave and show the error message (exception is thrown)
						if (!ValidateEditor())
							return eResult;

						// data needs to be written to the object
						// hide editor but keep focus
						CloseEditor(false);
					}
				}

				if (oAction != null)
				{
					// currently we only have edit:
					eResult = DlgActionDetails.Instance(WorkingProject, oAction).ShowDialog(this);
					// The empty BeginUpdate/EndUpdate pair makes the grid redraw so changes made
					// in the dialog appear.
					if (DialogResult.OK == eResult)
					{
						BeginUpdate();
						EndUpdate();
					}
				}
			}
			catch (Exception oEx)
			{
				Log.LogException(oEx);
			}

			// Stays None when there is no action, validation fails or an exception is logged.
			return eResult;
		}


		//--------------
		// layout
		//--------------

		protected void SetColumnLayout()
		{
			try
			{
				// Old columns are removed so repeated layout changes do not stack duplicates.
				if (Columns.Count > 0)
					Columns.Clear();

				RepositoryItemDateEdit oDateEditor = new RepositoryItemDateEdit();
				// A null NullDate lets the StartDate cell stay blank; this editor is used only by
				// that column.
				oDateEditor.NullDate = null;

				BeginInit();

				// build columns
				const bool bHasLastColumn = false;
				const bool bPercentEnabled = true;

				// For None no case matches, so only the last column is added.
				switch (m_eColumnLayout)
				{
					case ColumnLayoutType.Basic:
					case ColumnLayoutType.Factor:
						{
							CYNOVIO_GridControlColumn col_6 = new CYNOVIO_GridControlColumn();
							col_6.Caption = cs20.S20001;
							col_6.Fieldname = "Name";
							col_6.Editable = Config.ExpertMode.EditableLists;
							col_6.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
							col_6.IsSortable = true;

							CYNOVIO_GridControlColumn col_7 = new CYNOVIO_GridControlColumn();
							col_7.Caption = cs20.S20003;
							col_7.Fieldname = "StartDate";
							col_7.Editable = Config.ExpertMode.EditableLists;
							col_7.Validator = CYNOVIO_EmptyValidator.CanEmptyValidator;
							col_7.ColumnEdit = oDateEditor;
							// Virtual columns get and set values through OnGetVirtualCellValue and
							// OnSetVirtualCellValue, keyed by Fieldname.
							col_7.IsVirtualColumn = true;
							col_7.VirtualType = typeof(DateTime);
							col_7.IsSortable = true;

							CYNOVIO_GridControlColumn col_8 = new CYNOVIO_GridControlColumn();
							col_8.Caption = cs20.S20005;
							col_8.Fieldname = "Duration";
							col_8.Editable = Config.ExpertMode.EditableLists;
							col_8.Validator = CYNOVIO_EmptyValidator.CanEmptyValidator;
							col_8.IsVirtualColumn = true;
							col_8.VirtualType = typeof(int);
							col_8.IsSortable = true;

							CYNOVIO_GridControlColumn col_9 = new CYNOVIO_GridControlColumn();
							col_9.Caption = cs20.S20007;
							col_9.Fieldname = "State";
							col_9.Editable = Config.ExpertMode.EditableLists;
							col_9.IsVirtualColumn = true;
							col_9.VirtualType = typeof(CYNOVIO_ActionComboBoxItem);
							col_9.Editor = ActionStateEditor;
							col_9.IsSortable = true;

							CYNOVIO_GridControlColumn col_10 = new CYNOVIO_GridControlColumn();
							col_10.Caption = cs20.S21048;
							col_10.Fieldname = "ProjectLeader";
							col_10.Editable = Config.ExpertMode.EditableLists;
							col_10.Validator = CYNOVIO_EmptyValidator.CanEmptyValidator;
							col_10.IsSortable = true;


							CYNOVIO_GridControlColumn oArchivedColumn = new CYNOVIO_GridControlColumn();
							oArchivedColumn.Caption = cs20.S21049;
							// The field name is the key matched in the get, set and sort handlers,
							// so it must stay identical in all three.
							oArchivedColumn.Fieldname = "A?";
							oArchivedColumn.Editable = Config.ExpertMode.EditableLists;
							oArchivedColumn.IsVirtualColumn = true;
							oArchivedColumn.VirtualType = typeof(bool);
							// The check editor follows col_10's Editable value, which is the same
							// expert-mode setting as the other columns.
							oArchivedColumn.ColumnEdit = CYNOVIO_GridControlColumn.DefaultCheckEditor(col_10.Editable);
							oArchivedColumn.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
							oArchivedColumn.AppearanceHeader.Options.UseTextOptions = true;
							oArchivedColumn.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
							oArchivedColumn.IsSortable = true;


							// add columns
							AddColumn(col_6);
							AddColumn(col_7);
							AddColumn(col_8);
							AddColumn(col_9);
							AddColumn(col_10);
							AddColumn(oArchivedColumn);
						}
						break;

				}

				// Runs for every layout, including None.
				AddLastColumn(bHasLastColumn, bPercentEnabled);

				EndInit();
			}
			catch (Exception oEx) { Log.LogException(oEx); }
		}

		#region Protected Methods

		/// <summary>
		/// Appends to aActionListOut the actions of aActionListIn that pass the active/archived
		/// flags and, under the Factor layout, the reference factor test; a null input adds
		/// nothing.
		/// </summary>
		protected void AddFromCollection(ActionList aActionListIn, ActionList aActionListOut, bool bActives, bool bArchiveds)
		{
			try
			{
				if (aActionListIn != null)
				{
					// Sorting comes before filtering, so the output keeps the sorted order.
					aActionListIn.Sort(m_iCurrentSortCriteriaType, m_eCurrentColumnSortOrder == DevExpress.Data.ColumnSortOrder.Ascending);

					foreach (Data.Action oTmp in aActionListIn.Filtered(bActives, bArchiveds))
					{
						if (oTmp != null)
						{
							// check filter: Show only actions, which has reference to current ReferenceFactor
							bool bAddToList = true;
							// Under the Factor layout an action is dropped only when it has a
							// reference list, a factor is set, and the list lacks that factor; an
							// action whose ReferenceFactors is null is always kept.
							switch (m_eColumnLayout)
							{
								case ColumnLayoutType.Factor:
									{
										FactorList oReferenceFactors = oTmp.ReferenceFactors;
										if (oReferenceFactors != null)
											if (m_oReferenceFactor != null)
												if (!oReferenceFactors.Contains(m_oReferenceFactor))
													bAddToList = false;
									}
									break;
							}// EndOf:switch
							if (bAddToList)
							{
								aActionListOut.Add(oTmp);
							}
						}
					}
				}
			}
			catch (Exception oEx)
			{
				Log.LogException(oEx);
			}
		}

		#endregion Protected Methods


		#region Private Event Handlers

		private void OnGetVirtualCellValue(CYNOVIO_GridControl sender, VirtualValueEventArg e)
		{
			#region entry checks
			if (e == null)
				return;

			if (WorkingProject == null)
				return;

			Data.Action oCurrentAction = e.RowValue as Data.Action;
			if (oCurrentAction == null)
				return;
			#endregion entry checks

			// Handled is set before the switch, so an unlisted field such as Name is also marked
			// handled with its value unchanged.
			e.Handled = true;		// only virtual columns will be handled by this event

			switch (e.Fieldname)
			{
				case "State":
					// Maps the action's state to its combo item, so the State editor can show it.
					e.CellValue = ComboBoxItems.FindByActionState(oCurrentAction.State);
					break;

				case "StartDate":
					// The invalid-date marker is shown as an empty cell instead of as a date.
					if (DH.INVALID_DATE.CompareTo(oCurrentAction.StartDate) == 0)
						e.CellValue = "";
					else
						e.CellValue = oCurrentAction.StartDate;
					break;

				case "Duration":
					// Likewise an invalid duration is shown as an empty cell.
					if (oCurrentAction.Duration != DH.INVALID_INT)
						e.CellValue = oCurrentAction.Duration;
					else
						e.CellValue = "";
					break;
				case "A?":
					e.CellValue = oCurrentAction.Archived;
					break;

			}
		}

		private void OnSetVirtualCellValue(CYNOVIO_GridControl sender, VirtualValueEventArg e)
		{
			#region entry checks
			if (e == null)
				return;

			if (WorkingProject == null)
				return;
			#endregion entry checks

			try
			{
				Data.Action oCurrentAction = e.RowValue as Data.Action;
				if (oCurrentAction == null)
					return;

				e.Handled = true;		// only virtual columns will be handled by this event
				// BeginUpdate and EndUpdate wrap the write so the grid redraws once. If a
				// conversion below throws, EndUpdate still runs and the catch only logs.
				BeginUpdate();
				try
				{

				switch (e.Fieldname)
				{
					case "State":
						{
							// A value that is not an action combo item leaves the state unchanged.
							CYNOVIO_ActionComboBoxItem oItem = e.CellValue as CYNOVIO_ActionComboBoxItem;
							if (oItem == null)
								break;

							oCurrentAction.State = oItem.State;
						}
						break;

					case "StartDate":
						// Convert.ToDateTime turns null into DateTime.MinValue and throws on text
						// it cannot parse; the throw is logged by the outer catch and the date is
						// left unchanged.
						oCurrentAction.StartDate = Convert.ToDateTime(e.CellValue);
						break;

					case "Duration":
						oCurrentAction.Duration = CYNOVIO_ControlHelper.ConvertToInt(e.CellValue);
						break;
					case "A?":						
						// Convert.ToBoolean turns null into false.
						oCurrentAction.Archived = Convert.ToBoolean(e.CellValue);
						break;

				}


				}
				finally
				{
					EndUpdate();
				}
			}
			catch (Exception oEx)
			{
				Log.LogException(oEx);
			}
		}

		private void OnGridColumnSort(string sFieldname, ColumnSortOrder eSortOrder)
		{
			// With no project or action collection the click is ignored, and the stored criterion
			// and order stay as they were.
			if ((WorkingProject != null) && (WorkingProject.Actions != null))
			{
				m_eCurrentColumnSortOrder = eSortOrder;
				// Any field not listed, for example one added later without a case, sorts as
				// UNKNOWN.
				m_iCurrentSortCriteriaType = ActionList.SortCriteriaType.UNKNOWN;
				switch (sFieldname)
				{
					case "Name":
						m_iCurrentSortCriteriaType = ActionList.SortCriteriaType.NAME;
						break;
					case "StartDate":
						m_iCurrentSortCriteriaType = ActionList.SortCriteriaType.START;
						break;
					case "Duration":
						m_iCurrentSortCriteriaType = ActionList.SortCriteriaType.DURATION;
						break;
					case "State":
						m_iCurrentSortCriteriaType = ActionList.SortCriteriaType.STATUS;
						break;
					case "ProjectLeader":
						m_iCurrentSortCriteriaType = ActionList.SortCriteriaType.PL;
						break;					
					case "A?":
						m_iCurrentSortCriteriaType = ActionList.SortCriteriaType.ARCHIVED;
						break;					
					default:
						m_iCurrentSortCriteriaType = ActionList.SortCriteriaType.UNKNOWN;
						break;
				}
				// The stored flags keep the current active/archived view; the grid does not sort
				// the rows itself.
				UpdateFilter(m_bShowActiveActions, m_bShowArchivedActions);		// Delivers the already sorted list
			}
		}

		private void OnBeforeShowTooltip(GridHitInfo oHitInfo, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			// Only hits on column headers get a tooltip.
			if (oHitInfo.HitTest == GridHitTest.Column)
			{
				CYNOVIO_GridControlColumn gColumn = oHitInfo.Column as CYNOVIO_GridControlColumn;
				// Every sortable header shows the same sort hint; other headers show none.
				if ((gColumn != null) && gColumn.IsSortable)
				{
					string sSortMessage = cs20.S21046;
					e.Info = new ToolTipControlInfo(sSortMessage, sSortMessage);		// The object for which a tooltip is requested or null if no item is found.
				}
			}
		}

		#endregion Private Event Handlers


	}
}
