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
	using WELVAVEX.Configuration;

	// A details dialog in the manner of DlgSessionDetails: one labelled editor per row, long texts in a
	// memo; the rows scroll where they don't fit on the screen. OK is enabled while no editor is red and
	// writes the edits back to the object.
	[System.Runtime.InteropServices.ComVisible(true)]
	public abstract class DlgDetailsBase : CYNOVIO_Form
	{
		private readonly List<Control[]> m_aRows = new List<Control[]>();
		private readonly HashSet<Control> m_aHidden = new HashSet<Control>();
		private readonly CYNOVIO_Button m_ButtonOK = new CYNOVIO_Button(), m_ButtonCancel = new CYNOVIO_Button();
		private readonly Panel m_oRowPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true }, m_oButtonBar = new Panel { Dock = DockStyle.Bottom, Height = 40 };
		private bool m_bLoading;

		protected DlgDetailsBase()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgDetailsBase));
			resources.ApplyResources(m_ButtonOK, "m_ButtonOK");
			resources.ApplyResources(m_ButtonCancel, "m_ButtonCancel");
			m_ButtonCancel.DialogResult = DialogResult.Cancel;
			m_ButtonOK.Click += OnButtonOKClick;
			m_oButtonBar.Controls.Add(m_ButtonOK);
			m_oButtonBar.Controls.Add(m_ButtonCancel);
			Controls.Add(m_oRowPanel);
			Controls.Add(m_oButtonBar);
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
			// no scroll bar while the rows are placed: it would narrow the editors before the dialog grows
			m_oRowPanel.AutoScrollPosition = Point.Empty;
			m_oRowPanel.AutoScroll = false;
			int y = 12;
			foreach (Control[] aRow in m_aRows)
			{
				bool bShow = !m_aHidden.Contains(aRow[1]);
				aRow[0].Visible = aRow[1].Visible = bShow;
				if (!bShow)
					continue;
				int iHeight = aRow[1] is CYNOVIO_Memo_WF ? 52 : 20;
				aRow[0].SetBounds(12, y + 3, 130, 18);
				aRow[1].SetBounds(150, y, ClientSize.Width - 162, iHeight);
				aRow[1].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				y += iHeight + 8;
			}
			ClientSize = new Size(ClientSize.Width, Math.Min(y, Screen.FromControl(this).WorkingArea.Height * 2 / 3) + m_oButtonBar.Height);
			m_ButtonOK.SetBounds(ClientSize.Width - 184, 8, 80, 24);
			m_ButtonCancel.SetBounds(ClientSize.Width - 92, 8, 80, 24);
			m_ButtonOK.Anchor = m_ButtonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			m_oRowPanel.AutoScroll = true;
			UpdateUI();
		}

		protected abstract void LoadData();
		protected abstract void SaveData();

		protected T AddRow<T>(string psLabel, T poEditor) where T : BaseEdit
		{
			poEditor.EditValueChanged += (s, e) => { if (!m_bLoading) UpdateUI(); };
			return AddRow(new CYNOVIO_Label { Text = psLabel }, poEditor);
		}

		private T AddRow<T>(CYNOVIO_Label poLabel, T poEditor) where T : Control
		{
			m_aRows.Add(new Control[] { poLabel, poEditor });
			m_oRowPanel.Controls.Add(poLabel);
			m_oRowPanel.Controls.Add(poEditor);
			return poEditor;
		}

		// A long text; the memo's menu opens the larger memo editor.
		protected CYNOVIO_Memo_WF AddMemo(string psLabel)
		{
			return AddRow(new CYNOVIO_Label { Text = psLabel }, new CYNOVIO_Memo_WF { AcceptsTab = Config.Applic.AcceptTabsInMemo, Font = Config.Applic.DefaultFontMemos });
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
