// Stand-in replacement for the maker's shared library (LD.Office Excel 2003 XML writer): written from this project's callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;

namespace LD.Office
{
	public enum HAlignType { Left, Center, Right }
	public enum VAlignType { Top, Center, Bottom }
	public enum DataElementType { String, Number }

	public class ExcelCellStyle
	{
		public Color ForeColor { get; set; } = Color.Black;
		public Color BackColor { get; set; } = Color.Empty;
		public HAlignType HAlign { get; set; } = HAlignType.Left;
		public VAlignType VAlign { get; set; } = VAlignType.Bottom;
		public int FontSize { get; set; } = 10;
		public string NumberFormat { get; set; }
		public bool WrapText { get; set; }

		public ExcelCellStyle Clone() => (ExcelCellStyle)MemberwiseClone();

		internal string Key => string.Join("|", ForeColor.ToArgb(), BackColor.ToArgb(), HAlign, VAlign, FontSize, NumberFormat, WrapText);
	}

	public class ExcelCell
	{
		public ExcelCell(string text) : this(text, new ExcelCellStyle()) { }
		public ExcelCell(string text, ExcelCellStyle style) { Text = text; Style = style; }

		public string Text { get; set; }
		public ExcelCellStyle Style { get; set; }
		public DataElementType DataType { get; set; }
		// Number of further columns the cell spans.
		public int MergeAcross { get; set; }
	}

	public class ExcelEntries
	{
		internal readonly SortedDictionary<int, SortedDictionary<int, ExcelCell>> Rows = new SortedDictionary<int, SortedDictionary<int, ExcelCell>>();

		// row and col are 0-based; col counts cells, so a cell lands after the span of the cell before it.
		public void SetCell(int row, int col, ExcelCell cell)
		{
			if (!Rows.TryGetValue(row, out var r)) Rows[row] = r = new SortedDictionary<int, ExcelCell>();
			r[col] = cell;
		}
	}

	public class ExcelPage
	{
		internal readonly SortedDictionary<int, int> ColumnWidths = new SortedDictionary<int, int>(), RowHeights = new SortedDictionary<int, int>();

		public ExcelPage(string name) { Name = name; }

		public string Name { get; set; }
		public ExcelEntries Entries { get; } = new ExcelEntries();

		// 0-based column / row; sizes in points.
		public void SetColumnWidth(int col, int width) { ColumnWidths[col] = width; }
		public void SetRowHeight(int row, int height) { RowHeights[row] = height; }
	}

	public class ExcelDocument
	{
		public List<ExcelPage> Pages { get; } = new List<ExcelPage>();
		public ExcelCell DefaultCell { get; } = new ExcelCell(null);

		public ExcelCell NewCell(string text) => new ExcelCell(text, DefaultCell.Style.Clone()) { DataType = DefaultCell.DataType };
	}

	// Writes an Excel 2003 XML spreadsheet (SpreadsheetML).
	public class ExcelExporterXML
	{
		const string NS = "urn:schemas-microsoft-com:office:spreadsheet";

