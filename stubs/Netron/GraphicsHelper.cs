// Stand-in replacement for the Netron graph library (GraphicsHelper, IPaintable): written from this project's callers.
using System;
using System.Drawing;

namespace Netron.GraphLib
{
	public static class GraphicsHelper
	{
		public static int MakeInt32(double d)
		{
			if (double.IsNaN(d)) return 0;
			return (int)Math.Round(Math.Max(int.MinValue, Math.Min(int.MaxValue, d)));
		}

		// Lightens c toward white by the fraction f (0 keeps c, 1 gives white).
		public static Color ChangeColor(Color c, float f)
		{
			f = Math.Max(0f, Math.Min(1f, f));
			return Color.FromArgb(c.A, c.R + MakeInt32((255 - c.R) * f), c.G + MakeInt32((255 - c.G) * f), c.B + MakeInt32((255 - c.B) * f));
		}
	}
}

namespace Netron.GraphLib.Interfaces
{
	public interface IPaintable
	{
		void Paint(Graphics g);
	}
}
