// Stand-in replacement for DevExpress XtraRichEdit (its RTF document model, RTF reader and writer, WordML writer): written from this project's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace DevExpress.XtraRichEdit
{
	/// <summary>
	/// Keeps a document as paragraphs of formatted runs, reads it from RTF and writes it back as
	/// RTF or as Word 2003 XML. Unlike DevExpress, the reader sends pictures, objects, headers,
	/// footers, footnotes and style sheets to a skipped destination and drops them. It turns table
	/// cells into tabs and table rows into paragraph ends, so images and tables do not survive a
	/// load and save.
	/// </summary>
	internal sealed class CharFmt
	{
		public string Font, Link;
		public int Size = 24;
		public bool B, I, U, S;
		public Color Color;
		public CharFmt Clone() => (CharFmt)MemberwiseClone();
		public bool Same(CharFmt o) => Font == o.Font && Link == o.Link && Size == o.Size && B == o.B && I == o.I && U == o.U && S == o.S && Color == o.Color;
	}

	internal sealed class ParaFmt
	{
		public char Align = 'l';
		public int Li, Ri, Fi, Sb, Sa, List;
		public ParaFmt Clone() => (ParaFmt)MemberwiseClone();
	}

	internal sealed class Run
	{
		public string Text = "";
		public CharFmt F;
	}

	internal sealed class Para
	{
		public List<Run> Runs = new List<Run>();
		public ParaFmt F = new ParaFmt();
		public CharFmt Mark = new CharFmt();
		public int Length => Runs.Sum(r => r.Text.Length);
		public string Text => string.Concat(Runs.Select(r => r.Text));
	}

	// Paragraphs of runs; each paragraph end counts as one position, as in a RichTextBox's text.
	internal sealed class RtfModel
	{
		public List<Para> Paras = new List<Para> { new Para() };

		public int Length => Paras.Sum(p => p.Length) + Paras.Count - 1;

		public Para ParaAt(int pos, out int local)
		{
			int off = 0;
			foreach (Para p in Paras)
			{
				if (pos <= off + p.Length) { local = pos - off; return p; }
				off += p.Length + 1;
			}
			Para last = Paras[Paras.Count - 1];
			local = last.Length;
			return last;
		}

		// Makes a run boundary at the paragraph offset x and returns the index of the run starting there.
		static int SplitAt(Para p, int x)
		{
			int cum = 0;
			for (int k = 0; k < p.Runs.Count; k++)
			{
				Run r = p.Runs[k];
				if (x == cum) return k;
				if (x < cum + r.Text.Length)
				{
					p.Runs.Insert(k + 1, new Run { Text = r.Text.Substring(x - cum), F = r.F.Clone() });
					r.Text = r.Text.Substring(0, x - cum);
					return k + 1;
				}
				cum += r.Text.Length;
			}
			return p.Runs.Count;
		}

		public List<Run> Split(int start, int len)
		{
			var res = new List<Run>();
			int off = 0, end = start + len;
			foreach (Para p in Paras)
			{
				int pl = p.Length;
				if (off + pl > start && off < end)
				{
					int i0 = SplitAt(p, Math.Max(start - off, 0));
					int i1 = SplitAt(p, Math.Min(end - off, pl));
					res.AddRange(p.Runs.GetRange(i0, i1 - i0));
				}
				off += pl + 1;
			}
			return res;
		}

		public List<Para> ParasIn(int start, int len)
		{
			var res = new List<Para>();
			int off = 0;
			foreach (Para p in Paras)
			{
				int pe = off + p.Length;
				if (pe >= start && (len == 0 ? off <= start : off < start + len)) res.Add(p);
				off = pe + 1;
			}
			return res;
		}

		// Inserts text with the formatting of the run that holds or ends at pos; a line feed starts a new paragraph.
		public void Insert(int pos, string text)
		{
			string[] segs = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
			Para p = ParaAt(pos, out int x);
			for (int n = 0; n < segs.Length; n++)
			{
				if (n > 0)
				{
					int k = SplitAt(p, x);
					var np = new Para { F = p.F.Clone(), Mark = p.Mark.Clone() };
					np.Runs.AddRange(p.Runs.GetRange(k, p.Runs.Count - k));
					p.Runs.RemoveRange(k, p.Runs.Count - k);
					Paras.Insert(Paras.IndexOf(p) + 1, np);
					p = np;
					x = 0;
				}
				if (segs[n].Length == 0) continue;
				if (p.Runs.Count == 0) p.Runs.Add(new Run { F = p.Mark.Clone() });
				int cum = 0;
				Run r = p.Runs[p.Runs.Count - 1];
				foreach (Run q in p.Runs)
				{
					if (x <= cum + q.Text.Length) { r = q; break; }
					cum += q.Text.Length;
				}
				r.Text = r.Text.Insert(x - cum, segs[n]);
				x += segs[n].Length;
			}
		}

		#region RTF reader
		const int DText = 0, DSkip = 1, DFonts = 2, DColors = 3, DFldInst = 4, DListText = 5, DPn = 6;

		sealed class St
		{
			public CharFmt C = new CharFmt();
			public ParaFmt P = new ParaFmt();
			public int Dest, Uc = 1;
			public St Clone() => new St { C = C.Clone(), P = P.Clone(), Dest = Dest, Uc = Uc };
		}

		static readonly HashSet<string> s_skip = new HashSet<string>("stylesheet info pict object header headerl headerr headerf footer footerl footerr footerf footnote annotation listtable listoverridetable revtbl xe tc nonshppict shp themedata colorschememapping datastore latentstyles".Split(' '));

		public static RtfModel Parse(string rtf)
		{
			var m = new RtfModel();
			m.Paras.Clear();
			if (string.IsNullOrEmpty(rtf)) { m.Paras.Add(new Para()); return m; }
			var fonts = new Dictionary<int, string>();
			var colors = new List<Color>();
			var stack = new Stack<St>();
			var st = new St();
			St fin = null;
			Para cur = new Para();
			var bytes = new List<byte>();
			var buf = new StringBuilder();
			string listText = "";
			Encoding enc = Encoding.GetEncoding(1252);
			int i = 0, skip = 0, deff = 0, fontNum = 0, red = 0, green = 0, blue = 0;
			bool star = false, rgb = false;

			void Put(string t)
			{
				switch (st.Dest)
				{
					case DText:
						Run last = cur.Runs.Count > 0 ? cur.Runs[cur.Runs.Count - 1] : null;
						if (last != null && last.F.Same(st.C)) last.Text += t;
						else cur.Runs.Add(new Run { Text = t, F = st.C.Clone() });
						cur.F = st.P.Clone();
						break;
					case DFonts:
					case DColors:
						foreach (char c in t)
						{
							if (c != ';') { buf.Append(c); continue; }
							if (st.Dest == DFonts) fonts[fontNum] = buf.ToString().Trim();
							else colors.Add(rgb ? Color.FromArgb(red, green, blue) : Color.Empty);
							buf.Clear();
							red = green = blue = 0;
							rgb = false;
						}
						break;
					case DFldInst:
					case DListText:
						buf.Append(t);
						break;
				}
			}
			void Flush()
			{
				if (bytes.Count == 0) return;
				string t = enc.GetString(bytes.ToArray());
				bytes.Clear();
				Put(t);
			}
			void Emit(string t)
			{
				Flush();
				if (skip > 0) { skip--; return; }
				Put(t);
			}
			void EndPara()
			{
				cur.F = st.P.Clone();
				cur.Mark = st.C.Clone();
				cur.Mark.Link = null;
				m.Paras.Add(cur);
				cur = new Para();
			}

			while (i < rtf.Length)
			{
				char c = rtf[i];
				if (c == '{' || c == '}')
				{
					Flush();
					i++;
					skip = 0;
					if (c == '{') { stack.Push(st); st = st.Clone(); continue; }
					if (stack.Count == 0) continue;
					St done = st;
					st = stack.Pop();
					if (stack.Count == 0) fin = done;
					if (done.Dest == st.Dest) continue;
					if (done.Dest == DFldInst)
					{
						Match mt = Regex.Match(buf.ToString(), "HYPERLINK\\s+\"([^\"]*)\"");
						st.C.Link = mt.Success ? mt.Groups[1].Value : null;
					}
					else if (done.Dest == DListText) listText = buf.ToString();
					else if (done.Dest == DPn) st.P.List = done.P.List;
					else if (done.Dest == DFonts && fonts.TryGetValue(deff, out string df)) st.C.Font = df;
					continue;
				}
				if (c == '\r' || c == '\n') { i++; continue; }
				if (c != '\\')
				{
					int j = i;
					while (j < rtf.Length && "\\{}\r\n".IndexOf(rtf[j]) < 0) j++;
					Flush();
					while (skip > 0 && i < j) { skip--; i++; }
					if (i < j) Put(rtf.Substring(i, j - i));
					i = j;
					continue;
				}
				if (++i >= rtf.Length) break;
				c = rtf[i];
				if (!char.IsLetter(c))
				{
					i++;
					if (c == '\'')
					{
						if (i + 2 <= rtf.Length && byte.TryParse(rtf.Substring(i, 2), NumberStyles.HexNumber, null, out byte bt))
						{
							if (skip > 0) skip--;
							else bytes.Add(bt);
						}
						i += 2;
					}
					else if (c == '*') star = true;
					else if (c == '~') Emit("\u00A0");
					else if (c == '_') Emit("-");
					else if (c == '\\' || c == '{' || c == '}') Emit(c.ToString());
					else if ((c == '\r' || c == '\n') && st.Dest == DText) { Flush(); EndPara(); }
					continue;
				}
				int ws = i;
				while (i < rtf.Length && char.IsLetter(rtf[i])) i++;
				string w = rtf.Substring(ws, i - ws);
				int ps = i;
				if (i < rtf.Length && rtf[i] == '-') i++;
				while (i < rtf.Length && char.IsDigit(rtf[i])) i++;
				bool has = i > ps && int.TryParse(rtf.Substring(ps, i - ps), out _);
				int v = has ? int.Parse(rtf.Substring(ps, i - ps)) : 0;
				if (i < rtf.Length && rtf[i] == ' ') i++;
				Flush();
				if (star)
				{
					star = false;
					if (w != "pn" && w != "fldinst") { st.Dest = DSkip; continue; }
				}
				if (w == "u") { Emit(((char)(v < 0 ? v + 65536 : v)).ToString()); skip = st.Uc; continue; }
				if (w == "uc") { st.Uc = v; continue; }
				switch (st.Dest)
				{
					case DSkip:
					case DListText:
					case DFldInst:
						continue;
					case DFonts:
						if (w == "f") { fontNum = v; buf.Clear(); }
						continue;
					case DColors:
						if (w == "red") red = v;
						else if (w == "green") green = v;
						else if (w == "blue") blue = v;
						else continue;
						rgb = true;
						continue;
					case DPn:
						if (w == "pnlvlblt") st.P.List = 1;
						else if (w == "pnlvlbody") st.P.List = 2;
						continue;
				}
				if (s_skip.Contains(w)) { st.Dest = DSkip; continue; }
				bool on = !has || v != 0;
				switch (w)
				{
					case "ansicpg": try { enc = Encoding.GetEncoding(v); } catch (Exception) { } break;
					case "deff": deff = v; break;
					case "fonttbl": st.Dest = DFonts; buf.Clear(); break;
					case "colortbl": st.Dest = DColors; buf.Clear(); break;
					case "fldinst": st.Dest = DFldInst; buf.Clear(); break;
					case "pntext":
					case "listtext": st.Dest = DListText; buf.Clear(); break;
					case "pn": st.Dest = DPn; break;
					case "ls": st.P.List = listText.Any(char.IsDigit) ? 2 : 1; break;
					case "par": EndPara(); break;
					case "row": EndPara(); break;
					case "pard": st.P = new ParaFmt(); break;
					case "plain":
						st.C = new CharFmt { Link = st.C.Link };
						fonts.TryGetValue(deff, out st.C.Font);
						break;
					case "b": st.C.B = on; break;
					case "i": st.C.I = on; break;
					case "strike": st.C.S = on; break;
					case "ulnone": st.C.U = false; break;
					case "fs": st.C.Size = v; break;
					case "f": if (fonts.TryGetValue(v, out string fn)) st.C.Font = fn; break;
					case "cf": st.C.Color = v > 0 && v < colors.Count ? colors[v] : Color.Empty; break;
					case "ql": st.P.Align = 'l'; break;
					case "qc": st.P.Align = 'c'; break;
					case "qr": st.P.Align = 'r'; break;
					case "qj": st.P.Align = 'j'; break;
					case "li": st.P.Li = v; break;
					case "ri": st.P.Ri = v; break;
					case "fi": st.P.Fi = v; break;
					case "sb": st.P.Sb = v; break;
					case "sa": st.P.Sa = v; break;
					case "tab": case "cell": Emit("\t"); break;
					case "line": Emit("\v"); break;
					case "emdash": Emit("\u2014"); break;
					case "endash": Emit("\u2013"); break;
					case "bullet": Emit("\u2022"); break;
					case "lquote": Emit("\u2018"); break;
					case "rquote": Emit("\u2019"); break;
					case "ldblquote": Emit("\u201C"); break;
					case "rdblquote": Emit("\u201D"); break;
					default:
						if (w.StartsWith("ul") && w != "ulc") st.C.U = on;
						break;
				}
			}
			Flush();
			if (cur.Runs.Count > 0 || m.Paras.Count == 0)
			{
				st = fin ?? st;
				if (cur.Runs.Count == 0) cur.F = st.P.Clone();
				cur.Mark = st.C.Clone();
				cur.Mark.Link = null;
				m.Paras.Add(cur);
			}
			return m;
		}
		#endregion

		#region RTF writer
		static readonly bool s_mono = Type.GetType("Mono.Runtime") != null;

		public string ToRtf()
		{
			var fonts = new List<string>();
			var colors = new List<Color>();
			Encoding enc = Encoding.GetEncoding(1252);
			int FontIx(string f)
			{
				f = f ?? fonts.FirstOrDefault() ?? "Arial";
				if (!fonts.Contains(f)) fonts.Add(f);
				return fonts.IndexOf(f);
			}
			string Fmt(CharFmt f)
			{
				var s = new StringBuilder("\\plain\\f").Append(FontIx(f.Font)).Append("\\fs").Append(f.Size);
				if (f.B) s.Append("\\b");
				if (f.I) s.Append("\\i");
				if (f.U) s.Append("\\ul");
				if (f.S) s.Append("\\strike");
				if (!f.Color.IsEmpty)
				{
					Color c = Color.FromArgb(f.Color.R, f.Color.G, f.Color.B);
					if (!colors.Contains(c)) colors.Add(c);
					s.Append("\\cf").Append(colors.IndexOf(c) + 1);
				}
				return s.ToString();
			}
			// Mono's RichTextBox drops a field's result text, so there the link goes into a plain group that only this reader reads.
			string close = s_mono ? "}}" : "}}}";
			var b = new StringBuilder();
			int num = 0, prevList = 0;
			foreach (Para p in Paras)
			{
				ParaFmt f = p.F;
				b.Append("\\pard");
				if (f.Align != 'l') b.Append("\\q").Append(f.Align);
				if (f.Li != 0) b.Append("\\li").Append(f.Li);
				if (f.Ri != 0) b.Append("\\ri").Append(f.Ri);
				if (f.Fi != 0) b.Append("\\fi").Append(f.Fi);
				if (f.Sb != 0) b.Append("\\sb").Append(f.Sb);
				if (f.Sa != 0) b.Append("\\sa").Append(f.Sa);
				if (f.List == 1)
				{
					int sym = FontIx("Symbol");
					b.Append("{\\pntext\\f").Append(sym).Append("\\'B7\\tab}{\\*\\pn\\pnlvlblt\\pnf").Append(sym).Append("\\pnindent0{\\pntxtb\\'B7}}");
				}
				else if (f.List == 2)
				{
					num = prevList == 2 ? num + 1 : 1;
					b.Append("{\\pntext\\f").Append(FontIx(null)).Append(' ').Append(num).Append(".\\tab}{\\*\\pn\\pnlvlbody\\pnindent0\\pnstart1\\pndec{\\pntxta.}}");
				}
				prevList = f.List;
				string link = null;
				foreach (Run r in p.Runs)
				{
					if (r.Text.Length == 0) continue;
					if (r.F.Link != link)
					{
						if (link != null) b.Append(close);
						link = r.F.Link;
						if (link != null) b.Append(s_mono ? "{" : "{\\field").Append("{\\*\\fldinst{HYPERLINK \"").Append(Esc(link, enc)).Append(s_mono ? "\"}}{" : "\"}}{\\fldrslt{");
					}
					b.Append('{').Append(Fmt(r.F)).Append(' ').Append(Esc(r.Text, enc)).Append('}');
				}
				if (link != null) b.Append(close);
				// No paragraph mark after the last paragraph: RichTextBox adds its own, and Mono's would add a line.
				if (p != Paras[Paras.Count - 1]) b.Append(Fmt(p.Runs.Count > 0 ? p.Runs[p.Runs.Count - 1].F : p.Mark)).Append("\\par\r\n");
			}
			var h = new StringBuilder("{\\rtf1\\ansi\\ansicpg1252\\deff0{\\fonttbl");
			for (int k = 0; k < fonts.Count; k++)
				h.Append("{\\f").Append(k).Append("\\fnil\\fcharset").Append(fonts[k] == "Symbol" ? 2 : 0).Append(' ').Append(Esc(fonts[k], enc)).Append(";}");
			h.Append("}\r\n{\\colortbl ;");
			foreach (Color c in colors) h.Append("\\red").Append(c.R).Append("\\green").Append(c.G).Append("\\blue").Append(c.B).Append(';');
			h.Append("}\r\n\\viewkind4\\uc1").Append(b).Append('}');
			return h.ToString();
		}

		static string Esc(string t, Encoding enc)
		{
			var s = new StringBuilder();
			foreach (char c in t)
			{
				if (c == '\\' || c == '{' || c == '}') s.Append('\\').Append(c);
				else if (c == '\t') s.Append("\\tab ");
				else if (c == '\v') s.Append("\\line ");
				else if (c >= 0x20 && c < 0x80) s.Append(c);
				else if (c < 0x20) continue;
				else
				{
					byte[] bs = enc.GetBytes(c.ToString());
					if (bs.Length == 1 && enc.GetString(bs) == c.ToString()) s.Append("\\'").Append(bs[0].ToString("x2"));
					else s.Append("\\u").Append((short)c).Append('?');
				}
			}
			return s.ToString();
		}
		#endregion

		#region WordML writer
		const string W = "http://schemas.microsoft.com/office/word/2003/wordml";

		public string ToWordML()
		{
			var sw = new StringWriter();
			using (XmlWriter x = XmlWriter.Create(sw))
			{
				void El(string name, params string[] attrs) => Elem(x, name, attrs);
				void Lvl(int nfc, string text, string font)
				{
					x.WriteStartElement("w", "lvl", W);
					x.WriteAttributeString("w", "ilvl", W, "0");
					El("start", "val", "1");
					El("nfc", "val", nfc.ToString());
					El("lvlText", "val", text);
					El("lvlJc", "val", "left");
					x.WriteStartElement("w", "pPr", W);
					El("ind", "left", "360", "hanging", "360");
					x.WriteEndElement();
					if (font != null)
					{
						x.WriteStartElement("w", "rPr", W);
						El("rFonts", "ascii", font, "h-ansi", font, "hint", "default");
						x.WriteEndElement();
					}
					x.WriteEndElement();
				}
				x.WriteProcessingInstruction("mso-application", "progid=\"Word.Document\"");
				x.WriteStartElement("w", "wordDocument", W);
				// List 1 is for bullets; every numbered block gets its own list that restarts at 1.
				var ilfo = new int[Paras.Count];
				int lists = 1;
				for (int k = 0; k < Paras.Count; k++)
				{
					int l = Paras[k].F.List;
					ilfo[k] = l == 1 ? 1 : l != 2 ? 0 : k > 0 && Paras[k - 1].F.List == 2 ? lists : ++lists;
				}
				if (ilfo.Any(n => n > 0))
				{
					x.WriteStartElement("w", "lists", W);
					x.WriteStartElement("w", "listDef", W);
					x.WriteAttributeString("w", "listDefId", W, "0");
					Lvl(23, "\u00B7", "Symbol");
					x.WriteEndElement();
					x.WriteStartElement("w", "listDef", W);
					x.WriteAttributeString("w", "listDefId", W, "1");
					Lvl(0, "%1.", null);
					x.WriteEndElement();
					for (int n = 1; n <= lists; n++)
					{
						x.WriteStartElement("w", "list", W);
						x.WriteAttributeString("w", "ilfo", W, n.ToString());
						El("ilst", "val", n == 1 ? "0" : "1");
						if (n > 1)
						{
							x.WriteStartElement("w", "lvlOverride", W);
							x.WriteAttributeString("w", "ilvl", W, "0");
							El("startOverride", "val", "1");
							x.WriteEndElement();
						}
						x.WriteEndElement();
					}
					x.WriteEndElement();
				}
				x.WriteStartElement("w", "body", W);
				for (int k = 0; k < Paras.Count; k++)
				{
					Para p = Paras[k];
					ParaFmt f = p.F;
					x.WriteStartElement("w", "p", W);
					x.WriteStartElement("w", "pPr", W);
					if (ilfo[k] > 0)
					{
						x.WriteStartElement("w", "listPr", W);
						El("ilvl", "val", "0");
						El("ilfo", "val", ilfo[k].ToString());
						x.WriteEndElement();
					}
					if (f.Sb != 0 || f.Sa != 0) El("spacing", "before", f.Sb.ToString(), "after", f.Sa.ToString());
					if (f.Li != 0 || f.Ri != 0 || f.Fi != 0)
						El("ind", "left", f.Li.ToString(), "right", f.Ri.ToString(), f.Fi < 0 ? "hanging" : "first-line", Math.Abs(f.Fi).ToString());
					if (f.Align != 'l') El("jc", "val", f.Align == 'c' ? "center" : f.Align == 'r' ? "right" : "both");
					x.WriteEndElement();
					string link = null;
					foreach (Run r in p.Runs)
					{
						if (r.Text.Length == 0) continue;
						if (r.F.Link != link)
						{
							if (link != null) x.WriteEndElement();
							link = r.F.Link;
							if (link != null)
							{
								x.WriteStartElement("w", "hlink", W);
								x.WriteAttributeString("w", "dest", W, link);
							}
						}
						WriteRun(x, r);
					}
					if (link != null) x.WriteEndElement();
					x.WriteEndElement();
				}
				x.WriteEndElement();
				x.WriteEndElement();
			}
			return sw.ToString();
		}

		static void Elem(XmlWriter x, string name, params string[] attrs)
		{
			x.WriteStartElement("w", name, W);
			for (int k = 0; k + 1 < attrs.Length; k += 2) x.WriteAttributeString("w", attrs[k], W, attrs[k + 1]);
			x.WriteEndElement();
		}

		static void WriteRun(XmlWriter x, Run r)
		{
			CharFmt f = r.F;
			x.WriteStartElement("w", "r", W);
			x.WriteStartElement("w", "rPr", W);
			if (f.Font != null) Elem(x, "rFonts", "ascii", f.Font, "h-ansi", f.Font, "cs", f.Font);
			if (f.B) Elem(x, "b");
			if (f.I) Elem(x, "i");
			if (f.S) Elem(x, "strike");
			if (!f.Color.IsEmpty) Elem(x, "color", "val", (f.Color.ToArgb() & 0xFFFFFF).ToString("X6"));
			Elem(x, "sz", "val", f.Size.ToString());
			Elem(x, "sz-cs", "val", f.Size.ToString());
			if (f.U) Elem(x, "u", "val", "single");
			x.WriteEndElement();
			var t = new StringBuilder();
			foreach (char c in r.Text + "\0")
			{
				if (c >= 0x20) { t.Append(c); continue; }
				if (t.Length > 0)
				{
					x.WriteStartElement("w", "t", W);
					x.WriteAttributeString("xml", "space", null, "preserve");
					x.WriteString(t.ToString());
					x.WriteEndElement();
					t.Clear();
				}
				if (c == '\v') Elem(x, "br");
				else if (c == '\t') Elem(x, "tab");
			}
			x.WriteEndElement();
		}
		#endregion
	}
}
