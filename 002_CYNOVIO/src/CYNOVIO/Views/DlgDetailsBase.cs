// Replacement for the common part of the program's missing details dialogs: written from this project's callers.
namespace CYNOVIO.Views
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using CYNOVIO.Controls;
	using DevExpress.XtraEditors;

	// A details dialog in the manner of DlgSessionDetails: one labelled editor per row; OK is enabled
	// while no editor is red and writes the edits back to the object.
	[System.Runtime.InteropServices.ComVisible(true)]
	public abstract class DlgDetailsBase : CYNOVIO_Form
	{
		private readonly List<Control[]> m_aRows = new List<Control[]>();
		private readonly HashSet<Control> m_aHidden = new HashSet<Control>();
		private readonly CYNOVIO_Button m_ButtonOK = new CYNOVIO_Button(), m_ButtonCancel = new CYNOVIO_Button();
		private bool m_bLoading;

		protected DlgDetailsBase()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgDetailsBase));
			resources.ApplyResources(m_ButtonOK, "m_ButtonOK");
			resources.ApplyResources(m_ButtonCancel, "m_ButtonCancel");
			m_ButtonCancel.DialogResult = DialogResult.Cancel;
			m_ButtonOK.Click += OnButtonOKClick;
			Controls.Add(m_ButtonOK);
			Controls.Add(m_ButtonCancel);
			AcceptButton = m_ButtonOK;
			CancelButton = m_ButtonCancel;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 100);
			Load += (s, e) => ShowData();
		}

		// Fills the editors from the object.
		public void ShowData()
		{
			m_bLoading = true;
			LoadData();
			m_bLoading = false;
			int y = 12;
			foreach (Control[] aRow in m_aRows)
			{
				bool bShow = !m_aHidden.Contains(aRow[1]);
				aRow[0].Visible = aRow[1].Visible = bShow;
				if (!bShow)
					continue;
				aRow[0].SetBounds(12, y + 3, 130, 18);
				aRow[1].SetBounds(150, y, ClientSize.Width - 162, 20);
				aRow[1].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				y += 28;
			}
			ClientSize = new Size(ClientSize.Width, y + 40);
			m_ButtonOK.SetBounds(ClientSize.Width - 184, y + 8, 80, 24);
			m_ButtonCancel.SetBounds(ClientSize.Width - 92, y + 8, 80, 24);
			m_ButtonOK.Anchor = m_ButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			UpdateUI();
		}

		protected abstract void LoadData();
		protected abstract void SaveData();

		protected T AddRow<T>(string psLabel, T poEditor) where T : BaseEdit
		{
			CYNOVIO_Label oLabel = new CYNOVIO_Label { Text = psLabel };
			poEditor.EditValueChanged += (s, e) => { if (!m_bLoading) UpdateUI(); };
			m_aRows.Add(new Control[] { oLabel, poEditor });
			Controls.Add(oLabel);
			Controls.Add(poEditor);
			return poEditor;
		}

		protected CYNOVIO_TextEdit AddText(string psLabel, IfcValidator poValidator)
		{
			CYNOVIO_TextEdit oEdit = AddRow(psLabel, new CYNOVIO_TextEdit());
			oEdit.Validator = poValidator;
			return oEdit;
		}

		// A hidden row leaves no gap.
		protected void ShowRow(Control poEditor, bool pbShow)
		{
			if (pbShow) m_aHidden.Remove(poEditor);
			else m_aHidden.Add(poEditor);
		}

		private void UpdateUI()
		{
			m_ButtonOK.Enabled = DVHelper.FindFirstRedControl(this) == null;
		}

		private void OnButtonOKClick(object sender, EventArgs e)
		{
			try
			{
				// Yellow entries keep the dialog open unless the user accepts them.
				if (DVHelper.ProceedYellowCheck(this, false))
				{
					SaveData();
					DialogResult = DialogResult.OK;
				}
				else
					DialogResult = DialogResult.None;
			}
			catch (Exception ex)
			{
				WELVAVEX.Configuration.Log.LogException(ex);
				DialogResult = DialogResult.Cancel;
			}
		}
	}
}
