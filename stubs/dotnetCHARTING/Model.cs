// Stand-in replacement for the dotnetCHARTING.WinForms chart library (data and style classes): written from this project's callers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace dotnetCHARTING.WinForms
{
	public enum ElementMarkerType { None, Box, Circle, Cross, FivePointStar, Square }
	// Default: take Chart.DefaultSeries.Type (and Column when that is Default too).
	public enum SeriesType { Default, Column, Line, Marker, Bubble, Area, Shape }
	// ComboHorizontal turns column series into horizontal bars (values on XAxis, categories on YAxis).
	public enum ChartType { Combo, ComboHorizontal }
	public enum LabelAlignment { Auto, Top, Center, Bottom, Left, Right }
	public enum LegendBoxPosition { Top, Bottom, Left, Right, RightMiddle, ChartAreaBottomRight }
	public enum BoxCorner { Square, Cut, Round, Curve }
	public enum TimeInterval { Day, DayOfMonth, Days, Hours, Minutes, Month, Year, Years }
	public enum ImageFormat { BMP, JPEG, PNG32, TIFF, SVG, PDF }
	public enum Orientation { Top, Bottom, Left, Right, TopLeft, TopRight, BottomLeft, BottomRight, None, NA }

	public class Background
	{
		public Background() { }
		public Background(Color color) { Color = color; }
		public Color Color { get; set; }
	}

	// Color.Empty (or any fully transparent colour) means "not drawn".
	public class Line
	{
		public Line() { }
		public Line(Color color, int width, DashStyle style) { Color = color; Width = width; DashStyle = style; }
		public Color Color { get; set; } = Color.Gray;
		public int Length { get; set; } = 3;
		public int Width { get; set; } = 1;
		public DashStyle DashStyle { get; set; }
	}

	public class Label
	{
		public Color Color { get; set; } = Color.Black;
		public Font Font { get; set; }
		public StringAlignment Alignment { get; set; }
		public StringAlignment LineAlignment { get; set; }
		public string Text { get; set; }
	}

	public class Shadow
	{
		public Color Color { get; set; }
		public int Depth { get; set; }
		public bool Visible { get; set; }
	}

	public class BoxHeaderOptions
	{
		public Background Background { get; set; } = new Background();
		public Label Label { get; set; } = new Label();
		public Line Line { get; set; } = new Line();
		public Shadow Shadow { get; set; } = new Shadow();
	}

	public class Box
	{
		public Background Background { get; set; } = new Background(Color.White);
		public BoxHeaderOptions Header { get; set; } = new BoxHeaderOptions();
		public Line InteriorLine { get; set; } = new Line();
		public Label Label { get; set; } = new Label();
		public Line Line { get; set; } = new Line();
		public Shadow Shadow { get; set; } = new Shadow();
		public bool Visible { get; set; } = true;
		public void ClearColors() { Background.Color = Line.Color = InteriorLine.Color = Color.Empty; }
	}

	// A legend box sits at a pixel point or at a named place.
	public class Position
	{
		internal Point? At;
		internal LegendBoxPosition Place;
		public static implicit operator Position(Point p) => new Position { At = p };
		public static implicit operator Position(LegendBoxPosition p) => new Position { Place = p };
	}

	public class SmartLabel
	{
		public string Text { get; set; }
		public LabelAlignment Alignment { get; set; }
		public List<LabelAlignment> AlignmentSecondary { get; } = new List<LabelAlignment>();
		public bool DynamicDisplay { get; set; } = true;
		public Font Font { get; set; }
		public Color Color { get; set; } = Color.Black;
	}

	public class SubValue
	{
		public Line Line { get; set; } = new Line();
		public bool Visible { get; set; }
	}

	public class ElementMarker
	{
		public ElementMarker() { }
		public ElementMarker(ElementMarkerType type, int size, Color color) { Type = type; Size = size; Color = color; }
		public ElementMarkerType Type { get; set; }
		public int Size { get; set; } = 8;
		public Color Color { get; set; }
	}

	// Unset values (Empty colour, Transparency 0, no ShowValue/Marker, Auto alignment) come from the
	// series' DefaultElement, then from Chart.DefaultElement.
	public class Element
	{
		internal bool? show;
		internal ElementMarker marker;
		LegendEntry legend;
		SubValue sub;

		public Element() { }
		public Element(string name, double yValue) { Name = name; YValue = yValue; }
		public string Name { get; set; }
		public double XValue { get; set; }
		public double YValue { get; set; }
		public double BubbleSize { get; set; }
		public bool ShowValue { get => show ?? false; set => show = value; }
		// 0..100, 100 = invisible.
		public int Transparency { get; set; }
		public Color Color { get; set; }
		public string ToolTip { get; set; }
		public SmartLabel SmartLabel { get; set; } = new SmartLabel();
		public bool ForceMarker { get; set; }
		public ElementMarker Marker { get => marker ?? (marker = new ElementMarker()); set => marker = value; }
		public Annotation Annotation { get; set; }
		public LegendEntry LegendEntry { get => legend ?? (legend = new LegendEntry()); set => legend = value; }
		public SubValue DefaultSubValue { get => sub ?? (sub = new SubValue()); set => sub = value; }
	}

	public class Series
	{
		public Series() { }
		public Series(string name) { Name = name; }
		public Series(string name, Element[] elements) : this(name) { Elements.AddRange(elements); }
		public string Name { get; set; }
		public SeriesType Type { get; set; }
		public Element DefaultElement { get; set; } = new Element();
		public LegendEntry LegendEntry { get; set; } = new LegendEntry();
		public int Position { get; set; }
		public List<Element> Elements { get; } = new List<Element>();
		public void AddElements(params Element[] elements) { Elements.AddRange(elements); }
	}

	public class SeriesCollection : List<Series>
	{
		public void Add(params Series[] series) { AddRange(series); }
		public void Add(SeriesCollection series) { AddRange(series); }
	}

	public class LegendEntry
	{
		public LegendEntry() { }
		public LegendEntry(string name, string value) { Name = name; Value = value; }
		public LegendEntry(string name, string value, Background background) : this(name, value) { Background = background; }
		public string Name { get; set; }
		public string Value { get; set; }
		public int SortOrder { get; set; }
		public bool Visible { get; set; } = true;
		public SeriesType SeriesType { get; set; }
		public ElementMarker Marker { get; set; } = new ElementMarker();
		public Label LabelStyle { get; set; } = new Label();
		// Keys are case-insensitive, as the template tokens.
		public NameValueCollection CustomAttributes { get; } = new NameValueCollection();
		public Line DividerLine { get; set; } = new Line();
		public Background Background { get; set; } = new Background();
	}

	public class LegendBox : Box
	{
		internal Rectangle rect;
		internal List<Chart.Item> items;
		internal int cols, rows, cw, rh, iw;

		public BoxCorner CornerBottomRight { get; set; }
		public LegendEntry DefaultEntry { get; set; } = new LegendEntry();
		public LegendEntry HeaderEntry { get; set; } = new LegendEntry();
		public int Padding { get; set; } = 4;
		// Main legend: where it sits. Extra legend boxes: only a Point counts, else Orientation places them.
		public Position Position { get; set; } = LegendBoxPosition.Top;
		public Orientation Orientation { get; set; } = Orientation.Bottom;
		// Tokens %Icon, %Name, %Value and %Key for CustomAttributes[Key], case-insensitive. Null: "%Icon %Name %Value".
		public string Template { get; set; }
		public List<LegendEntry> ExtraEntries { get; } = new List<LegendEntry>();
		public StringAlignment[] ColumnAlignments { get; set; }
		// The box as laid out by the last rendering.
		public Rectangle GetRectangle() => rect;
	}

	public class AxisMarker
	{
		public AxisMarker(string name, Line line, double value) { Name = name; Line = line; Value = value; }
		public string Name { get; set; }
		public Line Line { get; set; }
		public double Value { get; set; }
		public LegendEntry LegendEntry { get; set; } = new LegendEntry();
	}

	// Text box at its element's point, on the Orientation side of it, kept inside the plot area.
	public class Annotation : Box
	{
		public Annotation(string text) { Label.Text = text; }
		public bool DynamicSize { get; set; } = true;
		public Orientation Orientation { get; set; } = Orientation.Top;
	}

	public class AxisTick
	{
		public Line GridLine { get; set; } = new Line { Color = Color.LightGray };
		public Line Line { get; set; } = new Line();
		public Label Label { get; set; } = new Label();
	}

	public class TimeIntervalAdvanced
	{
		public DateTime Start { get; set; }
		public TimeInterval Unit { get; set; }
	}

	public class Axis
	{
		internal double lo, hi, step;
		internal float p0, p1;
		internal bool cat;

		public bool ClearValues { get; set; }
		public AxisTick DefaultTick { get; set; } = new AxisTick();
		public AxisTick ZeroTick { get; set; } = new AxisTick();
		public Line Line { get; set; } = new Line();
		// Axis title.
		public Label Label { get; set; } = new Label();
		public TimeIntervalAdvanced MinorTimeIntervalAdvanced { get; set; } = new TimeIntervalAdvanced();
		public TimeIntervalAdvanced TimeIntervalAdvanced { get; set; } = new TimeIntervalAdvanced();
		// 0 = automatic.
		public double Interval { get; set; }
		// NaN = automatic.
		public double Minimum { get; set; } = double.NaN;
		public double Maximum { get; set; } = double.NaN;
		public List<AxisMarker> Markers { get; } = new List<AxisMarker>();
		public bool ShowGrid { get; set; }
		// Part of the category axis left as gaps between the category slots.
		public int SpacingPercentage { get; } = 30;
		// Pixel width of one category slot (all bars of the category); 0 = automatic.
		public double StaticColumnWidth { get; set; }

		internal float Map(double v) => (float)(p0 + (v - lo) / (hi - lo) * (p1 - p0));
	}

	public class ChartArea : Box
	{
		internal Rectangle rect;

		public ChartArea() { Background.Color = Color.FromArgb(232, 235, 238); }
		public BoxCorner CornerTopLeft { get; set; }
		public Element DefaultElement { get; set; } = new Element();
		// The plot area as laid out by the last rendering.
		public Rectangle GetRectangle() => rect;
		public LegendBox LegendBox { get; set; } = new LegendBox();
		public DateTime StartDateOfYear { get; set; }
		public Box TitleBox { get; set; } = new Box();
		public Axis XAxis { get; set; } = new Axis();
		public Axis YAxis { get; set; } = new Axis();
	}

	// Writes TempDirectory\FileName.ext, the extension by Chart.ImageFormat. Returns the path, null on failure.
	public class FileManager
	{
		static readonly string[] ext = { "bmp", "jpg", "png", "tif", "svg", "png" };
		readonly Chart chart;

		internal FileManager(Chart c) { chart = c; }
		public string FileName { get; set; }
		public int FileQuality { get; set; } = 100;

		string Target() => Path.Combine(chart.TempDirectory ?? "", FileName + "." + ext[(int)chart.ImageFormat]);

		public string SaveImage(Bitmap bmp, bool b)
		{
			try
			{
				string f = Target();
				switch (chart.ImageFormat)
				{
					case ImageFormat.JPEG:
						var enc = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == System.Drawing.Imaging.ImageFormat.Jpeg.Guid);
						var ps = new EncoderParameters(1);
						ps.Param[0] = new EncoderParameter(Encoder.Quality, (long)FileQuality);
						bmp.Save(f, enc, ps);
						break;
					case ImageFormat.BMP: bmp.Save(f, System.Drawing.Imaging.ImageFormat.Bmp); break;
					case ImageFormat.TIFF: bmp.Save(f, System.Drawing.Imaging.ImageFormat.Tiff); break;
					default: bmp.Save(f, System.Drawing.Imaging.ImageFormat.Png); break;
				}
				return f;
			}
			catch (Exception) { return null; }
		}

		public string SaveImage(Stream s, bool b)
		{
			try
			{
				string f = Target();
				using (var o = File.Create(f)) s.CopyTo(o);
				return f;
			}
			catch (Exception) { return null; }
		}
	}
}
