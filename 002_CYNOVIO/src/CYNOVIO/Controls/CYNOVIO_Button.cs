/*
 * Button based on the DevExpress simple button, exposed to COM, that adds nothing beyond a fixed
 * control name set during designer initialisation.
 */
namespace CYNOVIO.Controls
{
	using System.ComponentModel;

	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraEditors.Repository;

	[System.Runtime.InteropServices.ComVisible(true)]
	public class CYNOVIO_Button : DevExpress.XtraEditors.SimpleButton
	{
		private System.ComponentModel.IContainer components = null;

		public CYNOVIO_Button()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Registers the button with the given container before initialisation, so the container
		/// disposes it along with its other components.
		/// </summary>
		public 	CYNOVIO_Button(IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if( components != null ) components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated code

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CYNOVIO_Button
			// 
			this.Name = "CYNOVIO_Button";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
