// The program's missing factor list view: written from this project's callers.
namespace CYNOVIO.Views
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;
	using WELVAVEX.Configuration;

	// The factors of the tab's types: new, copy, delete and move them; the name and the definition in the
	// current period of the focused factor are edited below the list. A new factor gets the first type.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVFactorList : CYNOVIO_UserControl, IfcDetailView
	{
		/// <summary>
		/// Lists the factors of the constructor's types in a grid, where they can be added, copied,
		/// deleted and reordered. The focused factor's name and current-period definition are
		/// edited in a panel at the bottom. Every change goes through the project and ends in
		/// ShowList, which refilters the grid, refocuses the given factor and calls ShowFactor.
		/// ShowFactor fills the edit fields while m_bShowing is set, so the change handlers do not
		/// write those values back. Column widths are restored in ShowData and saved in CanProceed.
		/// </summary>
		private EFGridControl m_oFactorCtrl;
		private FlowLayoutPanel m_oButtonPanel;
		private CYNOVIO_Button m_oNewButton, m_oCopyButton, m_oDeleteButton, m_oUpButton, m_oDownButton;
		private CYNOVIO_Panel m_oEditPanel;
		private CYNOVIO_Label m_oNameLabel, m_oDefinitionLabel;
		private CYNOVIO_TextEdit m_oNameEdit;
		private CYNOVIO_Memo_WF m_oDefinitionMemo;

		private readonly TabIDType m_eType;
		private readonly FactorType[] m_aTypes;
		private Project m_oProject;
		private IfcDetailViewHost m_oHost;
		// set while the focused factor is shown in the edit fields
		private bool m_bShowing;

		/// <summary>
		/// The grid's insert and delete requests go to the same handlers as the buttons. Docked
		/// controls are added in reverse order: the Fill grid comes first so the Top and Bottom
		/// panels take their edges before it. Inside the edit panel, the Fill memo is added first
		/// and the Top controls last to first, so the name label ends up topmost.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DVFactorList));
			m_oFactorCtrl = new EFGridControl();
			m_oButtonPanel = new FlowLayoutPanel();
			m_oNewButton = new CYNOVIO_Button();
			m_oCopyButton = new CYNOVIO_Button();
			m_oDeleteButton = new CYNOVIO_Button();
			m_oUpButton = new CYNOVIO_Button();
			m_oDownButton = new CYNOVIO_Button();
			m_oEditPanel = new CYNOVIO_Panel();
			m_oNameLabel = new CYNOVIO_Label();
			m_oNameEdit = new CYNOVIO_TextEdit();
			m_oDefinitionLabel = new CYNOVIO_Label();
			m_oDefinitionMemo = new CYNOVIO_Memo_WF();
			SuspendLayout();
			m_oFactorCtrl.Dock = DockStyle.Fill;
			m_oFactorCtrl.Name = "m_oFactorCtrl";
			m_oFactorCtrl.ShowCaption = true;
			m_oFactorCtrl.FocusedRowChanged += OnFocusedRowChanged;
			m_oFactorCtrl.InsertRow += s => OnNew(s, EventArgs.Empty);
			m_oFactorCtrl.DeleteRow += s => OnDelete(s, EventArgs.Empty);
			m_oButtonPanel.Dock = DockStyle.Top;
			m_oButtonPanel.Height = 32;
			m_oButtonPanel.Name = "m_oButtonPanel";
			foreach (CYNOVIO_Button oButton in new[] { m_oNewButton, m_oCopyButton, m_oDeleteButton, m_oUpButton, m_oDownButton })
			{
				oButton.Width = 90;
				m_oButtonPanel.Controls.Add(oButton);
			}
			m_oNewButton.Name = "m_oNewButton";
			m_oCopyButton.Name = "m_oCopyButton";
			m_oDeleteButton.Name = "m_oDeleteButton";
			m_oUpButton.Name = "m_oUpButton";
			m_oDownButton.Name = "m_oDownButton";
			resources.ApplyResources(m_oNewButton, "m_oNewButton");
			resources.ApplyResources(m_oCopyButton, "m_oCopyButton");
			resources.ApplyResources(m_oDeleteButton, "m_oDeleteButton");
			resources.ApplyResources(m_oUpButton, "m_oUpButton");
			resources.ApplyResources(m_oDownButton, "m_oDownButton");
			m_oNewButton.Click += OnNew;
			m_oCopyButton.Click += OnCopy;
			m_oDeleteButton.Click += OnDelete;
			m_oUpButton.Click += (s, e) => Shift(true);
			m_oDownButton.Click += (s, e) => Shift(false);
			m_oEditPanel.Dock = DockStyle.Bottom;
			m_oEditPanel.Height = 140;
			m_oEditPanel.Name = "m_oEditPanel";
			m_oNameLabel.Name = "m_oNameLabel";
			m_oNameLabel.Dock = DockStyle.Top;
			resources.ApplyResources(m_oNameLabel, "m_oNameLabel");
			m_oNameEdit.Name = "m_oNameEdit";
			m_oNameEdit.Dock = DockStyle.Top;
			m_oNameEdit.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
			m_oNameEdit.EditValueChanged += OnNameChanged;
			m_oDefinitionLabel.Name = "m_oDefinitionLabel";
			m_oDefinitionLabel.Dock = DockStyle.Top;
			resources.ApplyResources(m_oDefinitionLabel, "m_oDefinitionLabel");
			m_oDefinitionMemo.Name = "m_oDefinitionMemo";
			m_oDefinitionMemo.Dock = DockStyle.Fill;
			m_oDefinitionMemo.TextChanged += OnDefinitionChanged;
			m_oEditPanel.Controls.Add(m_oDefinitionMemo);
			m_oEditPanel.Controls.Add(m_oDefinitionLabel);
			m_oEditPanel.Controls.Add(m_oNameEdit);
			m_oEditPanel.Controls.Add(m_oNameLabel);
			Controls.Add(m_oFactorCtrl);
			Controls.Add(m_oEditPanel);
			Controls.Add(m_oButtonPanel);
			Name = "DVFactorList";
			m_sDeleteQuestion = resources.GetString("DeleteQuestion");
			ResumeLayout(false);
		}

		private string m_sDeleteQuestion;

		public DVFactorList(TabIDType eType, Project oPrj, IfcDetailViewHost oHost, params FactorType[] aTypes)
		{
			m_eType = eType;
			m_oProject = oPrj;
			m_oHost = oHost;
			m_aTypes = aTypes;
			InitializeComponent();
			m_oFactorCtrl.ColumnLayout = EFGridControl.ColumnLayoutType.Basic;
			m_oFactorCtrl.PossibleTypes = ComboBoxItems.FindByFactorTypes(aTypes);
			// string.Join treats a null as empty, so a type without a combo box entry leaves an
			// empty place; two known types give "A, B".
			m_oFactorCtrl.Caption = string.Join(", ", Array.ConvertAll(aTypes, t => ComboBoxItems.FindByFactorType(t)?.ToString()));
			m_oDefinitionMemo.AcceptsTab = Config.Applic.AcceptTabsInMemo;
			m_oDefinitionMemo.Font = Config.Applic.DefaultFontMemos;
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

		/// <summary>
		/// Reads the focused factor's extension for the project's current period, and is null when
		/// no factor is focused.
		/// </summary>
		private FactorExtension FocusedExtension => FocusedFactor?.ExtensionForPeriod(m_oProject.CurrentPeriod, true);

		public int ShowData()
		{
			m_oFactorCtrl.CaptionColor = Config.Colors.FactorList;
			m_oFactorCtrl.WorkingProject = m_oProject;
			m_oFactorCtrl.UpdateFilter();
			m_oFactorCtrl.SetColumnsWidth(Config.GetValueListI("grid-layout", DVHelper.GCID_FactorList));
			ShowFactor();
			return 0;
		}

		// Shows the focused factor in the edit fields; the definition only where it is active in the period.
		private void ShowFactor()
		{
			Factor oFactor = FocusedFactor;
			FactorExtension oExt = FocusedExtension;
			m_bShowing = true;
			m_oNameEdit.Text = oFactor?.Name ?? "";
			m_oNameEdit.Enabled = oFactor != null;
			m_oDefinitionMemo.FText = oExt?.Definition;
			m_oDefinitionMemo.Enabled = oExt != null;
			m_oCopyButton.Enabled = m_oDeleteButton.Enabled = m_oUpButton.Enabled = m_oDownButton.Enabled = oFactor != null;
			m_bShowing = false;
		}

		private void ShowList(Factor oFocus)
		{
			// Filtered first, so a new factor is already in the grid when it is focused.
			m_oFactorCtrl.UpdateFilter();
			if (oFocus != null)
				m_oFactorCtrl.SelectObject(oFocus);
			ShowFactor();
		}

		public bool CanProceed()
		{
			Config.PutValueListI("grid-layout", DVHelper.GCID_FactorList, m_oFactorCtrl.GetColumnsWidth(-1));
			return true;
		}

		// Finished when the factors of the tab's types have names and definitions in the current period.
		public WorkingStatusType CanFinish(ref string rsMessageText)
		{
			if (m_oProject == null)
				return WorkingStatusType.UNDEF;
			bool bComplete = m_oProject.FactorsCompleteInPeriod(m_oProject.CurrentPeriod, ref rsMessageText, m_aTypes);
			// Messages longer than 512 characters keep only their first 512, followed by
			// cs20.S20309.
			if (rsMessageText != null && rsMessageText.Length > 512)
				rsMessageText = rsMessageText.Substring(0, 512) + cs20.S20309;
			return bComplete ? WorkingStatusType.FINISHED : WorkingStatusType.UNFINISHED;
		}

		public bool RollbackPossible() => true;

		public void Rollback() => ShowData();

		private void OnFocusedRowChanged(CYNOVIO_GridControl sender) => ShowFactor();

		private void OnNameChanged(object sender, EventArgs e)
		{
			if (m_bShowing || FocusedFactor == null)
				return;
			FocusedFactor.Name = m_oNameEdit.Text;
			m_oFactorCtrl.RefreshRow(-1);
		}

		private void OnDefinitionChanged(object sender, EventArgs e)
		{
			if (m_bShowing || FocusedExtension == null)
				return;
			FocusedExtension.Definition = m_oDefinitionMemo.FText;
			m_oFactorCtrl.RefreshRow(-1);
		}

		private void OnNew(object sender, EventArgs e)
		{
			Factor oFactor = m_oProject.AddNewFactor();
			// Needs at least one type, because the new factor takes the first. It also gets an
			// extension in the current period, so its definition can be edited at once.
			oFactor.Type = m_aTypes[0];
			oFactor.NewExtension(m_oProject.CurrentPeriod);
			ShowList(oFactor);
			m_oNameEdit.Focus();
		}

		// The copy takes the name, the type and the definition in the current period.
		private void OnCopy(object sender, EventArgs e)
		{
			Factor oSource = FocusedFactor;
			if (oSource == null)
				return;
			// Read before the copy is added, while the source is still the focused row.
			FactorExtension oSourceExt = FocusedExtension;
			Factor oFactor = m_oProject.AddNewFactor2(oSource);
			oFactor.NewExtension(m_oProject.CurrentPeriod).Definition = oSourceExt?.Definition;
			ShowList(oFactor);
		}

		private void OnDelete(object sender, EventArgs e)
		{
			Factor oFactor = FocusedFactor;
			if (oFactor != null && DialogResult.Yes == MBH.QuestionYesNo(m_sDeleteQuestion))
			{
				m_oProject.DeleteFactor(oFactor);
				// Null, because the deleted factor can no longer be focused.
				ShowList(null);
			}
		}

		private void Shift(bool bUp)
		{
			Factor oFactor = FocusedFactor;
			if (oFactor == null)
				return;
			if (bUp)
				m_oProject.ShiftFactorUp(oFactor);
			else
				m_oProject.ShiftFactorDown(oFactor);
			ShowList(oFactor);
		}
	}
}
