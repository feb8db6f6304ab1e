// Stand-in replacement for DevExpress XtraRichEdit commands and their dialogs: written from this project's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Commands;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit.Commands
{
	/// <summary>
	/// Each command opens a small modal dialog on the control's Document and, on OK, writes the
	/// choice into the runs or paragraphs under the selection. DevExpress shows its own formatting
	/// forms for these commands, whereas this stub uses the standard WinForms FontDialog for fonts
	/// and a generated label-and-editor form for the rest.
	/// </summary>
	public class ShowFontFormCommand : Command
	{
		readonly RichEditControl m_oControl;
		public ShowFontFormCommand(RichEditControl control) { m_oControl = control; }
		public override void Execute() => FormatDialogs.Font(m_oControl.Document);
	}

	public class ShowParagraphFormCommand : Command
	{
		readonly RichEditControl m_oControl;
		public ShowParagraphFormCommand(RichEditControl control) { m_oControl = control; }
		public override void Execute() => FormatDialogs.Paragraph(m_oControl.Document);
	}

	public class ShowNumberingListFormCommand : Command
	{
		readonly RichEditControl m_oControl;
		public ShowNumberingListFormCommand(RichEditControl control) { m_oControl = control; }
		public override void Execute() => FormatDialogs.Numbering(m_oControl.Document);
	}

	public class ShowHyperlinkFormCommand : Command
	{
		readonly RichEditControl m_oControl;
		public ShowHyperlinkFormCommand(RichEditControl control) { m_oControl = control; }
		public override void Execute() => FormatDialogs.Hyperlink(m_oControl.Document);
	}
}

namespace DevExpress.XtraRichEdit
{
	// Each dialog reads the formatting at the start of Document.Selection and writes the choice to the whole selection.
	internal static class FormatDialogs
	{
		static CharFmt FormatAt(RtfModel m, int pos)
		{
			Para p = m.ParaAt(pos, out int x);
			int cum = 0;
			foreach (Run r in p.Runs)
			{
				cum += r.Text.Length;
				if (x < cum || (x == cum && x == p.Length)) return r.F;
			}
			return p.Mark;
		}

		public static void Font(Document d)
		{
			RtfModel m = d.Model;
			DocumentRange s = d.Selection;
			CharFmt f0 = FormatAt(m, s.Start.Pos);
			FontStyle st = (f0.B ? FontStyle.Bold : 0) | (f0.I ? FontStyle.Italic : 0) | (f0.U ? FontStyle.Underline : 0) | (f0.S ? FontStyle.Strikeout : 0);
			using (var dlg = new FontDialog { ShowColor = true, Font = new Font(f0.Font ?? "Arial", Math.Max(1, f0.Size) / 2f, st), Color = f0.Color.IsEmpty ? Color.Black : f0.Color })
			{
				if (dlg.ShowDialog() != DialogResult.OK) return;
				Font nf = dlg.Font;
				bool keepAuto = f0.Color.IsEmpty && dlg.Color.ToArgb() == Color.Black.ToArgb();
				foreach (Run r in m.Split(s.Start.Pos, s.Length))
				{
					r.F.Font = nf.Name;
					r.F.Size = (int)Math.Round(nf.SizeInPoints * 2);
					r.F.B = nf.Bold;
					r.F.I = nf.Italic;
					r.F.U = nf.Underline;
					r.F.S = nf.Strikeout;
					r.F.Color = keepAuto ? Color.Empty : dlg.Color;
				}
			}
		}

		static NumericUpDown Pt(int twips) =>
			new NumericUpDown { Minimum = -500, Maximum = 1000, DecimalPlaces = 1, Value = twips / 20m };

		static int Tw(NumericUpDown n) => (int)Math.Round(n.Value * 20);

		public static void Paragraph(Document d)
		{
			List<Para> paras = d.Model.ParasIn(d.Selection.Start.Pos, d.Selection.Length);
			ParaFmt f = paras[0].F;
			ComboBox align = Choice(new[] { "Left", "Center", "Right", "Justify" }, "lcrj".IndexOf(f.Align));
			NumericUpDown li = Pt(f.Li), ri = Pt(f.Ri), fi = Pt(f.Fi), sb = Pt(f.Sb), sa = Pt(f.Sa);
			if (!Ask("Paragraph", ("Alignment", align), ("Left indent (pt)", li), ("Right indent (pt)", ri),
				("First line (pt)", fi), ("Spacing before (pt)", sb), ("Spacing after (pt)", sa)))
				return;
			foreach (Para p in paras)
			{
				p.F.Align = "lcrj"[align.SelectedIndex];
				p.F.Li = Tw(li);
				p.F.Ri = Tw(ri);
				p.F.Fi = Tw(fi);
				p.F.Sb = Tw(sb);
				p.F.Sa = Tw(sa);
			}
		}

		public static void Numbering(Document d)
		{
			List<Para> paras = d.Model.ParasIn(d.Selection.Start.Pos, d.Selection.Length);
			ComboBox kind = Choice(new[] { "None", "Bullets", "Numbering" }, paras[0].F.List);
			if (!Ask("Bullets and Numbering", ("List", kind)))
				return;
			foreach (Para p in paras) p.F.List = kind.SelectedIndex;
		}

		public static void Hyperlink(Document d)
		{
			RtfModel m = d.Model;
			int pos = d.Selection.Start.Pos, len = d.Selection.Length;
			List<Run> runs = m.Split(pos, len);
			string old = string.Concat(runs.Select(r => r.Text));
			var text = new TextBox { Text = old };
			var url = new TextBox { Text = runs.Select(r => r.F.Link).FirstOrDefault(l => l != null) ?? "" };
			if (!Ask("Hyperlink", ("Text to display", text), ("Address", url)))
				return;
			string link = url.Text.Trim();
			if (len == 0)
			{
				string t = text.Text.Length > 0 ? text.Text : link;
				m.Insert(pos, t);
				runs = m.Split(pos, t.Length);
			}
			else if (text.Text.Length > 0 && text.Text != old)
			{
				runs[0].Text = text.Text;
				for (int k = 1; k < runs.Count; k++) runs[k].Text = "";
				runs.RemoveRange(1, runs.Count - 1);
			}
			foreach (Run r in runs)
			{
				r.F.Link = link.Length > 0 ? link : null;
				if (r.F.Link == null) continue;
				r.F.U = true;
				r.F.Color = Color.Blue;
			}
		}

		static ComboBox Choice(string[] items, int index)
		{
			var c = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
			c.Items.AddRange(items);
			c.SelectedIndex = Math.Max(0, index);
			return c;
		}

		static bool Ask(string title, params (string Label, Control Editor)[] rows)
		{
			using (var f = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent })
			{
				var t = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill, Padding = new Padding(8) };
				foreach (var row in rows)
				{
					t.Controls.Add(new Label { Text = row.Label, AutoSize = true, Anchor = AnchorStyles.Left });
					row.Editor.Width = 220;
					t.Controls.Add(row.Editor);
				}
				var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
				var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
				t.Controls.Add(ok);
				t.Controls.Add(cancel);
				f.Controls.Add(t);
				f.AcceptButton = ok;
				f.CancelButton = cancel;
				f.ClientSize = new Size(380, 30 * rows.Length + 56);
				return f.ShowDialog() == DialogResult.OK;
			}
		}
	}
}
