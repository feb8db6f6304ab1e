// Replacement for the program's missing control of this name: written from this project's callers.
namespace CYNOVIO.Controls
{
	using System;
	using System.ComponentModel;

	// Validates its text on every change, in the pattern of CYNOVIO_ComboBox.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class CYNOVIO_DateEdit : DevExpress.XtraEditors.DateEdit
	{
		private System.ComponentModel.IContainer components = null;
		private IfcValidator m_oValidator = null;
		/// <summary>
		/// none until the first validation runs, and none again while no validator is set.
		/// </summary>
		private FieldValidateResultType m_eLastValidationResult = FieldValidateResultType.none;

		public CYNOVIO_DateEdit()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Name = "CYNOVIO_DateEdit";
			this.EditValueChanged += new System.EventHandler(this.OnEditValueChanged);
			this.EnabledChanged += new System.EventHandler(this.OnEditValueChanged);
			this.ResumeLayout(false);
		}

		[Browsable(false)]
		public IfcValidator Validator
		{
			get { return m_oValidator; }
			set
			{
				m_oValidator = value;
				// Setting a validator validates the current text at once; in the designer this is
				// skipped.
				if (!DesignMode) OnEditValueChanged(this, EventArgs.Empty);
			}
		}

		public FieldValidateResultType LastValidationResult
		{
			get { return m_eLastValidationResult; }
		}

		private void OnEditValueChanged(object poSender, EventArgs poEventArgs)
		{
			// Surrounding spaces are trimmed before the validator sees the text, and without a
			// validator the result is none.
			m_eLastValidationResult = Validator != null ? Validator.Validate(Text.Trim()) : FieldValidateResultType.none;
			// The helper applies the result to this control.
			CYNOVIO_ControlHelper.ValidateAction(this, m_eLastValidationResult);
		}
	}
}
