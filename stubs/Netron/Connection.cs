// Stand-in replacement for the Netron graph library (Connection and its painters): written from this project's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Netron.GraphLib
{
	public enum ConnectionWeight { Thin, Medium, Fat }

	public class Connection : Entity
	{
		internal readonly List<BezierHandle> Bends = new List<BezierHandle>();
		internal readonly BezierHandle Start = new BezierHandle(), End = new BezierHandle();
		private string m_sPath = "Default";

		public Connection(Connector from, Connector to)
		{
			From = from;
			To = to;
			ConnectionPainter = new DefaultPainter(this);
		}

		public Connector From { get; }
		public Connector To { get; }
		public Color LineColor { get; set; } = Color.Black;
		public ConnectionWeight LineWeight { get; set; }
		public bool ShowLabel { get; set; } = true;
		public ConnectionPainter ConnectionPainter { get; private set; }

		// "Default" (straight), "Bezier" or "Rectangular"; anything else counts as "Default".
		public string LinePath
		{
			get { return m_sPath; }
			set
			{
				m_sPath = value == "Bezier" || value == "Rectangular" ? value : "Default";
				ConnectionPainter = m_sPath == "Bezier" ? new BezierPainter(this)
					: m_sPath == "Rectangular" ? (ConnectionPainter)new RectangularPainter(this) : new DefaultPainter(this);
				Invalidate();
			}
		}

		// Adds a bend point after the existing ones.
		public void AddConnectionPoint(PointF p)
		{
			Bends.Add(new BezierHandle(p));
			Invalidate();
		}

		// From centre, from outline, the bend points, to outline, to centre.
		public PointF[] GetConnectionPoints()
		{
			PointF a = Centre(From, Start), b = Centre(To, End);
			List<PointF> pts = new List<PointF> { a };
			pts.Add(Outline(From, Bends.Count > 0 ? Bends[0].CurrentPoint : b, Start));
			foreach (BezierHandle h in Bends) pts.Add(h.CurrentPoint);
			pts.Add(Outline(To, Bends.Count > 0 ? Bends[Bends.Count - 1].CurrentPoint : a, End));
			pts.Add(b);
			Start.CurrentPoint = pts[1];
			End.CurrentPoint = pts[pts.Count - 2];
			return pts.ToArray();
		}

		static PointF Centre(Connector c, BezierHandle h) => c?.BelongsTo != null ? c.BelongsTo.Center : h.CurrentPoint;
		static PointF Outline(Connector c, PointF toward, BezierHandle h) => c?.BelongsTo != null ? c.BelongsTo.BoundaryPoint(toward) : h.CurrentPoint;

		internal float PenWidth => LineWeight == ConnectionWeight.Fat ? 4 : LineWeight == ConnectionWeight.Medium ? 2 : 1;

		public override RectangleF Rectangle
		{
			get
			{
				using (GraphicsPath p = ConnectionPainter.GetPath())
					return p.GetBounds();
			}
		}

		public override bool Hit(PointF p)
		{
			using (GraphicsPath path = ConnectionPainter.GetPath())
			using (Pen pen = new Pen(Color.Black, PenWidth + 6))
				return path.IsOutlineVisible(p, pen);
		}

		public override void Paint(Graphics g)
		{
			ConnectionPainter.Paint(g);
		}
	}

	public abstract class ConnectionPainter
	{
		protected ConnectionPainter(Connection c) { Connection = c; }
		public Connection Connection { get; }

		// The line from outline to outline.
		public abstract GraphicsPath GetPath();

		public virtual void Paint(Graphics g)
		{
			Connection c = Connection;
			using (GraphicsPath path = GetPath())
			using (Pen pen = new Pen(c.LineColor, c.PenWidth))
			using (Brush brush = new SolidBrush(c.LineColor))
			{
				g.DrawPath(pen, path);
				path.Flatten();
				PointF[] pts = path.PathPoints;
				if (pts.Length < 2) return;
				// Arrow head at the "to" end.
				PointF tip = pts[pts.Length - 1], from = tip;
				for (int i = pts.Length - 2; i >= 0 && from == tip; i--) from = pts[i];
				float dx = tip.X - from.X, dy = tip.Y - from.Y, len = (float)Math.Sqrt(dx * dx + dy * dy);
				if (len > 0)
				{
					float s = 6 + 2 * c.PenWidth;
					dx /= len; dy /= len;
					g.FillPolygon(brush, new PointF[] { tip,
						new PointF(tip.X - dx * s - dy * s / 2, tip.Y - dy * s + dx * s / 2),
						new PointF(tip.X - dx * s + dy * s / 2, tip.Y - dy * s - dx * s / 2) });
				}
				if (!c.ShowLabel || string.IsNullOrEmpty(c.Text)) return;
				PointF m = pts[pts.Length / 2];
				if (pts.Length % 2 == 0) m = new PointF((m.X + pts[pts.Length / 2 - 1].X) / 2, (m.Y + pts[pts.Length / 2 - 1].Y) / 2);
				SizeF sz = Entity.Measure(c.Text, c.Font, 200);
				RectangleF r = new RectangleF(m.X - sz.Width / 2, m.Y - sz.Height / 2, sz.Width, sz.Height);
				using (Brush back = new SolidBrush(Color.FromArgb(200, Color.White)))
					g.FillRectangle(back, r);
				using (StringFormat f = new StringFormat { Alignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap })
					g.DrawString(c.Text, c.Font, brush, r, f);
			}
		}

		protected PointF[] Inner()
		{
			PointF[] p = Connection.GetConnectionPoints();
			PointF[] r = new PointF[p.Length - 2];
			Array.Copy(p, 1, r, 0, r.Length);
			return r;
		}
	}

	public class DefaultPainter : ConnectionPainter
	{
		public DefaultPainter(Connection c) : base(c) { }

		public override GraphicsPath GetPath()
		{
			GraphicsPath path = new GraphicsPath();
			path.AddLines(Inner());
			return path;
		}
	}

	// Horizontal, then vertical between each pair of points.
	public class RectangularPainter : ConnectionPainter
	{
		public RectangularPainter(Connection c) : base(c) { }

		public override GraphicsPath GetPath()
		{
			PointF[] p = Inner();
			List<PointF> pts = new List<PointF> { p[0] };
			for (int i = 1; i < p.Length; i++)
			{
				pts.Add(new PointF(p[i].X, p[i - 1].Y));
				pts.Add(p[i]);
			}
			GraphicsPath path = new GraphicsPath();
			path.AddLines(pts.ToArray());
			return path;
		}
	}

	public class Tangent
	{
		private bool m_bEnabled;
		internal BezierHandle Owner;

		public PointF CurrentPoint { get; set; }

		// Switching on a tangent that has no point yet puts it on its handle.
		public bool Enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (value && !m_bEnabled && CurrentPoint.IsEmpty && Owner != null) CurrentPoint = Owner.CurrentPoint;
				m_bEnabled = value;
			}
		}
	}

	public class BezierHandle
	{
		public BezierHandle() : this(PointF.Empty) { }

		public BezierHandle(PointF p)
		{
			CurrentPoint = p;
			Tangent1 = new Tangent { Owner = this };
			Tangent2 = new Tangent { Owner = this };
		}

		public PointF CurrentPoint { get; set; }
		// Control point on the incoming side (Tangent1) and on the outgoing side (Tangent2), in absolute coordinates.
		public Tangent Tangent1 { get; }
		public Tangent Tangent2 { get; }
	}

	public class BezierPainter : ConnectionPainter
	{
		public BezierPainter(Connection c) : base(c) { }

		// The start point, the bend points and the end point, in that order.
		public List<BezierHandle> Handles
		{
			get
			{
				Connection c = Connection;
				c.GetConnectionPoints();
				List<BezierHandle> h = new List<BezierHandle> { c.Start };
				h.AddRange(c.Bends);
				h.Add(c.End);
				return h;
			}
		}

		// The handle at (or within 3 pixels of) p, or null.
		public BezierHandle FindConnectionPointHandle(PointF p)
		{
			BezierHandle best = null;
			double dBest = 9;
			foreach (BezierHandle h in Handles)
			{
				double dx = h.CurrentPoint.X - p.X, dy = h.CurrentPoint.Y - p.Y, d = dx * dx + dy * dy;
				if (d <= dBest) { best = h; dBest = d; }
			}
			return best;
		}

		// Cubic segments between the handles; a tangent that is off follows the neighbouring points.
		public override GraphicsPath GetPath()
		{
			List<BezierHandle> h = Handles;
			int n = h.Count;
			PointF[] p = new PointF[n];
			for (int i = 0; i < n; i++) p[i] = h[i].CurrentPoint;
			GraphicsPath path = new GraphicsPath();
			for (int i = 0; i + 1 < n; i++)
				path.AddBezier(p[i], Control(h, p, i, 1), Control(h, p, i + 1, -1), p[i + 1]);
			return path;
		}

		static PointF Control(List<BezierHandle> h, PointF[] p, int i, int side)
		{
			Tangent t = side > 0 ? h[i].Tangent2 : h[i].Tangent1;
			if (t.Enabled) return t.CurrentPoint;
			PointF a = p[Math.Max(0, i - 1)], b = p[Math.Min(p.Length - 1, i + 1)];
			return new PointF(p[i].X + side * (b.X - a.X) / 6, p[i].Y + side * (b.Y - a.Y) / 6);
		}
	}
}
