/*
 * Shows the project's factors in a grid with the QQS column layout, lets the user narrow the rows
 * to one factor type through a combo box, and opens details for the focused factor. The
 * constructor builds the controls and fills the combo. The host then calls ShowData to bind the
 * project, apply the filter and restore the saved column widths. Before leaving it calls
 * CanProceed to commit an open edit and save the widths, and CanFinish to judge completeness for
 * the current period. UpdateUI runs after each change of focus, filter or data and enables the
 * details button only when the focused factor has a QQS record for the current period.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

using CYNOVIO.Views;
using CYNOVIO.Data;
using CYNOVIO.Controls;
using CYNOVIO.ComponentDefs;
using WELVAVEX.Configuration;

using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace CYNOVIO.Views
{
	#region Class Definition DVQQSList
	
	// ===========================================================================
	[System.Runtime.InteropServices.ComVisible(true)] public class DVQQSList : CYNOVIO_UserControl, IfcDetailView
	{
		#region Member Variables
		private System.ComponentModel.IContainer components;
		private EFGridControl m_oQQSListCtrl;
		private CYNOVIO_Button m_oDetailsButton;
		private System.Windows.Forms.ImageList m_aQQSImageList;
		private CYNOVIO_ComboBox m_oFilterCombo;
		private CYNOVIO_Label m_oFilterLabel;
		
		// ===========================================================================
		private Project m_oProject;
		private IfcDetailViewHost m_oHost;
		private TabIDType m_eType;
		/// <summary>
		/// True only while InitializeView fills the filter combo. Setting SelectedIndex raises
		/// SelectedValueChanged, and this flag keeps OnFilterChanged from running UpdateList before
		/// a project is bound.
		/// </summary>
		private bool m_bInitializing = false;
		
		#endregion


		#region Designer Code
		
		// ===========================================================================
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DVQQSList));
			this.m_oQQSListCtrl = new EFGridControl();
			this.m_oDetailsButton = new CYNOVIO.Controls.CYNOVIO_Button();
			this.m_aQQSImageList = new System.Windows.Forms.ImageList();
			this.m_oFilterCombo = new CYNOVIO.Controls.CYNOVIO_ComboBox();
			this.m_oFilterLabel = new CYNOVIO.Controls.CYNOVIO_Label();
			((System.ComponentModel.ISupportInitialize)(this.m_oQQSListCtrl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_oFilterCombo.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// m_oQQSListCtrl
			// 
			this.m_oQQSListCtrl.AllowMultiSelect = false;
			resources.ApplyResources(this.m_oQQSListCtrl, "m_oQQSListCtrl");
			this.m_oQQSListCtrl.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("m_oQQSListCtrl.Appearance.BackColor")));
			this.m_oQQSListCtrl.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("m_oQQSListCtrl.Appearance.BorderColor")));
			this.m_oQQSListCtrl.Appearance.Options.UseBackColor = true;
			this.m_oQQSListCtrl.Appearance.Options.UseBorderColor = true;
			this.m_oQQSListCtrl.IndicatorWidth = 12;
			this.m_oQQSListCtrl.Name = "m_oQQSListCtrl";
			this.m_oQQSListCtrl.NeedExtension = false;
			this.m_oQQSListCtrl.NeedQQSRecord = false;
			this.m_oQQSListCtrl.ShowCaption = true;
			this.m_oQQSListCtrl.ShowIndicator = true;
			this.m_oQQSListCtrl.ShowOnlyActiveFactors = false;
			this.m_oQQSListCtrl.TypeEditable = true;
			this.m_oQQSListCtrl.FocusedRowChanged += new CYNOVIO.Controls.GridControlEventHandler(this.OnFocusRowChanged);
			this.m_oQQSListCtrl.ReturnPressed += new CYNOVIO.Controls.GridControlEventHandler(this.OnReturnPressed);
			this.m_oQQSListCtrl.DoubleClick += new System.EventHandler(this.OnDetailsClick);
			// 
			// m_oDetailsButton
			// 
			resources.ApplyResources(this.m_oDetailsButton, "m_oDetailsButton");
			this.m_oDetailsButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oDetailsButton.Image")));
			this.m_oDetailsButton.Name = "m_oDetailsButton";
			this.m_oDetailsButton.Click += new System.EventHandler(this.OnDetailsClick);
			// 
			// m_aQQSImageList
			// 
			this.m_aQQSImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_aQQSImageList.ImageStream")));
			this.m_aQQSImageList.TransparentColor = System.Drawing.Color.White;
			this.m_aQQSImageList.Images.SetKeyName(0, "");
			this.m_aQQSImageList.Images.SetKeyName(1, "");
			this.m_aQQSImageList.Images.SetKeyName(2, "");
			this.m_aQQSImageList.Images.SetKeyName(3, "");
			// 
			// m_oFilterCombo
			// 
			resources.ApplyResources(this.m_oFilterCombo, "m_oFilterCombo");
			this.m_oFilterCombo.Name = "m_oFilterCombo";
			this.m_oFilterCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_oFilterCombo.Properties.Buttons"))))});
			this.m_oFilterCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.m_oFilterCombo.Validator = null;
			this.m_oFilterCombo.SelectedValueChanged += new System.EventHandler(this.OnFilterChanged);
			// 
			// m_oFilterLabel
			// 
			resources.ApplyResources(this.m_oFilterLabel, "m_oFilterLabel");
			this.m_oFilterLabel.Name = "m_oFilterLabel";
			// 
			// DVQQSList
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.m_oFilterLabel);
			this.Controls.Add(this.m_oFilterCombo);
			this.Controls.Add(this.m_oDetailsButton);
			this.Controls.Add(this.m_oQQSListCtrl);
			this.Name = "DVQQSList";
			((System.ComponentModel.ISupportInitialize)(this.m_oQQSListCtrl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_oFilterCombo.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion

		#region Construction/Destruction
		
		// ===========================================================================
		public DVQQSList()
		{
			InitializeComponent();
			m_oQQSListCtrl.Caption = cs20.S20292;
			this.InitializeView();
		}

		/// <summary>
		/// The fields are set before InitializeComponent and InitializeView run. The parameterless
		/// constructor leaves project, host and type at their defaults.
		/// </summary>
		public DVQQSList(TabIDType eType, Project oPrj, IfcDetailViewHost oHost)
		{
			m_oProject = oPrj;
			m_eType = eType;
			m_oHost = oHost;
			InitializeComponent();
			m_oQQSListCtrl.Caption = cs20.S20292;
			this.InitializeView();
		}

		#endregion


		#region Properties
		
		// ===========================================================================
		public TabIDType ID
		{
			get
			{
				return m_eType;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Project WorkingProject
		{
			get
			{
				return m_oProject;
			}
			set
			{
				m_oProject = value;
			}
		}

		public IfcDetailViewHost Host
		{
			get { return m_oHost; }
			set { m_oHost = value; }
		}

		#endregion


		#region Presentation
		
		protected void InitializeView()
		{
			m_bInitializing = true;
			m_oQQSListCtrl.ColumnLayout = EFGridControl.ColumnLayoutType.QQS;
			m_oQQSListCtrl.ShowOnlyActiveFactors = true;
			m_oQQSListCtrl.PossibleTypes = new ArrayList(ComboBoxItems.CBIFactorTypes);

			m_oFilterCombo.Properties.Items.Clear();
			// The first entry carries FactorType.UNKNOWN and means no restriction, and UpdateList
			// maps it to the full PossibleTypes list. Its index is kept so that it becomes the
			// initial selection.
			int iIndex = m_oFilterCombo.Properties.Items.Add(new CYNOVIO_FactorComboBoxItem(cs20.S20306, FactorType.UNKNOWN)); 
			foreach (object oCBI in m_oQQSListCtrl.PossibleTypes)
			{
				m_oFilterCombo.Properties.Items.Add(oCBI);
			}
			m_oFilterCombo.SelectedIndex = iIndex;
			m_bInitializing = false;
			UpdateUI();
		}
		
		protected void UpdateUI()
		{
			try
			{
				Factor oFactor = m_oQQSListCtrl.FocusedRow as Factor;
				if (oFactor == null)
				{
					m_oDetailsButton.Enabled = false;
				}
				else
				{
					// A null WorkingProject throws here; the exception is only logged and the
					// button keeps its previous state.
					QQSRecord oQQSRecord = oFactor.QQSForPeriod(WorkingProject.CurrentPeriod);
					m_oDetailsButton.Enabled = (oQQSRecord != null);
				}
			}
			catch (Exception oEx)
			{
				WELVAVEX.Configuration.Log.LogException(oEx);
			}
		}

		protected void UpdateList()
		{
			try
			{
				CYNOVIO_FactorComboBoxItem oItem = m_oFilterCombo.SelectedItem as CYNOVIO_FactorComboBoxItem;
				// No selection and the UNKNOWN entry both allow every possible type. Any other
				// entry narrows the filter to that single type, built through FindByFactorTypes.
				if (oItem == null)
				{
					m_oQQSListCtrl.Filter = m_oQQSListCtrl.PossibleTypes;
				}
				else if (oItem.Type == FactorType.UNKNOWN)
				{
					m_oQQSListCtrl.Filter = m_oQQSListCtrl.PossibleTypes;
				}
				else
				{
					m_oQQSListCtrl.Filter = ComboBoxItems.FindByFactorTypes(new FactorType[] { oItem.Type });
				}
				m_oQQSListCtrl.UpdateFilter();
			}
			catch (Exception oEx)
			{
				WELVAVEX.Configuration.Log.LogException(oEx);
			}
		}
		#endregion


		#region IfcDetailView Members
		
		// ===========================================================================
		public int ShowData()
		{
			int iReturn = 0;

			// The grid gets the project before UpdateList rebuilds its rows. The widths read below
			// are the ones CanProceed stores under the same key, and the method always returns 0.
			m_oQQSListCtrl.CaptionColor = Config.Colors.FactorList;
			m_oQQSListCtrl.WorkingProject = this.WorkingProject;
			this.UpdateList();

			int[] aColumnWidth = Config.GetValueListI("grid-layout", DVHelper.GCID_QQSList);
			m_oQQSListCtrl.SetColumnsWidth(aColumnWidth);

			this.UpdateUI();
			return iReturn;
		}

		public bool CanProceed()
		{
			bool bReturn = true;

			// An open editor is validated only when a row is focused and the grid holds the focus.
			// A failed validation returns false and skips saving the widths.
			if (CYNOVIO_GridControl.InvalidRowHandle != m_oQQSListCtrl.FocusedRowHandle
				&& m_oQQSListCtrl.ContainsFocus
				&& m_oQQSListCtrl.IsEditing)
			{
				bReturn = m_oQQSListCtrl.ValidateEditor();
				if (bReturn)
				{
					m_oQQSListCtrl.CloseEditor(false);
				}
			}

			if (bReturn)
			{
				int[] aColumnWidth = m_oQQSListCtrl.GetColumnsWidth(-1);
				Config.PutValueListI("grid-layout", DVHelper.GCID_QQSList, aColumnWidth);
			}
			return bReturn;
		}

		public WorkingStatusType CanFinish(ref string rsMessageText)
		{
			WorkingStatusType eReturn = WorkingStatusType.UNDEF;
			if (WorkingProject != null)
			{
				// The result is FINISHED only when FactorsCompleteInPeriod passes for the four
				// listed factor types in the current period. Without a project the result stays
				// UNDEF and the message is left as passed in.
				if (WorkingProject.FactorsCompleteInPeriod(WorkingProject.CurrentPeriod, ref rsMessageText, FactorType.SK, FactorType.HK, FactorType.GP, FactorType.GE))
				{
					eReturn = WorkingStatusType.FINISHED;
				}
				else
				{
					eReturn = WorkingStatusType.UNFINISHED;
				}

				if (rsMessageText != null)
				{
					// Long messages are cut: a 700-character text keeps its first 512 characters,
					// followed by the cs20.S20309 text.
					if (rsMessageText.Length > 512)
					{
						rsMessageText = rsMessageText.Substring(0, 512) + cs20.S20309;
					}
				}
			}
			return eReturn;
		}
		
		public bool RollbackPossible()
		{
			return true;
		}
		
		/// <summary>
		/// Nothing in the data is undone; the list and the column widths are just reloaded through
		/// ShowData.
		/// </summary>
		public void Rollback()
		{
			this.ShowData();
		}
		#endregion


		#region Event Handling
		
		// ===========================================================================
		private void OnDetailsClick(object sender, EventArgs e)
		{
			try
			{
				// The details button, a double click and the Return key all run this handler.
				// Without a current period no dialog opens, and a null WorkingProject throws and
				// is only logged.
				if (WorkingProject.CurrentPeriod != null)
				{
					m_oQQSListCtrl.ShowDetails();
				}
			}
			catch (Exception oEx)
			{
				WELVAVEX.Configuration.Log.LogException(oEx);
			}
		}

		private void OnFocusRowChanged(CYNOVIO_GridControl sender)
		{
			this.UpdateUI();
		}

		private void OnFilterChanged(object sender, EventArgs e)
		{
			if (!m_bInitializing)
			{
				this.UpdateList();
				this.UpdateUI();
			}
		}

		private void OnReturnPressed(CYNOVIO_GridControl sender)
		{
			this.OnDetailsClick(sender, EventArgs.Empty);
		}
		#endregion
	}
	
	#endregion
}
