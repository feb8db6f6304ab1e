/*
 * Button-edit control based on the DevExpress ButtonEdit, exposed to COM, with an empty designer
 * initialiser and the standard pattern for disposing designer components.
 */
namespace CYNOVIO.Controls
{
	using System.ComponentModel;

	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraEditors.Repository;

	[System.Runtime.InteropServices.ComVisible(true)]
	public class CYNOVIO_ButtonEdit : DevExpress.XtraEditors.ButtonEdit
	{
		private System.ComponentModel.IContainer components = null;

		public CYNOVIO_ButtonEdit()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null)
					components.Dispose();

			base.Dispose( disposing );
		}

		#region Designer generated code

		private void InitializeComponent()
		{
		}
		#endregion
	}
}
