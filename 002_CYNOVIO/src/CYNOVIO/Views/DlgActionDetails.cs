// Replacement for the program's missing dialog of this name: written from this project's callers.
namespace CYNOVIO.Views
{
	using System;
	using System.ComponentModel;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;

	// Edits an action with its texts; OK writes the fields back. One dialog is reused.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DlgActionDetails : DlgDetailsBase
	{
		/// <summary>
		/// One shared dialog exists. Instance creates it again only when it is null or has been
		/// disposed.
		/// </summary>
		private static DlgActionDetails s_oInstance;
		private Data.Action m_oAction;
		/// <summary>
		/// The constructor builds these fields through the base class helpers, each with its label
		/// and validator.
		/// </summary>
		private readonly CYNOVIO_TextEdit m_oName, m_oDuration, m_oLeader, m_oCommissionedBy;
		private readonly CYNOVIO_ComboBox m_oState;
		private readonly CYNOVIO_DateEdit m_oStart;
		private readonly CYNOVIO_Checkbox m_oArchived;
		// result, procedure, impact, resources, effort, benefit, challenge, external resources, due dates,
		// positive review, negative review, lessons learned, rework, remarks
		private readonly CYNOVIO_Memo_WF[] m_aTexts = new CYNOVIO_Memo_WF[14];

		private DlgActionDetails()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgActionDetails));
			// The name must not be empty. The start date and the leader may be empty. The duration
			// must lie between 0 and int.MaxValue.
			m_oName = AddText(cs20.S20001, CYNOVIO_EmptyValidator.NonEmptyValidator);
			m_oState = AddRow(cs20.S20007, new CYNOVIO_ComboBox());
			m_oState.Properties.Items.AddRange(ComboBoxItems.CBIActionStates);
			m_oStart = AddRow(cs20.S20003, new CYNOVIO_DateEdit());
			m_oStart.Validator = CYNOVIO_EmptyValidator.CanEmptyValidator;
			m_oDuration = AddText(cs20.S20005, new CYNOVIO_IntRangeValidator(0, int.MaxValue, true));
			m_oLeader = AddText(cs20.S21048, CYNOVIO_EmptyValidator.CanEmptyValidator);
			m_oArchived = AddRow(cs20.S21049, new CYNOVIO_Checkbox());
			// The "commissioned by" text has no validator.
			m_oCommissionedBy = AddText(resources.GetString("m_oLabelCommissionedBy.Text"), null);
			// The memo labels come from the resources "m_oLabelText0.Text" through
			// "m_oLabelText13.Text". Their index order must match the arrays in LoadData and
			// SaveData.
			for (int i = 0; i < m_aTexts.Length; i++)
				m_aTexts[i] = AddMemo(resources.GetString("m_oLabelText" + i + ".Text"));
		}

		/// <summary>
		/// The action is stored before ShowData is called on the shared instance, so the returned
		/// dialog is filled from this action and not from the previous one.
		/// </summary>
		public static DlgActionDetails Instance(Project oProject, Data.Action oAction)
		{
			if (s_oInstance == null || s_oInstance.IsDisposed)
				s_oInstance = new DlgActionDetails();
			s_oInstance.m_oAction = oAction;
			s_oInstance.ShowData();
			return s_oInstance;
		}

		protected override void LoadData()
		{
			Text = m_oAction.Name;
			m_oName.Text = m_oAction.Name;
			m_oState.SelectedItem = ComboBoxItems.FindByActionState(m_oAction.State);
			m_oStart.DateTime = m_oAction.StartDate;
			// DH.INVALID_INT is shown as an empty field. SaveData converts the text back with
			// ConvertToInt.
			m_oDuration.Text = m_oAction.Duration == DH.INVALID_INT ? "" : m_oAction.Duration.ToString();
			m_oLeader.Text = m_oAction.ProjectLeader;
			m_oArchived.Checked = m_oAction.Archived;
			m_oCommissionedBy.Text = m_oAction.CommissionedBy;
			// Index i here is memo i. For example, index 9 is ReviewPos in this array and also in
			// SaveData.
			FString[] aTexts = { m_oAction.Result, m_oAction.Procedure, m_oAction.Impact, m_oAction.Resources, m_oAction.Effort, m_oAction.Benefit, m_oAction.Challenge,
				m_oAction.ResourcesExt, m_oAction.DueDates, m_oAction.ReviewPos, m_oAction.ReviewNeg, m_oAction.LessonsLearned, m_oAction.Rework, m_oAction.Remarks };
			for (int i = 0; i < aTexts.Length; i++)
				m_aTexts[i].FText = aTexts[i];
		}

		protected override void SaveData()
		{
			m_oAction.Name = m_oName.Text;
			CYNOVIO_ActionComboBoxItem oState = m_oState.SelectedItem as CYNOVIO_ActionComboBoxItem;
			// If no action state item is selected, the action keeps its old state.
			if (oState != null)
				m_oAction.State = oState.State;
			// A cleared date editor holds no DateTime, so the start date is stored as
			// DH.INVALID_DATE.
			m_oAction.StartDate = m_oStart.EditValue is DateTime ? m_oStart.DateTime : DH.INVALID_DATE;
			m_oAction.Duration = CYNOVIO_ControlHelper.ConvertToInt(m_oDuration.Text);
			m_oAction.ProjectLeader = m_oLeader.Text;
			m_oAction.Archived = m_oArchived.Checked;
			m_oAction.CommissionedBy = m_oCommissionedBy.Text;
			m_oAction.Result = m_aTexts[0].FText;
			m_oAction.Procedure = m_aTexts[1].FText;
			m_oAction.Impact = m_aTexts[2].FText;
			m_oAction.Resources = m_aTexts[3].FText;
			m_oAction.Effort = m_aTexts[4].FText;
			m_oAction.Benefit = m_aTexts[5].FText;
			m_oAction.Challenge = m_aTexts[6].FText;
			m_oAction.ResourcesExt = m_aTexts[7].FText;
			m_oAction.DueDates = m_aTexts[8].FText;
			m_oAction.ReviewPos = m_aTexts[9].FText;
			m_oAction.ReviewNeg = m_aTexts[10].FText;
			m_oAction.LessonsLearned = m_aTexts[11].FText;
			m_oAction.Rework = m_aTexts[12].FText;
			m_oAction.Remarks = m_aTexts[13].FText;
		}
	}
}
