// Stand-in replacement for DevExpress XtraReports: written from this project's callers.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraReports
{
	/// <summary>
	/// Builds the preview from plain WinForms controls. The report walks its visible bands, and
	/// each band walks its visible controls. A subreport hands on to its source report. Each
	/// control adds a label, rich text box, picture box or grid to one top-down flow. DevExpress
	/// lays controls out on pages at their set positions, but this stub ignores Location and draws
	/// no pages.
	/// </summary>
	public interface IReport { }
}

namespace DevExpress.XtraReports.UI
{
	public class XRControl : Component
	{
		public bool Visible { get; set; } = true;
		public Point Location { get; set; }

		// Adds what this control shows to the preview's top-down flow.
		internal virtual void AddPreview(Control.ControlCollection target, int width) { }
	}

	public class XRControlCollection : Collection<XRControl> { }

	public class BandCollection : Collection<Band>
	{
		public void AddRange(Band[] bands)
		{
			foreach (Band b in bands) Add(b);
		}
	}

	public class Band : XRControl
	{
		public XRControlCollection Controls { get; } = new XRControlCollection();

		internal override void AddPreview(Control.ControlCollection target, int width)
		{
			foreach (XRControl c in Controls)
				if (c.Visible) c.AddPreview(target, width);
		}
	}

	public class DetailBand : Band { }

	public class DetailReportBand : Band
	{
		public BandCollection Bands { get; } = new BandCollection();

		internal override void AddPreview(Control.ControlCollection target, int width)
		{
			base.AddPreview(target, width);
			foreach (Band b in Bands)
				if (b.Visible) b.AddPreview(target, width);
		}
	}

	public class SubreportBase : XRControl
	{
		public XtraReport ReportSource { get; set; }

		internal override void AddPreview(Control.ControlCollection target, int width) => ReportSource?.AddPreview(target, width);
	}

	public class XRSubreport : SubreportBase { }

	public class XRRichText : XRControl
	{
		public string Rtf { get; set; }

		internal override void AddPreview(Control.ControlCollection target, int width)
		{
			if (string.IsNullOrEmpty(Rtf)) return;
			var box = new RichTextBox { ReadOnly = true, TabStop = false, BorderStyle = BorderStyle.None, ScrollBars = RichTextBoxScrollBars.None, BackColor = Color.White, Width = width, Height = 20 };
			box.Rtf = Rtf;
			// Grows the box to its text once it has a layout (ContentsResized does not come under Mono).
			box.HandleCreated += (s, e) => box.BeginInvoke((Action)(() =>
			{
				box.Select(box.TextLength, 0);
				int line = box.SelectionFont?.Height ?? box.Font.Height;
				box.Height = box.GetPositionFromCharIndex(Math.Max(0, box.TextLength - 1)).Y - box.GetPositionFromCharIndex(0).Y + 2 * line;
			}));
			target.Add(box);
		}
	}

	public class XRLabel : XRControl
	{
		public string Text { get; set; }

		internal Label CreateLabel(int width) => new Label { Text = Text, AutoSize = true, MaximumSize = new Size(width, 0) };

		internal override void AddPreview(Control.ControlCollection target, int width)
		{
			if (!string.IsNullOrEmpty(Text)) target.Add(CreateLabel(width));
		}
	}

	public class XRPictureBox : XRControl
	{
		public Image Image { get; set; }

		internal override void AddPreview(Control.ControlCollection target, int width)
		{
			if (Image == null) return;
			// Shrinks wide pictures to the page width, keeping their proportions.
			int w = Math.Min(width, Image.Width);
			target.Add(new PictureBox { Image = Image, SizeMode = PictureBoxSizeMode.Zoom, Size = new Size(w, Image.Height * w / Math.Max(1, Image.Width)) });
		}
	}

	public class XRTableCell : XRLabel
	{
		// A picture shown at the cell's right side, next to its text.
		public XRControlCollection Controls { get; } = new XRControlCollection();
	}

	public class XRTableRow : XRControl
	{
		public Collection<XRTableCell> Cells { get; } = new Collection<XRTableCell>();
	}

	public class XRTable : XRControl
	{
		public Collection<XRTableRow> Rows { get; } = new Collection<XRTableRow>();

		internal override void AddPreview(Control.ControlCollection target, int width)
		{
			int cols = 1;
			foreach (XRTableRow r in Rows) cols = Math.Max(cols, r.Cells.Count);
			var grid = new TableLayoutPanel { AutoSize = true, ColumnCount = cols, CellBorderStyle = TableLayoutPanelCellBorderStyle.Single };
			foreach (XRTableRow r in Rows)
				foreach (XRTableCell c in r.Cells)
				{
					// Every column gets an equal share of the width here, while DevExpress sizes
					// each cell by its own width.
					Label l = c.CreateLabel(width / cols);
					foreach (XRControl p in c.Controls)
						if (p is XRPictureBox pic && pic.Image != null)
						{
							l.Image = pic.Image;
							l.ImageAlign = ContentAlignment.MiddleRight;
							l.Padding = new Padding(0, 0, pic.Image.Width + 2, 0);
							l.MinimumSize = new Size(0, pic.Image.Height);
						}
					grid.Controls.Add(l);
				}
			target.Add(grid);
		}
	}

	public class XtraReport : Component, ISupportInitialize
	{
		public string Version { get; set; }
		public BandCollection Bands { get; } = new BandCollection();

		public void BeginInit() { }
		public void EndInit() { }

		internal void AddPreview(Control.ControlCollection target, int width)
		{
			foreach (Band b in Bands)
				if (b.Visible) b.AddPreview(target, width);
		}

		// Opens a window that shows the report's contents in band order; the caller may follow its FormClosed.
		public Form ShowPreview(IWin32Window owner)
		{
			var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, BackColor = Color.White, Padding = new Padding(24) };
			var form = new Form { Text = GetType().Name, Size = new Size(800, 900), StartPosition = FormStartPosition.CenterScreen };
			AddPreview(flow.Controls, 720);
			form.Controls.Add(flow);
			form.Show(owner);
			return form;
		}
	}
}
