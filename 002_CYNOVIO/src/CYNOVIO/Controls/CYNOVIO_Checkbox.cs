/*
 * Check box based on the DevExpress CheckEdit, exposed to COM, with one write-only property that
 * disables the box and clears its check mark in a single assignment.
 */
namespace CYNOVIO.Controls
{
	using System.ComponentModel;

	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraEditors.Repository;

	[System.Runtime.InteropServices.ComVisible(true)]
	public class CYNOVIO_Checkbox : DevExpress.XtraEditors.CheckEdit
	{
		private System.ComponentModel.IContainer components = null;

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

		private void InitializeComponent()
		{
		}
		#endregion

		public CYNOVIO_Checkbox()
		{
			InitializeComponent();
		}

		public CYNOVIO_Checkbox(IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		/// Write-only and hidden from the designer, so it is never serialised. Setting true clears
		/// the check mark before disabling, so a disabled box always reads unchecked. Setting false
		/// only re-enables and leaves the checked state as it was.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisableAndClear
		{
			set
			{
				if (value)
				{
					this.Checked = false;
					this.Enabled = false;
				}
				else 
				{
					this.Enabled = true;
				}
			}
		}

}
}
