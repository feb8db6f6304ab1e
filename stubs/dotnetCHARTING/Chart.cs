// Stand-in replacement for the dotnetCHARTING.WinForms chart control: written from this project's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace dotnetCHARTING.WinForms
{
	// Draws its series with System.Drawing: grouped columns or bars, lines, markers and bubbles, with axes, axis
	// markers, annotations, a title and legend boxes. Series named "Empty" or "Annotation" are placeholders: they
	// count for the axis ranges and the bubble scale but are never drawn nor listed (annotations are drawn).
	public class Chart : Control, ISupportInitialize
	{
		internal class Item { public string Text; public bool Icon; public SeriesType Kind; public ElementMarkerType Marker; public int Size, Sort; public Color Color, TextColor; }

		const int Gap = 8;
		static readonly Color[] palette = { Color.SteelBlue, Color.DarkOrange, Color.ForestGreen, Color.Firebrick, Color.MediumPurple, Color.Goldenrod, Color.Teal, Color.SlateGray };
		readonly List<KeyValuePair<RectangleF, string>> tips = new List<KeyValuePair<RectangleF, string>>();
		ToolTip tip;
		string tipText;

		public Chart()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			FileManager = new FileManager(this);
		}

		public Background Background { get; set; } = new Background(Color.White);
		public ChartArea ChartArea { get; set; } = new ChartArea();
		public Element DefaultElement => ChartArea.DefaultElement;
		// Type for series whose Type is Default.
		public Series DefaultSeries { get; set; } = new Series();
		public ChartType Type { get; set; }
		public Shadow DefaultShadow { get; set; } = new Shadow();
		public List<LegendBox> ExtraLegendBoxes { get; } = new List<LegendBox>();
		public LegendBox LegendBox => ChartArea.LegendBox;
		public Box TitleBox => ChartArea.TitleBox;
		public Axis XAxis => ChartArea.XAxis;
		public Axis YAxis => ChartArea.YAxis;
		public Label NoDataLabel { get; set; } = new Label();
		public SeriesCollection SeriesCollection { get; set; } = new SeriesCollection();
		public string Title { get; set; }
		public string ToolTipTemplate { get; set; }
		// Diameter in pixels of the bubble with the largest BubbleSize; the others scale to it.
		public int MaximumBubbleSize { get; set; } = 40;
		public ImageFormat ImageFormat { get; set; }
		public string TempDirectory { get; set; }
		public FileManager FileManager { get; }
		// Resolution a bitmap of the chart is drawn for: it has Dpi / 96 times the control's pixel size.
		public int Dpi { get; set; } = 96;

		public void BeginInit() { }
		public void EndInit() { Invalidate(); }
		public void RefreshChart() { Invalidate(); }

		// Lays out and draws the chart off-screen at the control's size (the parent's when docked to fill it), times Dpi / 96.
		public Bitmap GetChartBitmap()
		{
			Size sz = Dock == DockStyle.Fill && Parent != null ? Parent.ClientSize : Size;
			var bmp = new Bitmap(Math.Max(1, sz.Width * Dpi / 96), Math.Max(1, sz.Height * Dpi / 96));
			using (var g = Graphics.FromImage(bmp)) Render(g, bmp.Size);
			return bmp;
		}

		// PNG, or for ImageFormat.SVG an SVG document holding the PNG.
		public Stream GetChartStream()
		{
			var ms = new MemoryStream();
			using (var b = GetChartBitmap())
			{
				if (ImageFormat != ImageFormat.SVG) b.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
				else
				{
					var png = new MemoryStream();
					b.Save(png, System.Drawing.Imaging.ImageFormat.Png);
					var w = new StreamWriter(ms, new UTF8Encoding(false));
					w.Write("<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" width=\"{0}\" height=\"{1}\"><image width=\"{0}\" height=\"{1}\" xlink:href=\"data:image/png;base64,{2}\"/></svg>",
						b.Width, b.Height, Convert.ToBase64String(png.ToArray()));
					w.Flush();
				}
			}
			ms.Position = 0;
			return ms;
		}

		protected override void OnPaint(PaintEventArgs e) { Render(e.Graphics, ClientSize); }

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			string t = tips.LastOrDefault(h => h.Key.Contains(e.Location)).Value;
			if (t == tipText) return;
			tipText = t;
			if (tip == null) tip = new ToolTip();
			tip.SetToolTip(this, t);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) tip?.Dispose();
			base.Dispose(disposing);
		}

		#region layout and drawing

		static bool Placeholder(Series s) => s.Name == "Empty" || s.Name == "Annotation";

		SeriesType TypeOf(Series s)
		{
			var t = s.Type != SeriesType.Default ? s.Type : DefaultSeries.Type;
			return t == SeriesType.Default || t == SeriesType.Area ? SeriesType.Column : t == SeriesType.Shape ? SeriesType.Marker : t;
		}

		// First value that is set, from the element, its series' DefaultElement or the chart's DefaultElement.
		T Pick<T>(Element e, Series s, Func<Element, T> f, Func<T, bool> set)
		{
			foreach (var x in new[] { e, s.DefaultElement, DefaultElement })
				if (x != null && set(f(x))) return f(x);
			return default(T);
		}

		Color ColorOf(Element e, Series s, int si)
		{
			Color c = Pick(e, s, x => x.Color, x => !x.IsEmpty);
			if (c.IsEmpty) c = palette[si % palette.Length];
			int t = Math.Max(0, Math.Min(100, Pick(e, s, x => x.Transparency, x => x != 0)));
			return Color.FromArgb(c.A * (100 - t) / 100, c);
		}

		void Render(Graphics g, Size size)
		{
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			tips.Clear();
			Font font = ChartArea.Label.Font ?? Font;
			Fill(g, Background.Color, new RectangleF(PointF.Empty, size));
			var r = new Rectangle(4, 4, size.Width - 8, size.Height - 8);
			if (TitleBox.Visible && !string.IsNullOrEmpty(Title))
			{
				Font tf = TitleBox.Label.Font ?? font;
				var tr = new Rectangle(r.X, r.Y, r.Width, tf.Height + 8);
				DrawBox(g, TitleBox, tr);
				Str(g, Title, tf, TitleBox.Label.Color, Rectangle.Inflate(tr, -4, 0), TitleBox.Label.Alignment, StringAlignment.Center);
				Cut(ref r, 'T', tr.Height + 4);
			}
			LegendBox.items = MainItems(LegendBox);
			Place(g, LegendBox, font, ref r, size, true);
			foreach (var lb in ExtraLegendBoxes)
			{
				lb.items = lb.ExtraEntries.Where(e => e.Visible).Select(e => ItemOf(lb, e, e.Name)).OrderBy(i => i.Sort).ToList();
				Place(g, lb, font, ref r, size, false);
			}
			if (SeriesCollection.Sum(s => s?.Elements.Count ?? 0) == 0)
			{
				ChartArea.rect = r;
				Str(g, NoDataLabel.Text, font, NoDataLabel.Color, r, StringAlignment.Center, StringAlignment.Center);
			}
			else DrawPlot(g, r, font);
			DrawLegend(g, LegendBox, font);
			foreach (var lb in ExtraLegendBoxes) DrawLegend(g, lb, font);
		}

		void DrawPlot(Graphics g, Rectangle r, Font font)
		{
			var all = SeriesCollection.Where(s => s != null).ToList();
			var data = all.Where(s => !Placeholder(s)).ToList();
			var bars = data.Where(s => TypeOf(s) == SeriesType.Column).ToList();
			bool xy = all.Any(s => TypeOf(s) == SeriesType.Bubble || TypeOf(s) == SeriesType.Marker);
			bool horiz = !xy && Type == ChartType.ComboHorizontal;
			bool named = data.Any(s => s.Elements.Any(e => !string.IsNullOrEmpty(e?.Name)));
			Axis va = horiz ? XAxis : YAxis, ca = horiz ? YAxis : XAxis;
			var els = all.SelectMany(s => s.Elements).Where(e => e != null).ToList();

			// Categories: element names in order of appearance; without names each column series is a group
			// whose elements are the columns; lines without names use the element index.
			var cats = new List<string>();
			int nb = 1;
			XAxis.cat = YAxis.cat = false;
			if (xy)
			{
				Range(XAxis, els.Select(e => e.XValue), false, r.Width);
				Range(YAxis, els.Select(e => e.YValue), false, r.Height);
			}
			else
			{
				ca.cat = true;
				Range(va, els.Select(e => e.YValue), true, horiz ? r.Width : r.Height);
				if (named)
				{
					foreach (var e in data.SelectMany(s => s.Elements))
						if (e != null && !cats.Contains(e.Name ?? "")) cats.Add(e.Name ?? "");
					nb = Math.Max(1, bars.Count);
				}
				else if (bars.Count > 0)
				{
					cats.AddRange(bars.Select(s => s.Name ?? ""));
					nb = Math.Max(1, bars.Max(s => s.Elements.Count));
				}
				else
					for (int i = 0, n = data.Select(s => s.Elements.Count).DefaultIfEmpty(0).Max(); i < n; i++) cats.Add((i + 1).ToString());
			}

			// Margins for tick labels and axis titles.
			Font xf = XAxis.DefaultTick.Label.Font ?? font, yf = YAxis.DefaultTick.Label.Font ?? font;
			Font xt = XAxis.Label.Font ?? font, yt = YAxis.Label.Font ?? font;
			int ylw = !Shows(YAxis) ? 0 : YAxis.cat ? Math.Min(r.Width / 3, MaxW(g, cats, yf)) : MaxW(g, Ticks(YAxis).Select(Fmt), yf);
			int left = 4 + (ylw > 0 ? ylw + 4 + YAxis.DefaultTick.Line.Length : 0) + (string.IsNullOrEmpty(YAxis.Label.Text) ? 0 : yt.Height + 4);
			int bottom = 4 + (Shows(XAxis) ? xf.Height + 4 + XAxis.DefaultTick.Line.Length : 0) + (string.IsNullOrEmpty(XAxis.Label.Text) ? 0 : xt.Height + 4);
			var plot = new Rectangle(r.X + left, r.Y + 6, Math.Max(1, r.Width - left - 12), Math.Max(1, r.Height - bottom - 6));
			ChartArea.rect = plot;
			XAxis.p0 = plot.Left; XAxis.p1 = plot.Right; YAxis.p0 = plot.Bottom; YAxis.p1 = plot.Top;
			float pitch = cats.Count > 0 ? (ca.p1 - ca.p0) / cats.Count : 0, sg = pitch < 0 ? -1 : 1;

			Fill(g, ChartArea.Background.Color, plot);
			foreach (var a in new[] { XAxis, YAxis })
			{
				bool x = a == XAxis;
				Font f = x ? xf : yf;
				int tl = a.DefaultTick.Line.Length;
				Color lc = a.DefaultTick.Label.Color;
				using (var grid = a.ShowGrid ? P(a.DefaultTick.GridLine) : null)
				using (var tick = a.ClearValues ? null : P(a.DefaultTick.Line))
				{
					if (a.cat)
						for (int i = 0; i <= cats.Count; i++)
						{
							float p = a.p0 + pitch * i;
							if (i > 0 && i < cats.Count) Seg(g, grid, x, p, x ? plot.Top : plot.Left, x ? plot.Bottom : plot.Right);
							Seg(g, tick, x, p, x ? plot.Bottom : plot.Left - tl, x ? plot.Bottom + tl : plot.Left);
							if (i == cats.Count || !Shows(a)) continue;
							float c = p + pitch / 2, ap = Math.Abs(pitch);
							if (x) Str(g, cats[i], f, lc, new RectangleF(c - ap / 2, plot.Bottom + tl + 2, ap, f.Height + 2), StringAlignment.Center, StringAlignment.Near);
							else Str(g, cats[i], f, lc, new RectangleF(plot.Left - tl - 3 - ylw, c - ap / 2, ylw, ap), StringAlignment.Far, StringAlignment.Center);
						}
					else
					{
						foreach (double v in Ticks(a))
						{
							float p = a.Map(v);
							Seg(g, grid, x, p, x ? plot.Top : plot.Left, x ? plot.Bottom : plot.Right);
							Seg(g, tick, x, p, x ? plot.Bottom : plot.Left - tl, x ? plot.Bottom + tl : plot.Left);
							if (!Shows(a)) continue;
							if (x) Str(g, Fmt(v), f, lc, new RectangleF(p - 60, plot.Bottom + tl + 2, 120, f.Height + 2), StringAlignment.Center, StringAlignment.Near);
							else Str(g, Fmt(v), f, lc, new RectangleF(plot.Left - tl - 3 - ylw, p - f.Height / 2f - 1, ylw, f.Height + 2), StringAlignment.Far, StringAlignment.Center);
						}
						if (a.ZeroTick != null && a.lo < 0 && a.hi > 0)
							using (var z = P(a.ZeroTick.GridLine)) Seg(g, z, x, a.Map(0), x ? plot.Top : plot.Left, x ? plot.Bottom : plot.Right);
					}
				}
				foreach (var m in a.cat ? new List<AxisMarker>() : a.Markers)
					using (var p = P(m.Line))
					{
						float v = a.Map(m.Value);
						Seg(g, p, x, v, x ? plot.Top : plot.Left, x ? plot.Bottom : plot.Right);
						if (p != null) Str(g, m.Name, font, m.Line.Color, x ? new RectangleF(v + 2, plot.Top, plot.Right - v, font.Height) : new RectangleF(plot.Left + 2, v - font.Height, plot.Width, font.Height), StringAlignment.Near, StringAlignment.Near);
					}
			}
			if (!string.IsNullOrEmpty(XAxis.Label.Text))
				Str(g, XAxis.Label.Text, xt, XAxis.Label.Color, new RectangleF(plot.Left, r.Bottom - xt.Height - 2, plot.Width, xt.Height + 2), StringAlignment.Center, StringAlignment.Near);
			if (!string.IsNullOrEmpty(YAxis.Label.Text))
			{
				var st = g.Save();
				g.TranslateTransform(r.X, plot.Top + plot.Height / 2f);
				g.RotateTransform(-90);
				Str(g, YAxis.Label.Text, yt, YAxis.Label.Color, new RectangleF(-plot.Height / 2f, 0, plot.Height, yt.Height + 2), StringAlignment.Center, StringAlignment.Near);
				g.Restore(st);
			}

			bool Pos(Element e, int k, int bi, out PointF pt, out float c)
			{
				c = 0;
				if (xy)
				{
					pt = new PointF(XAxis.Map(e.XValue), YAxis.Map(e.YValue));
					return true;
				}
				int ci = named ? cats.IndexOf(e.Name ?? "") : bi >= 0 ? bi : k;
				c = ca.p0 + pitch * (ci + 0.5f);
				float vp = va.Map(e.YValue);
				pt = horiz ? new PointF(vp, c) : new PointF(c, vp);
				return ci >= 0 && ci < cats.Count;
			}

			g.SetClip(plot);
			float ap2 = Math.Abs(pitch);
			float slot = ca.StaticColumnWidth > 0 ? Math.Min((float)ca.StaticColumnWidth, ap2) : ap2 * (100 - ca.SpacingPercentage) / 100f, bw = slot / nb;
			float vbase = xy ? 0 : va.Map(Math.Max(va.lo, Math.Min(va.hi, 0)));
			double maxBs = all.Where(s => TypeOf(s) == SeriesType.Bubble).SelectMany(s => s.Elements).Where(e => e != null).Select(e => e.BubbleSize).DefaultIfEmpty(0).Max();
			var labels = new List<Action>();
			for (int si = 0; si < all.Count; si++)
			{
				var s = all[si];
				var t = TypeOf(s);
				bool draw = !Placeholder(s);
				int bi = t == SeriesType.Column ? bars.IndexOf(s) : -1;
				Color sc = ColorOf(null, s, si);
				if (draw && t == SeriesType.Line)
				{
					var pts = new List<PointF>();
					for (int k = 0; k < s.Elements.Count; k++)
						if (s.Elements[k] != null && Pos(s.Elements[k], k, -1, out PointF pt, out _)) pts.Add(pt);
					if (pts.Count > 1)
						using (var p = new Pen(sc, 2)) g.DrawLines(p, pts.ToArray());
				}
				for (int k = 0; k < s.Elements.Count; k++)
				{
					var e = s.Elements[k];
					if (e == null || !Pos(e, k, bi, out PointF pt, out float c)) continue;
					Color col = ColorOf(e, s, si);
					var m = Pick(e, s, x => x.marker, x => x != null && x.Type != ElementMarkerType.None);
					RectangleF b;
					if (!xy && t == SeriesType.Column)
					{
						float a0 = c - sg * slot / 2 + sg * (named ? bi : k) * bw, a1 = a0 + sg * bw;
						float v0 = vbase, v1 = horiz ? pt.X : pt.Y;
						b = horiz ? RectangleF.FromLTRB(Math.Min(v0, v1), Math.Min(a0, a1), Math.Max(v0, v1), Math.Max(a0, a1))
							: RectangleF.FromLTRB(Math.Min(a0, a1), Math.Min(v0, v1), Math.Max(a0, a1), Math.Max(v0, v1));
						if (draw && b.Width > 0 && b.Height > 0)
						{
							Fill(g, col, b);
							using (var p = new Pen(Dark(col))) g.DrawRectangle(p, b.X, b.Y, b.Width, b.Height);
						}
					}
					else if (t == SeriesType.Bubble)
					{
						float d = maxBs > 0 ? (float)(e.BubbleSize / maxBs * MaximumBubbleSize) : 0;
						b = new RectangleF(pt.X - d / 2, pt.Y - d / 2, d, d);
						if (draw && d > 0 && col.A > 0)
						{
							using (var br = new SolidBrush(col)) g.FillEllipse(br, b);
							using (var p = new Pen(Dark(col))) g.DrawEllipse(p, b);
						}
						if (!e.ForceMarker) m = null;
					}
					else
					{
						if (m == null && t == SeriesType.Marker) m = new ElementMarker(ElementMarkerType.Circle, 8, Color.Empty);
						float ms = m?.Size ?? 6;
						b = new RectangleF(pt.X - ms / 2, pt.Y - ms / 2, ms, ms);
					}
					if (draw && m != null) DrawMarker(g, m.Type, pt, m.Size, m.Color.IsEmpty ? col : m.Color);
					if (draw && !string.IsNullOrEmpty(e.ToolTip)) tips.Add(new KeyValuePair<RectangleF, string>(b, e.ToolTip));
					if (draw && (Pick(e, s, x => x.show, x => x.HasValue) ?? false))
					{
						string txt = e.SmartLabel?.Text ?? Fmt(e.YValue);
						var al = Pick(e, s, x => x.SmartLabel?.Alignment ?? LabelAlignment.Auto, x => x != LabelAlignment.Auto);
						Font lf = Pick(e, s, x => x.SmartLabel?.Font, x => x != null) ?? font;
						Color lc = e.SmartLabel?.Color ?? Color.Black;
						int kind = xy || t != SeriesType.Column ? 0 : horiz ? 2 : 1;
						labels.Add(() => DrawLabel(g, txt, lf, lc, b, al, kind));
					}
					if (e.Annotation != null)
					{
						var an = e.Annotation;
						labels.Add(() => DrawAnnotation(g, an, pt, plot, font));
					}
				}
			}
			labels.ForEach(a => a());
			g.ResetClip();
			using (var p = P(ChartArea.Line)) if (p != null) g.DrawRectangle(p, plot);
			using (var p = P(XAxis.Line)) Seg(g, p, false, plot.Bottom, plot.Left, plot.Right);
			using (var p = P(YAxis.Line)) Seg(g, p, true, plot.Left, plot.Top, plot.Bottom);
		}

		static void DrawLabel(Graphics g, string s, Font f, Color c, RectangleF a, LabelAlignment al, int kind)
		{
			if (c.A == 0 || string.IsNullOrEmpty(s)) return;
			SizeF z = g.MeasureString(s, f);
			float cx = a.X + a.Width / 2 - z.Width / 2, cy = a.Y + a.Height / 2 - z.Height / 2;
			PointF p;
			if (al == LabelAlignment.Center) p = new PointF(cx, cy);
			else if (kind == 2) p = new PointF(al == LabelAlignment.Bottom ? a.Left + 2 : a.Right + 2, cy);
			else if (kind == 1 && al == LabelAlignment.Bottom)
			{
				if (z.Width > a.Width + 2)
				{
					// Too wide for the column: written upwards from its foot.
					var st = g.Save();
					g.TranslateTransform(a.X + a.Width / 2 - z.Height / 2, a.Bottom - 2);
					g.RotateTransform(-90);
					using (var br = new SolidBrush(c)) g.DrawString(s, f, br, 0, 0);
					g.Restore(st);
					return;
				}
				p = new PointF(cx, a.Bottom - z.Height - 1);
			}
			else if (kind == 0 && al == LabelAlignment.Bottom) p = new PointF(cx, a.Bottom);
			else if (kind == 0 && al == LabelAlignment.Left) p = new PointF(a.Left - z.Width, cy);
			else if (kind == 0 && al == LabelAlignment.Right) p = new PointF(a.Right, cy);
			else p = new PointF(cx, a.Top - z.Height);
			using (var br = new SolidBrush(c)) g.DrawString(s, f, br, p);
		}

		static void DrawAnnotation(Graphics g, Annotation an, PointF p, Rectangle plot, Font font)
		{
			Font f = an.Label.Font ?? font;
			SizeF z = g.MeasureString(an.Label.Text ?? "", f);
			float w = z.Width + 6, h = z.Height + 4;
			string o = an.Orientation.ToString();
			float x = o.Contains("Left") ? p.X - w : o.Contains("Right") ? p.X : p.X - w / 2;
			float y = o.StartsWith("Top") ? p.Y - h : o.StartsWith("Bottom") ? p.Y : p.Y - h / 2;
			var b = new RectangleF(Math.Max(plot.Left, Math.Min(x, plot.Right - w)), Math.Max(plot.Top, Math.Min(y, plot.Bottom - h)), w, h);
			DrawBox(g, an, b);
			Str(g, an.Label.Text, f, an.Label.Color, b, StringAlignment.Center, StringAlignment.Center);
		}

		static void DrawMarker(Graphics g, ElementMarkerType type, PointF c, float size, Color color)
		{
			if (color.A == 0) return;
			float h = size / 2;
			using (var br = new SolidBrush(color))
				switch (type)
				{
					case ElementMarkerType.Box:
					case ElementMarkerType.Square:
						g.FillRectangle(br, c.X - h, c.Y - h, size, size);
						break;
					case ElementMarkerType.Circle:
						g.FillEllipse(br, c.X - h, c.Y - h, size, size);
						break;
					case ElementMarkerType.Cross:
						using (var p = new Pen(color, Math.Max(1.5f, size / 4)))
						{
							g.DrawLine(p, c.X - h, c.Y - h, c.X + h, c.Y + h);
							g.DrawLine(p, c.X - h, c.Y + h, c.X + h, c.Y - h);
						}
						break;
					case ElementMarkerType.FivePointStar:
						var pts = new PointF[10];
						for (int i = 0; i < 10; i++)
						{
							double a = Math.PI * i / 5 - Math.PI / 2, rr = i % 2 == 0 ? h : h * 0.4;
							pts[i] = new PointF(c.X + (float)(rr * Math.Cos(a)), c.Y + (float)(rr * Math.Sin(a)));
						}
						g.FillPolygon(br, pts);
						break;
				}
		}

		#endregion

		#region legends

		List<Item> MainItems(LegendBox lb)
		{
			var list = new List<Item>();
			for (int si = 0; si < SeriesCollection.Count; si++)
			{
				var s = SeriesCollection[si];
				if (s == null || Placeholder(s) || !s.LegendEntry.Visible) continue;
				var it = ItemOf(lb, s.LegendEntry, s.LegendEntry.Name ?? s.Name);
				if (s.LegendEntry.SeriesType == SeriesType.Default)
				{
					var t = TypeOf(s);
					var m = s.DefaultElement.marker;
					it.Kind = t;
					it.Marker = m != null && m.Type != ElementMarkerType.None ? m.Type : t == SeriesType.Line ? ElementMarkerType.None : ElementMarkerType.Circle;
					it.Size = m?.Size ?? 10;
					it.Color = ColorOf(null, s, si);
				}
				list.Add(it);
			}
			list.AddRange(lb.ExtraEntries.Where(e => e.Visible).Select(e => ItemOf(lb, e, e.Name)));
			foreach (var m in XAxis.Markers.Concat(YAxis.Markers).Distinct())
				if (m.LegendEntry.Visible && !string.IsNullOrEmpty(m.Name) && m.Line != null)
				{
					var it = ItemOf(lb, m.LegendEntry, m.Name);
					it.Kind = SeriesType.Line;
					it.Marker = ElementMarkerType.None;
					it.Color = m.Line.Color;
					list.Add(it);
				}
			return list.OrderBy(i => i.Sort).ToList();
		}

		static Item ItemOf(LegendBox lb, LegendEntry e, string name)
		{
			Color c = !e.Marker.Color.IsEmpty ? e.Marker.Color : e.Background != null && !e.Background.Color.IsEmpty ? e.Background.Color : Color.Gray;
			var it = new Item { Kind = e.SeriesType, Marker = e.Marker.Type, Size = e.Marker.Size, Color = c, TextColor = e.LabelStyle.Color, Sort = e.SortOrder };
			it.Text = Expand(lb.Template ?? "%Icon %Name %Value", e, name, out it.Icon);
			return it;
		}

		// One pass over the template, so substituted text (which may hold '%') is not scanned again.
		static string Expand(string tpl, LegendEntry e, string name, out bool icon)
		{
			var sb = new StringBuilder();
			icon = false;
			for (int i = 0; i < tpl.Length; i++)
			{
				int j = i + 1;
				while (tpl[i] == '%' && j < tpl.Length && char.IsLetterOrDigit(tpl[j])) j++;
				if (j == i + 1) { sb.Append(tpl[i]); continue; }
				string key = tpl.Substring(i + 1, j - i - 1);
				i = j - 1;
				if (Eq(key, "Icon")) icon = true;
				else sb.Append(Eq(key, "Name") ? name : Eq(key, "Value") ? e.Value : e.CustomAttributes[key]);
			}
			return sb.ToString().Trim();
		}

		static bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

		// Entries fill equal-width columns top to bottom. A box placed at a point or at the side gets as many
		// rows as its height allows, so it only gets narrower as it gets taller; one column is always
		// narrower than the chart. A box at the top or bottom gets as many columns as its width allows.
		void Place(Graphics g, LegendBox lb, Font font, ref Rectangle r, Size size, bool main)
		{
			lb.rect = Rectangle.Empty;
			if (!lb.Visible || lb.items.Count == 0) return;
			char edge;
			int align = 1;
			Point at = lb.Position?.At ?? Point.Empty;
			if (lb.Position?.At != null) edge = 'A';
			else if (main)
			{
				var p = lb.Position?.Place ?? LegendBoxPosition.Top;
				edge = p == LegendBoxPosition.Top ? 'T' : p == LegendBoxPosition.Left ? 'L' : p == LegendBoxPosition.Bottom || p == LegendBoxPosition.ChartAreaBottomRight ? 'B' : 'R';
				if (p == LegendBoxPosition.ChartAreaBottomRight) align = 2;
			}
			else
			{
				if (lb.Orientation == Orientation.None) return;
				string n = lb.Orientation.ToString();
				edge = n.StartsWith("Top") ? 'T' : n == "Left" ? 'L' : n == "Right" ? 'R' : 'B';
				align = n.EndsWith("Left") ? 0 : n.EndsWith("Right") ? 2 : 1;
			}
			Font f = lb.Label.Font ?? font;
			int pad = lb.Padding, n2 = lb.items.Count;
			lb.rh = Math.Max(f.Height, lb.items.Max(i => i.Icon ? i.Size : 0)) + 2;
			lb.iw = lb.items.Any(i => i.Icon) ? lb.rh * 3 / 2 + 2 : 0;
			int cw = lb.items.Max(i => lb.iw + (int)Math.Ceiling(g.MeasureString(i.Text, f).Width));
			lb.cw = Math.Max(1, Math.Min(cw, size.Width - 2 * pad - 2));
			bool byHeight = edge == 'A' || edge == 'L' || edge == 'R';
			int limit = edge == 'A' ? size.Height - at.Y : byHeight ? r.Height : r.Width;
			int cols = byHeight ? Ceil(n2, Math.Max(1, (limit - 2 * pad) / lb.rh)) : Math.Max(1, Math.Min(n2, (limit - 2 * pad + Gap) / (lb.cw + Gap)));
			lb.rows = Ceil(n2, cols);
			lb.cols = Ceil(n2, lb.rows);
			int w = 2 * pad + lb.cols * lb.cw + (lb.cols - 1) * Gap, h = 2 * pad + lb.rows * lb.rh;
			if (edge == 'A') lb.rect = new Rectangle(at.X, at.Y, w, h);
			else if (edge == 'T' || edge == 'B')
			{
				int x = align == 0 ? r.X : align == 2 ? r.Right - w : r.X + (r.Width - w) / 2;
				lb.rect = new Rectangle(x, edge == 'T' ? r.Y : r.Bottom - h, w, h);
				Cut(ref r, edge, h + 4);
			}
			else
			{
				lb.rect = new Rectangle(edge == 'L' ? r.X : r.Right - w, r.Y + Math.Max(0, (r.Height - h) / 2), w, h);
				Cut(ref r, edge, w + 4);
			}
		}

		void DrawLegend(Graphics g, LegendBox lb, Font font)
		{
			if (lb.rect.IsEmpty) return;
			DrawBox(g, lb, lb.rect);
			Font f = lb.Label.Font ?? font;
			for (int k = 0; k < lb.items.Count; k++)
			{
				var it = lb.items[k];
				float x = lb.rect.X + lb.Padding + k / lb.rows * (lb.cw + Gap), y = lb.rect.Y + lb.Padding + k % lb.rows * lb.rh;
				if (it.Icon) DrawIcon(g, it, new RectangleF(x, y, lb.iw - 2, lb.rh));
				Str(g, it.Text, f, it.TextColor, new RectangleF(x + lb.iw, y, lb.cw - lb.iw, lb.rh), StringAlignment.Near, StringAlignment.Center);
			}
		}

		static void DrawIcon(Graphics g, Item it, RectangleF cell)
		{
			if (it.Color.A == 0) return;
			var c = new PointF(cell.X + cell.Width / 2, cell.Y + cell.Height / 2);
			float s = Math.Min(it.Size > 0 ? it.Size : 10, cell.Height - 2);
			switch (it.Kind)
			{
				case SeriesType.Line:
					using (var p = new Pen(it.Color, 2)) g.DrawLine(p, cell.Left, c.Y, cell.Right, c.Y);
					DrawMarker(g, it.Marker, c, s, it.Color);
					break;
				case SeriesType.Bubble:
				case SeriesType.Marker:
				case SeriesType.Shape:
					DrawMarker(g, it.Marker, c, s, it.Color);
					break;
				default:
					Fill(g, it.Color, new RectangleF(c.X - s / 2, c.Y - s / 2, s, s));
					break;
			}
		}

		#endregion

		#region helpers

		static void Range(Axis a, IEnumerable<double> vals, bool zero, float len)
		{
			double lo = double.MaxValue, hi = double.MinValue;
			foreach (var v in vals)
				if (!double.IsNaN(v) && !double.IsInfinity(v)) { lo = Math.Min(lo, v); hi = Math.Max(hi, v); }
			if (lo > hi) lo = hi = 0;
			if (zero) { lo = Math.Min(lo, 0); hi = Math.Max(hi, 0); }
			else { double pd = (hi - lo) * 0.05; lo -= pd; hi += pd; }
			bool fixLo = !double.IsNaN(a.Minimum), fixHi = !double.IsNaN(a.Maximum);
			if (fixLo) lo = a.Minimum;
			if (fixHi) hi = a.Maximum;
			if (hi - lo < 1e-9) { if (fixHi) lo = hi - 1; else hi = lo + 1; }
			a.step = a.Interval > 0 && (hi - lo) / a.Interval <= 500 ? a.Interval : Nice((hi - lo) / Math.Max(2, len / 50));
			if (!fixLo) lo = Math.Floor(lo / a.step + 1e-9) * a.step;
			if (!fixHi) hi = Math.Ceiling(hi / a.step - 1e-9) * a.step;
			a.lo = lo;
			a.hi = hi;
		}

		static double Nice(double raw)
		{
			double m = Math.Pow(10, Math.Floor(Math.Log10(raw))), f = raw / m;
			return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * m;
		}

		static IEnumerable<double> Ticks(Axis a)
		{
			double first = Math.Ceiling(a.lo / a.step - 1e-9) * a.step;
			int n = (int)Math.Floor((a.hi - first) / a.step + 1e-9);
			for (int i = 0; i <= n; i++) yield return first + i * a.step;
		}

		static string Fmt(double v) => (Math.Round(v, 10) + 0.0).ToString("G10");
		static int Ceil(int a, int b) => (a + b - 1) / b;
		static bool Shows(Axis a) => !a.ClearValues && a.DefaultTick.Label.Color.A > 0;
		static int MaxW(Graphics g, IEnumerable<string> s, Font f) => (int)Math.Ceiling(s.Select(x => g.MeasureString(x ?? "", f).Width).DefaultIfEmpty(0).Max());
		static Color Dark(Color c) => Color.FromArgb(c.A, c.R * 7 / 10, c.G * 7 / 10, c.B * 7 / 10);
		static Pen P(Line l) => l == null || l.Color.A == 0 ? null : new Pen(l.Color, Math.Max(1, l.Width)) { DashStyle = l.DashStyle };

		static void Seg(Graphics g, Pen p, bool vertical, float pos, float a, float b)
		{
			if (p == null) return;
			if (vertical) g.DrawLine(p, pos, a, pos, b);
			else g.DrawLine(p, a, pos, b, pos);
		}

		static void Fill(Graphics g, Color c, RectangleF r)
		{
			if (c.A > 0) using (var b = new SolidBrush(c)) g.FillRectangle(b, r);
		}

		static void DrawBox(Graphics g, Box bx, RectangleF r)
		{
			Fill(g, bx.Background.Color, r);
			using (var p = P(bx.Line)) if (p != null) g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
		}

		static void Cut(ref Rectangle r, char edge, int d)
		{
			if (edge == 'T') r.Y += d;
			if (edge == 'T' || edge == 'B') r.Height -= d;
			if (edge == 'L') r.X += d;
			if (edge == 'L' || edge == 'R') r.Width -= d;
		}

		static void Str(Graphics g, string s, Font f, Color c, RectangleF r, StringAlignment h, StringAlignment v)
		{
			if (string.IsNullOrEmpty(s) || c.A == 0 || r.Width <= 0) return;
			using (var br = new SolidBrush(c))
			using (var sf = new StringFormat(StringFormatFlags.NoWrap) { Alignment = h, LineAlignment = v, Trimming = StringTrimming.EllipsisCharacter })
				g.DrawString(s, f, br, r, sf);
		}

		#endregion
	}
}