		// 0 on success, -1 on failure.
		public int Export(ExcelDocument doc, string path)
		{
			if (doc == null || doc.Pages.Count == 0 || string.IsNullOrEmpty(path)) return -1;
			try
			{
				Dictionary<string, string> styles = new Dictionary<string, string>();
				List<ExcelCellStyle> styleList = new List<ExcelCellStyle>();
				foreach (ExcelCell c in doc.Pages.SelectMany(p => p.Entries.Rows.Values).SelectMany(r => r.Values))
					if (c != null && !styles.ContainsKey(c.Style.Key))
					{
						styles[c.Style.Key] = "s" + (styles.Count + 1);
						styleList.Add(c.Style);
					}

				using (XmlWriter w = XmlWriter.Create(path, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
				{
					w.WriteStartDocument();
					w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
					El(w, "Workbook");
					w.WriteAttributeString("xmlns", "ss", null, NS);
					El(w, "Styles");
					foreach (ExcelCellStyle s in styleList) WriteStyle(w, styles[s.Key], s);
					w.WriteEndElement();
					HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
					foreach (ExcelPage p in doc.Pages) WritePage(w, p, styles, SheetName(p.Name, names));
					w.WriteEndElement();
					w.WriteEndDocument();
				}
				return 0;
			}
			catch (Exception e)
			{
				Trace.WriteLine("ExcelExporterXML.Export(" + path + "): " + e);
				return -1;
			}
		}

		static string Hex(Color c) => "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");

		static void El(XmlWriter w, string name) { w.WriteStartElement("", name, NS); }

		static void Attr(XmlWriter w, string name, string value) { w.WriteAttributeString("ss", name, NS, value); }

		static void WriteStyle(XmlWriter w, string id, ExcelCellStyle s)
		{
			El(w, "Style");
			Attr(w, "ID", id);
			El(w, "Alignment");
			Attr(w, "Horizontal", s.HAlign.ToString());
			Attr(w, "Vertical", s.VAlign.ToString());
			if (s.WrapText) Attr(w, "WrapText", "1");
			w.WriteEndElement();
			El(w, "Font");
			Attr(w, "Size", s.FontSize.ToString(CultureInfo.InvariantCulture));
			if (s.ForeColor.A != 0) Attr(w, "Color", Hex(s.ForeColor));
			w.WriteEndElement();
			if (s.BackColor.A != 0)
			{
				El(w, "Interior");
				Attr(w, "Color", Hex(s.BackColor));
				Attr(w, "Pattern", "Solid");
				w.WriteEndElement();
			}
			if (!string.IsNullOrEmpty(s.NumberFormat))
			{
				El(w, "NumberFormat");
				Attr(w, "Format", s.NumberFormat);
				w.WriteEndElement();
			}
			w.WriteEndElement();
		}

		// At most 31 characters, none of : \ / ? * [ ], unique in the workbook.
		static string SheetName(string name, HashSet<string> used)
		{
			StringBuilder b = new StringBuilder();
			foreach (char ch in name ?? string.Empty) b.Append(":\\/?*[]".IndexOf(ch) >= 0 || char.IsControl(ch) ? '_' : ch);
			string s = b.ToString().Trim(), baseName = s.Length == 0 ? "Sheet" : s;
			if (s.Length > 31) s = s.Substring(0, 31);
			for (int i = 2; s.Length == 0 || !used.Add(s); i++)
			{
				string suffix = " (" + i + ")";
				s = baseName.Substring(0, Math.Min(baseName.Length, 31 - suffix.Length)) + suffix;
			}
			return s;
		}

		static void WritePage(XmlWriter w, ExcelPage p, Dictionary<string, string> styles, string name)
		{
			El(w, "Worksheet");
			Attr(w, "Name", name);
			El(w, "Table");
			foreach (KeyValuePair<int, int> c in p.ColumnWidths)
			{
				El(w, "Column");
				Attr(w, "Index", (c.Key + 1).ToString(CultureInfo.InvariantCulture));
				Attr(w, "Width", c.Value.ToString(CultureInfo.InvariantCulture));
				w.WriteEndElement();
			}
			foreach (int row in p.Entries.Rows.Keys.Union(p.RowHeights.Keys).OrderBy(r => r))
			{
				El(w, "Row");
				Attr(w, "Index", (row + 1).ToString(CultureInfo.InvariantCulture));
				if (p.RowHeights.TryGetValue(row, out int h))
				{
					Attr(w, "Height", h.ToString(CultureInfo.InvariantCulture));
					Attr(w, "AutoFitHeight", "0");
				}
				if (p.Entries.Rows.TryGetValue(row, out var cells))
				{
					// next: 1-based sheet column the following cell would take; a gap in the logical columns leaves empty columns.
					int next = 1, lastCol = -1;
					foreach (KeyValuePair<int, ExcelCell> kv in cells)
					{
						int pos = next + kv.Key - lastCol - 1;
						lastCol = kv.Key;
						ExcelCell c = kv.Value;
						if (c == null) { next = pos; continue; }
						WriteCell(w, c, styles[c.Style.Key], pos != next ? pos : 0);
						next = pos + 1 + Math.Max(0, c.MergeAcross);
					}
				}
				w.WriteEndElement();
			}
			w.WriteEndElement();
			w.WriteEndElement();
		}

		static void WriteCell(XmlWriter w, ExcelCell c, string style, int index)
		{
			El(w, "Cell");
			if (index > 0) Attr(w, "Index", index.ToString(CultureInfo.InvariantCulture));
			Attr(w, "StyleID", style);
			if (c.MergeAcross > 0) Attr(w, "MergeAcross", c.MergeAcross.ToString(CultureInfo.InvariantCulture));
			string text = Clean(c.Text);
			if (text.Length > 0)
			{
				bool number = c.DataType == DataElementType.Number
					&& double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) && !double.IsNaN(d) && !double.IsInfinity(d);
				El(w, "Data");
				Attr(w, "Type", number ? "Number" : "String");
				w.WriteString(number ? text.Trim() : text);
				w.WriteEndElement();
			}
			w.WriteEndElement();
		}

		// Line breaks as \n; characters XML cannot hold are dropped.
		static string Clean(string s)
		{
			if (string.IsNullOrEmpty(s)) return string.Empty;
			StringBuilder b = new StringBuilder(s.Length);
			foreach (char ch in s.Replace("\r\n", "\n").Replace('\r', '\n'))
				if (ch >= ' ' || ch == '\n' || ch == '\t') b.Append(ch);
			return b.ToString();
		}
	}
}
