/*
 * Shows a protocol text in a read-only memo with one OK button. The text passed to the constructor
 * replaces the designer's empty RTF content, and the button's DialogResult of OK closes the form
 * without any code in its click handler.
 */
using System;
using System.ComponentModel;
using CYNOVIO.Data;
using CYNOVIO.Controls;
using System.Runtime.InteropServices;

namespace CYNOVIO.Views
{
	[ComVisible(true)]
	public class ProtocolDialog : CYNOVIO_Form
	{
		#region Private Member
		private IContainer components;
		private CYNOVIO_Button m_BtnOK;
		private CYNOVIO_Memo_WF m_oProtocolMemo;
		#endregion

		#region Constructor
		public ProtocolDialog()
        {
            InitializeComponent();
        }
		public ProtocolDialog(string sProtocol)
		{
			InitializeComponent();
			// The string is converted to FString by an explicit cast before it is put in the memo.
			m_oProtocolMemo.FText = (FString)sProtocol;
		}
		#endregion

		/// <summary>
		/// Left empty; closing comes from m_BtnOK.DialogResult being OK.
		/// </summary>
		private void OnOK(object sender, System.EventArgs e)
        {
        }

        #region Generated Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose(bool disposing)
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
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtocolDialog));
            CYNOVIO.Data.FString fString1 = new CYNOVIO.Data.FString();
            this.m_oProtocolMemo = new CYNOVIO.Controls.CYNOVIO_Memo_WF();
            this.m_BtnOK = new CYNOVIO.Controls.CYNOVIO_Button(this.components);
            this.SuspendLayout();
            // 
            // m_oProtocolMemo
            // 
            resources.ApplyResources(this.m_oProtocolMemo, "m_oProtocolMemo");
            this.m_oProtocolMemo.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("m_oProtocolMemo.Appearance.Font")));
            this.m_oProtocolMemo.Appearance.Options.UseFont = true;
            fString1.Formatted = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}" +
    "\r\n\\viewkind4\\uc1\\pard\\fs17\\par\r\n}\r\n";
            this.m_oProtocolMemo.FText = fString1;
            this.m_oProtocolMemo.Name = "m_oProtocolMemo";
            this.m_oProtocolMemo.ReadOnly = true;
            this.m_oProtocolMemo.ShowContextMenu = false;
            this.m_oProtocolMemo.ShowMemoEditMenu = false;
            this.m_oProtocolMemo.ShowToolTip = false;
            this.m_oProtocolMemo.TabStop = false;
            this.m_oProtocolMemo.ToolTip = null;
            // 
            // m_BtnOK
            // 
            resources.ApplyResources(this.m_BtnOK, "m_BtnOK");
            this.m_BtnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_BtnOK.Image = ((System.Drawing.Image)(resources.GetObject("m_BtnOK.Image")));
            this.m_BtnOK.Name = "m_BtnOK";
            this.m_BtnOK.Click += new System.EventHandler(this.OnOK);
            // 
            // ProtocolDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_oProtocolMemo);
            this.Controls.Add(this.m_BtnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "ProtocolDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
		#endregion
		#endregion
	}
}
