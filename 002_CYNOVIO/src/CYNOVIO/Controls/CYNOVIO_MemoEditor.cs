// Replacement for the program's missing dialog of this name: written from this project's callers.
namespace CYNOVIO.Controls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using CYNOVIO.Data;
	using WELVAVEX.Configuration;

	// The larger memo editor that CYNOVIO_Memo_WF opens. OK returns the text; Ctrl+S hands it back at once
	// through EvntCtrlSPressed and keeps the dialog open. Size and position are kept in Config.WndLayout.
	public class CYNOVIO_MemoEditor : CYNOVIO_Form
	{
		private static CYNOVIO_MemoEditor s_oInstance;
		private readonly CYNOVIO_MemoForEditor m_oMemo;
		private readonly CYNOVIO_Button m_oButtonOK;
		private FString m_sText;

		public event EventHandler EvntCtrlSPressed;

		public static CYNOVIO_MemoEditor Instance(bool bUseSpellChecking)
		{
			if (s_oInstance == null || s_oInstance.IsDisposed) s_oInstance = new CYNOVIO_MemoEditor();
			return s_oInstance;
		}

		private CYNOVIO_MemoEditor()
		{
			m_oMemo = new CYNOVIO_MemoForEditor { Dock = DockStyle.Fill, AcceptsTab = Config.Applic.AcceptTabsInMemo };
			m_oButtonOK = new CYNOVIO_Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right };
			var oButtonCancel = new CYNOVIO_Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right };
			var oBar = new Panel { Dock = DockStyle.Bottom, Height = 34 };
			oBar.Controls.Add(m_oButtonOK);
			oBar.Controls.Add(oButtonCancel);
			oButtonCancel.SetBounds(oBar.Width - 85, 6, 80, 24);
			m_oButtonOK.SetBounds(oBar.Width - 170, 6, 80, 24);
			Controls.Add(m_oMemo);
			Controls.Add(oBar);
			AcceptButton = m_oButtonOK;
			CancelButton = oButtonCancel;
			KeyPreview = true;
			ShowInTaskbar = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			Size = new Size(Config.WndLayout.MemoEditorWidth, Config.WndLayout.MemoEditorHeight);
		}

		public bool ReadOnly
		{
			set { m_oMemo.ReadOnly = value; }
		}

		public FString FTextValue
		{
			get { return m_oMemo.FText; }
			set { m_oMemo.FText = m_sText = value; }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Mono's rich text box drops the formatting it was given before its window was created
			m_oMemo.FText = m_sText;
			if (Config.WndLayout.MemoEditorOriginX != int.MinValue && Config.WndLayout.MemoEditorOriginY != int.MinValue)
				Location = new Point(Config.WndLayout.MemoEditorOriginX, Config.WndLayout.MemoEditorOriginY);
			if (Config.WndLayout.MemoEditorMaximised) WindowState = FormWindowState.Maximized;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			Config.WndLayout.MemoEditorMaximised = WindowState == FormWindowState.Maximized;
			Rectangle r = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
			Config.WndLayout.MemoEditorOriginX = r.X;
			Config.WndLayout.MemoEditorOriginY = r.Y;
			Config.WndLayout.MemoEditorWidth = r.Width;
			Config.WndLayout.MemoEditorHeight = r.Height;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyData == (Keys.Control | Keys.S))
			{
				e.Handled = e.SuppressKeyPress = true;
				EvntCtrlSPressed?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
