// Replacement for the program's missing control of this name: written from this project's callers.
namespace CYNOVIO.Controls
{
	using System.ComponentModel;

	[System.Runtime.InteropServices.ComVisible(true)]
	public class CYNOVIO_Form : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components = null;

		public CYNOVIO_Form()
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
			this.Name = "CYNOVIO_Form";
			this.ResumeLayout(false);
		}
	}
}
