/*
 * Colour picker based on the DevExpress ColorEdit, exposed to COM. Both constructors install the
 * same sixteen-entry custom palette. It holds six fixed colours followed by ten Color.Empty slots.
 */
namespace CYNOVIO.Controls
{
	using System.Drawing;
	using System.ComponentModel;

	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraEditors.Repository;

	[System.Runtime.InteropServices.ComVisible(true)]
	public class CYNOVIO_ColorEdit : DevExpress.XtraEditors.ColorEdit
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

		public CYNOVIO_ColorEdit()
		{
			InitializeComponent();

			// The array length must stay 16: six fixed ARGB entries fill the first slots and ten
			// Color.Empty entries pad the rest. Adding a colour means replacing one of the Empty
			// entries rather than appending.
			Color[] aCmoboColors = new Color[16]{
													Color.FromArgb(230,255,230),
													Color.FromArgb(255,230,230),
													Color.FromArgb(230,230,255),
													Color.FromArgb(230,255,255),
													Color.FromArgb(255,230,255),
													Color.FromArgb(255,255,230),
													Color.Empty,Color.Empty,Color.Empty,Color.Empty,Color.Empty,Color.Empty,Color.Empty,Color.Empty,Color.Empty,Color.Empty
												};

			this.Properties.CustomColors = aCmoboColors;
		}

		/// <summary>
		/// Adds the control to the container first so the container owns its disposal. The palette
		/// below is a copy of the one in the default constructor, so a change to one must be made
		/// in both.
		/// </summary>
		public 	CYNOVIO_ColorEdit(IContainer container)
		{
			container.Add(this);
			InitializeComponent();

			Color[] aCmoboColors = new Color[16]{
													Color.FromArgb(230,255,230),
													Color.FromArgb(255,230,230),
													Color.FromArgb(230,230,255),
													Color.FromArgb(230,255,255),
													Color.FromArgb(255,230,255),
													Color.FromArgb(255,255,230),
													Color.Empty,Color.Empty,Color.Empty,Color.Empty,Color.Empty,Color.Empty,Color.Empty,Color.Empty,Color.Empty,Color.Empty
												};

			this.Properties.CustomColors = aCmoboColors;
		}

	}
}
