/*
 * Combo box based on the DevExpress ComboBoxEdit that stores CYNOVIO_ComboBoxItem entries and
 * selects or reads them by their Value. An optional validator is run on the trimmed text whenever
 * the edit value changes, the dropdown closes, the enabled state changes or a new validator is
 * assigned. The outcome is kept as LastValidationResult and handed to
 * CYNOVIO_ControlHelper.ValidateAction. DisableAndClear empties and disables the box in one step,
 * which also triggers validation through EnabledChanged.
 */
namespace CYNOVIO.Controls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;

	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;

	[System.Runtime.InteropServices.ComVisible(true)]
	public class CYNOVIO_ComboBox : DevExpress.XtraEditors.ComboBoxEdit
	{
		private		System.ComponentModel.IContainer	components = null;
		private		DevExpress.XtraEditors.Repository.RepositoryItemComboBox	fProperties;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code

		/// <summary>
		/// Validator used by OnEditValueChanged. While it is null, every validation yields
		/// FieldValidateResultType.none.
		/// </summary>
		private IfcValidator						m_oValidator = null;
		private FieldValidateResultType				m_eLastValidationResult = FieldValidateResultType.none;

		/// <summary>
		/// Wires EditValueChanged and EnabledChanged to the same validation handler, and CloseUp
		/// through OnCloseUp, so the stored validation result follows every text, selection or
		/// enabled-state change.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CYNOVIO_ComboBox));
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			this.fProperties = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			((System.ComponentModel.ISupportInitialize)(this.fProperties)).BeginInit();
			this.SuspendLayout();
			// 
			// fProperties
			// 
			this.fProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																									 new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("fProperties.Buttons"))), resources.GetString("fProperties.Buttons1"), ((int)(resources.GetObject("fProperties.Buttons2"))), ((bool)(resources.GetObject("fProperties.Buttons3"))), ((bool)(resources.GetObject("fProperties.Buttons4"))), ((bool)(resources.GetObject("fProperties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("fProperties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("fProperties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("fProperties.Buttons8"), resources.GetObject("fProperties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("fProperties.Buttons10"))), ((bool)(resources.GetObject("fProperties.Buttons11"))))});
			this.fProperties.Name = "fProperties";
			// 
			// CYNOVIO_ComboBox
			// 
			this.EditValueChanged += new System.EventHandler(this.OnEditValueChanged);
			this.CloseUp += new DevExpress.XtraEditors.Controls.CloseUpEventHandler(this.OnCloseUp);
			this.EnabledChanged += new System.EventHandler(this.OnEditValueChanged);
			((System.ComponentModel.ISupportInitialize)(this.fProperties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public CYNOVIO_ComboBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public 	CYNOVIO_ComboBox(IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}
		
		[System.ComponentModel.Browsable(false)]
		public IfcValidator Validator
		{
			get {return this.m_oValidator;}
			// Assigning a validator re-validates at once at run time, so LastValidationResult
			// matches the new validator without waiting for an edit. In design mode this step is
			// skipped.
			set
			{
				this.m_oValidator = value;
				if (!this.DesignMode) 
				{
					OnEditValueChanged(this,EventArgs.Empty);
				}
			}
		}

		public FieldValidateResultType LastValidationResult
		{
			get 
			{
				return this.m_eLastValidationResult;
			}
		}

		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public bool DisableAndClear
		{
			// Reads back as true whenever the control is disabled, whether or not it was cleared
			// through this property.
			get {return !this.Enabled;}

			set
			{
				// Selection and text are cleared before Enabled changes. The EnabledChanged
				// validation therefore sees the empty text.
				if (value)
				{
					this.SelectedItem = null;
					this.Text = "";
				}
				this.Enabled = !value;
			}
		}

		/// <summary>
		/// Resets the selection, then picks a fallback: the first item, or the last one when
		/// bLastValue is set. It then scans for an item whose Value equals oValue and selects it.
		/// Returns true only on a match. Example: with three items, bLastValue true and no match,
		/// index 2 stays selected and false is returned. Any exception is logged and leaves index 0
		/// selected. That includes an item that is not a CYNOVIO_ComboBoxItem, or one whose Value
		/// is null.
		/// </summary>
		public bool SetSelectedItem(object oValue,bool bLastValue = false)
		{
			bool bResult = false;
			try
			{
				this.SelectedIndex = -1;

				if (this.Properties.Items!=null)
				{
					if(this.Properties.Items.Count>0)
					{
						if (bLastValue)
						{
							this.SelectedIndex = this.Properties.Items.Count - 1;
						}
						else
						{
							this.SelectedIndex = 0;
						}
					}

					for (int iIndex=0;iIndex<this.Properties.Items.Count;iIndex++)
					{
						CYNOVIO_ComboBoxItem oComboBoxItem = (CYNOVIO_ComboBoxItem)this.Properties.Items[iIndex];
						if (oComboBoxItem!=null)
						{
							if (oComboBoxItem.Value.Equals(oValue))
							{
								this.SelectedIndex=iIndex;
								bResult = true;
								break;
							}
						}
					}
				}
			}
			catch(Exception oException)
			{
				WELVAVEX.Configuration.Log.LogException(oException);
				this.SelectedIndex = 0;
			}

			return bResult;
		}

		/// <summary>
		/// Returns the Value of the selected CYNOVIO_ComboBoxItem, or null when the list is empty
		/// or nothing is selected. A cast failure is logged and also yields null.
		/// </summary>
		public object GetSelectedItem()
		{
			object oResultValue = null;

			try
			{
				if (this.Properties.Items!=null)
				{
					if(this.Properties.Items.Count>0)
					{
						CYNOVIO_ComboBoxItem oCurrentSelection = (CYNOVIO_ComboBoxItem)this.SelectedItem;
						if (oCurrentSelection!=null)
						{
							oResultValue = oCurrentSelection.Value;
						}
					}
				}
			}
			catch(Exception oException)
			{
				WELVAVEX.Configuration.Log.LogException(oException);
			}

			return oResultValue;
		}

		#region event listeners

		/// <summary>
		/// Text is trimmed before validation, so leading or trailing spaces never affect the
		/// result. The result is stored before ValidateAction is called, so LastValidationResult is
		/// already current when that helper runs.
		/// </summary>
		private void OnEditValueChanged(object poSender,EventArgs poEventArgs)
		{
			FieldValidateResultType eResult = FieldValidateResultType.none;

			if (this.Validator!=null)
			{
				eResult = this.Validator.Validate(this.Text.Trim());
			}

			this.m_eLastValidationResult = eResult;
			CYNOVIO_ControlHelper.ValidateAction(this,eResult);
		}

		private void OnCloseUp(object sender,DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
		{
			OnEditValueChanged(sender,e);
		}

		#endregion
	}
}
