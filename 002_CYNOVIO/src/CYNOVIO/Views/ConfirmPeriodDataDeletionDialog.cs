/*
 * Asks the user to confirm deleting a project's period data, showing a resource message in a memo
 * with OK and Cancel buttons that close the form with the matching DialogResult. Save As lets the
 * user first export the project to a .wbp file through WbpExporter. The dialog itself deletes
 * nothing; the caller acts on the result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using DevExpress.XtraEditors;

using WELVAVEX.Configuration;

using CYNOVIO.Controls;
using CYNOVIO.Data;
using CYNOVIO.IMEX;


namespace CYNOVIO.Views
{
	[ComVisible(true)]
	public class ConfirmPeriodDataDeletionDialog : CYNOVIO_Form
	{
		// protected members
		#region
		protected Project m_oProject;
		#endregion

		private System.ComponentModel.IContainer components = null;

		private CYNOVIO_Button m_BtnCancel;
		private CYNOVIO_Button m_BtnOK;
		private CYNOVIO_Button m_oBtnSaveAs;
		private PictureBox pictureBox1;
		private CYNOVIO_Memo_WF m_oMemoEdit;
		
		public ConfirmPeriodDataDeletionDialog(Project oCurrentProject)
		{
			this.InitializeComponent();

			m_oMemoEdit.FText = (FString)cs20.S20017;
			
			m_oProject = oCurrentProject;
			// The check runs after InitializeComponent, so a null project throws ArgumentException
			// only once the controls have been built.
			if (m_oProject == null)
			{
				throw new ArgumentException("project must not be null");
			}

		}

		private void OnBtnSaveAsClick(object sender, EventArgs e)
		{
			string sFileName = null;

			System.Windows.Forms.SaveFileDialog oDialog = new System.Windows.Forms.SaveFileDialog();

			// A project without a file name opens the save dialog with no default folder or name.
			if (!string.IsNullOrEmpty(m_oProject.FileName))
			{
				// The default name is the resource prefix joined to the project's file name, in the
				// project's folder.
				oDialog.InitialDirectory = Path.GetDirectoryName(m_oProject.FileName);
				oDialog.FileName = cs20.S20027 + Path.GetFileName(m_oProject.FileName);
			}

			oDialog.Filter = cs20.S20028;
			oDialog.RestoreDirectory = true;
			oDialog.Title = cs20.S20029;

			if (oDialog.ShowDialog(this) == DialogResult.OK)
			{
				sFileName = oDialog.FileName;
				if (!string.IsNullOrEmpty(sFileName))
				{
					string extension = Path.GetExtension(sFileName);
					// A name without an extension gets one added, so "backup" is saved as
					// "backup.wbp".
					if (string.IsNullOrEmpty(extension))
					{
						sFileName += ".wbp";
					}
					else if (extension == ".")
					{
						sFileName += "wbp";
					}

					CYNOVIO.PluginDefs.IfcExport oWbp = new WbpExporter(); 
					if (oWbp != null)
					{
						// A negative export result shows an error message; the dialog stays open
						// and its result does not change.
						if (oWbp.Export(m_oProject, sFileName) < 0)
						{
							MBH.Error(cs20.S20032);
						}
					}
				}
			}
		}

		//-------------
		// dispose
		//-------------
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//-----------------------
		// Windows Form Designer
		//-----------------------
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmPeriodDataDeletionDialog));
			CYNOVIO.Data.FString fString1 = new CYNOVIO.Data.FString();
			this.m_BtnCancel = new CYNOVIO.Controls.CYNOVIO_Button();
			this.m_BtnOK = new CYNOVIO.Controls.CYNOVIO_Button();
			this.m_oBtnSaveAs = new CYNOVIO.Controls.CYNOVIO_Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.m_oMemoEdit = new CYNOVIO.Controls.CYNOVIO_Memo_WF();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// m_BtnCancel
			// 
			this.m_BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_BtnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_BtnCancel.Image")));
			resources.ApplyResources(this.m_BtnCancel, "m_BtnCancel");
			this.m_BtnCancel.Name = "m_BtnCancel";
			// 
			// m_BtnOK
			// 
			this.m_BtnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_BtnOK.Image = ((System.Drawing.Image)(resources.GetObject("m_BtnOK.Image")));
			resources.ApplyResources(this.m_BtnOK, "m_BtnOK");
			this.m_BtnOK.Name = "m_BtnOK";
			// 
			// m_oBtnSaveAs
			// 
			this.m_oBtnSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("m_oBtnSaveAs.Image")));
			resources.ApplyResources(this.m_oBtnSaveAs, "m_oBtnSaveAs");
			this.m_oBtnSaveAs.Name = "m_oBtnSaveAs";
			this.m_oBtnSaveAs.Click += new System.EventHandler(this.OnBtnSaveAsClick);
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// m_oMemoEdit
			// 
			resources.ApplyResources(this.m_oMemoEdit, "m_oMemoEdit");
			this.m_oMemoEdit.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("m_oMemoEdit.Appearance.BackColor")));
			this.m_oMemoEdit.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("m_oMemoEdit.Appearance.BorderColor")));
			this.m_oMemoEdit.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("m_oMemoEdit.Appearance.Font")));
			this.m_oMemoEdit.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("m_oMemoEdit.Appearance.ForeColor")));
			this.m_oMemoEdit.Appearance.Options.UseBackColor = true;
			this.m_oMemoEdit.Appearance.Options.UseBorderColor = true;
			this.m_oMemoEdit.Appearance.Options.UseFont = true;
			this.m_oMemoEdit.Appearance.Options.UseForeColor = true;
			fString1.Formatted = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;" +
				"}}\r\n\\viewkind4\\uc1\\pard\\fs17\\par\r\n}\r\n";
			this.m_oMemoEdit.FText = fString1;
			this.m_oMemoEdit.Name = "m_oMemoEdit";
			this.m_oMemoEdit.ShowContextMenu = false;
			this.m_oMemoEdit.ShowMemoEditMenu = false;
			this.m_oMemoEdit.ShowToolTip = false;
			this.m_oMemoEdit.TabStop = false;
			this.m_oMemoEdit.ToolTip = null;
			// 
			// ConfirmPeriodDataDeletionDialog
			// 
			this.AcceptButton = this.m_BtnOK;
			this.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("ConfirmPeriodDataDeletionDialog.Appearance.ForeColor")));
			this.Appearance.Options.UseForeColor = true;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.m_BtnCancel;
			this.Controls.Add(this.m_oMemoEdit);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.m_oBtnSaveAs);
			this.Controls.Add(this.m_BtnCancel);
			this.Controls.Add(this.m_BtnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "ConfirmPeriodDataDeletionDialog";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
