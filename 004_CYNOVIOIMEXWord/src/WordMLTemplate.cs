// Replacement for the missing WordMLTemplate (the template engine of the Word export): written from this project's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using CYNOVIO.Data;

namespace CYNOVIO.IMEX.Word
{
	/// <summary>
	/// A Word 2003 XML template. ProcessTemplate finds the &lt;&lt;prefix.suffix(parameters)&gt;&gt; tags in the runs
	/// of its paragraphs and asks the host for their texts, tables and pictures.
	/// </summary>
	public class WordMLTemplate : XmlDocument
	{
		private const string csTagStart = "<<", csTagEnd = ">>", csSymbolSrc = "wordml://cynovio-symbol-";

		private readonly IfcTemplateHost m_oHost;
		private int m_iPictureCount;

		/// <summary>
		/// VML shape type of the symbol pictures: the standard picture frame.
		/// </summary>
		public string CsShapeType => "_x0000_t75";

		public WordMLTemplate(string sTemplateFileName, IfcTemplateHost oHost)
		{
			m_oHost = oHost;
			PreserveWhitespace = true;
			Load(sTemplateFileName);
			gb.Doc = this;
			gb.NsMgr = _NewNsMgr(NameTable);
		}

		private static XmlNamespaceManager _NewNsMgr(XmlNameTable oNames)
		{
			XmlNamespaceManager oMgr = new XmlNamespaceManager(oNames);
			oMgr.AddNamespace("w", gb.cs_ns_w);
			oMgr.AddNamespace("v", gb.cs_ns_v);
			oMgr.AddNamespace("w10", gb.cs_ns_w10);
			oMgr.AddNamespace("sl", gb.cs_ns_sl);
			oMgr.AddNamespace("aml", gb.cs_ns_aml);
			oMgr.AddNamespace("wx", gb.cs_ns_wx);
			oMgr.AddNamespace("o", gb.cs_ns_o);
			oMgr.AddNamespace("dt", gb.cs_ns_dt);
			oMgr.AddNamespace("wsp", gb.cs_ns_wsp);
			return oMgr;
		}

		/// <summary>
		/// Fills every tag of the template, in document order. Paragraphs that the filling creates (cloned
		/// table rows, split lines, RTF paragraphs) are not searched for tags again.
		/// </summary>
		public void ProcessTemplate()
		{
			List<XmlElement> aParas = new List<XmlElement>();
			foreach (XmlElement oPara in SelectNodes("//w:p", gb.NsMgr))
			{
				aParas.Add(oPara);
			}
			foreach (XmlElement oPara in aParas)
			{
				// template rows taken out of a table by an earlier table tag are skipped
				if (_IsInDocument(oPara) && oPara.InnerText.Contains(csTagStart))
				{
					_ProcessParagraph(oPara);
				}
			}
			_AddSymbolData();
		}

		/// <summary>
		/// Evaluates the tags of one paragraph in order, then writes the texts from the last text element back
		/// (a text split into lines moves the runs behind it into new paragraphs), then fills tables and pictures.
		/// </summary>
		private void _ProcessParagraph(XmlElement oParaElement)
		{
			WordParagraph oPara = new WordParagraph(oParaElement, this);
			List<XmlElement> aTexts = oPara.TextElements;
			if (aTexts == null)
			{
				return;
			}

			List<string> aNewTexts = new List<string>();
			List<System.Action> aAfterwards = new List<System.Action>();
			string sAll = "";
			FString fsLast = null;
			bool bTextTag = false;
			int iTags = 0;
			foreach (XmlElement oText in aTexts)
			{
				string sText = oText.InnerText, sNew = "";
				int iPos = 0, iStart;
				sAll += sText;
				while ((iStart = sText.IndexOf(csTagStart, iPos)) >= 0)
				{
					int iEnd = sText.IndexOf(csTagEnd, iStart + csTagStart.Length);
					if (iEnd < 0)
					{
						break;
					}
					ListEntry oTag = new ListEntry(sText.Substring(iStart + csTagStart.Length, iEnd - iStart - csTagStart.Length));
					fsLast = _EvaluateTag(oTag, oParaElement, aAfterwards, out bTextTag);
					sNew += sText.Substring(iPos, iStart - iPos) + (string)fsLast;
					iPos = iEnd + csTagEnd.Length;
					iTags++;
				}
				aNewTexts.Add(iPos > 0 ? sNew + sText.Substring(iPos) : null);
			}

			// a formatted text replaces the whole paragraph when its tag stands alone there
			if (iTags == 1 && bTextTag && fsLast != null && fsLast.HasFormatted && m_oHost.FormattingMode
				&& sAll.Trim().StartsWith(csTagStart) && sAll.Trim().EndsWith(csTagEnd))
			{
				oPara.SetText(fsLast, true);
			}
			else
			{
				for (int i = aTexts.Count - 1; i >= 0; i--)
				{
					if (aNewTexts[i] != null)
					{
						oPara.SetText(aTexts[i], aNewTexts[i]);
					}
				}
			}

			foreach (System.Action fAction in aAfterwards)
			{
				fAction();
			}
		}

		/// <summary>
		/// Returns the text that replaces the tag. Table and picture tags also get their data here; the data is
		/// put into the document by the returned actions, after the tag text is gone.
		/// </summary>
		private FString _EvaluateTag(ListEntry oTag, XmlElement oParaElement, List<System.Action> aAfterwards, out bool rbTextTag)
		{
			// the host also switches the command language by the tag's prefix
			FString fsText = m_oHost.FindReplacementForTag(oTag);
			rbTextTag = true;
			string[] aParts = oTag.Text.Split('.');
			if (aParts.Length != 2)
			{
				return fsText;
			}
			string sPrefix = aParts[0].Trim().ToLower(), sSuffix = aParts[1].Trim().ToLower();

			if (gb.Cmds.EqualsOneOf(sPrefix, id.Table))
			{
				rbTextTag = false;
				XmlElement oTable = oParaElement;
				while (oTable != null && oTable.Name != "w:tbl")
				{
					oTable = oTable.ParentNode as XmlElement;
				}
				if (oTable == null)
				{
					gb.Log.Add("Table: tag <" + oTag + "> is not inside a table.");
				}
				else
				{
					List<TableRecord> aRecords = m_oHost.FindTableData2(sSuffix, oTag.Params, out int iMaxLines, out bool bFormatted);
					aAfterwards.Add(() => new WordTable(oTable, bFormatted, this).SetRecords(aRecords, iMaxLines));
				}
			}
			else if (gb.Cmds.EqualsOneOf(sPrefix, id.Graphics))
			{
				rbTextTag = false;
				XmlElement oPict = oParaElement.SelectSingleNode(".//w:pict", gb.NsMgr) as XmlElement;
				if (oPict == null)
				{
					gb.Log.Add("Picture: no picture next to tag <" + oTag + "> in the template.");
				}
				else
				{
					WordPicture oPicture = new WordPicture(oPict);
					ParamCollection aParams = oTag.Params ?? new ParamCollection();
					// the picture's size in pt goes to the host with the parameters
					if (oPicture.Width != null && aParams["Width"] == null)
					{
						aParams["Width"] = oPicture.Width;
						aParams["Height"] = oPicture.Height;
					}
					string sData = m_oHost.FindPictureData(sSuffix, aParams);
					if (sData != null)
					{
						string sName = "diagram" + (++m_iPictureCount) + ".jpg";
						aAfterwards.Add(() => oPicture.SetPicture(sName, sData));
					}
				}
			}
			return fsText;
		}

		private bool _IsInDocument(XmlNode oNode)
		{
			while (oNode != null && oNode != this)
			{
				oNode = oNode.ParentNode;
			}
			return oNode == this;
		}

		/// <summary>
		/// The rating and goal symbols (IWH.PreparePicture) refer to images by name only: the first picture
		/// using one gets its data, and the first picture of the symbols' shape type gets the shape type.
		/// </summary>
		private void _AddSymbolData()
		{
			XmlElement oShape = SelectSingleNode("//v:shape[@type='#" + CsShapeType + "']", gb.NsMgr) as XmlElement;
			if (oShape != null && SelectSingleNode("//v:shapetype[@id='" + CsShapeType + "']", gb.NsMgr) == null)
			{
				XmlDocumentFragment oFragment = CreateDocumentFragment();
				oFragment.InnerXml = "<v:shapetype xmlns:v=\"" + gb.cs_ns_v + "\" xmlns:o=\"" + gb.cs_ns_o + "\" id=\"" + CsShapeType
					+ "\" coordsize=\"21600,21600\" o:spt=\"75\" o:preferrelative=\"t\" filled=\"f\" stroked=\"f\">"
					+ "<v:path o:extrusionok=\"f\" gradientshapeok=\"t\" o:connecttype=\"rect\"/><o:lock v:ext=\"edit\" aspectratio=\"t\"/></v:shapetype>";
				oShape.ParentNode.InsertBefore(oFragment, oShape.ParentNode.FirstChild);
			}

			foreach (XmlElement oImage in SelectNodes("//v:imagedata[starts-with(@src,'" + csSymbolSrc + "')]", gb.NsMgr))
			{
				string sSrc = oImage.GetAttribute("src");
				if (SelectSingleNode("//w:binData[@w:name='" + sSrc + "']", gb.NsMgr) != null)
				{
					continue;
				}
				using (Stream oStream = typeof(WordMLTemplate).Assembly.GetManifestResourceStream(sSrc.Substring("wordml://".Length)))
				{
					if (oStream == null)
					{
						continue;
					}
					byte[] aData = new byte[oStream.Length];
					oStream.Read(aData, 0, aData.Length);
					XmlElement oBinData = CreateElement("w:binData", gb.cs_ns_w);
					XmlAttribute oName = CreateAttribute("w:name", gb.cs_ns_w);
					oName.Value = sSrc;
					oBinData.Attributes.Append(oName);
					oBinData.InnerText = Convert.ToBase64String(aData);
					oImage.ParentNode.ParentNode.InsertBefore(oBinData, oImage.ParentNode);
				}
			}
		}

		/// <summary>
		/// Replaces the paragraph by the paragraphs of the host's WordML conversion of the RTF text; their
		/// styles and lists are merged into the template's.
		/// </summary>
		public void ReplaceParagraphByRtf(WordParagraph oPara, string sRtf)
		{
			string sWordML = m_oHost.ConvertRtf2WordML(sRtf);
			if (string.IsNullOrEmpty(sWordML))
			{
				gb.Log.Add("RTF: the formatted text could not be converted.");
				return;
			}
			XmlDocument oRtf = new XmlDocument();
			oRtf.LoadXml(sWordML);
			XmlNamespaceManager oNs = _NewNsMgr(oRtf.NameTable);
			_MergeStyles(oRtf, oNs);
			_MergeLists(oRtf, oNs);

			List<string> aParas = new List<string>();
			foreach (XmlNode oP in oRtf.SelectNodes("//w:p[not(ancestor::w:tbl or ancestor::w:sectPr or ancestor::w:p)]", oNs))
			{
				aParas.Add(oP.InnerXml);
			}
			oPara.ReplaceByParagraphs(aParas);
		}

		/// <summary>
		/// A style with the name of a template style becomes that style; any other is added, under a new id if
		/// its id is taken. The references of the converted text follow.
		/// </summary>
		private void _MergeStyles(XmlDocument oRtf, XmlNamespaceManager oNs)
		{
			StyleDefinitionsContainer oNew = new StyleDefinitionsContainer();
			foreach (XmlElement oElem in oRtf.SelectNodes("/w:wordDocument/w:styles/w:style[@w:styleId]", oNs))
			{
				oNew.StyleElements.Add(new StyleElement(oElem));
			}
			if (oNew.StyleElements.Count == 0)
			{
				return;
			}
			foreach (XmlElement oElem in oRtf.SelectNodes("//w:pStyle | //w:rStyle | //w:tblStyle | //w:basedOn | //w:next | //w:link", oNs))
			{
				oNew.StyleRefElements.Add(new StyleRefElement(oElem));
			}

			XmlElement oStyles = _Part("styles", "docPr", "body");
			StyleDefinitionsContainer oMine = new StyleDefinitionsContainer();
			foreach (XmlElement oElem in oStyles.SelectNodes("w:style[@w:styleId]", gb.NsMgr))
			{
				oMine.StyleElements.Add(new StyleElement(oElem));
			}

			Dictionary<string, string> aIds = new Dictionary<string, string>();
			List<StyleElement> aAdded = new List<StyleElement>();
			foreach (StyleElement oStyle in oNew.StyleElements)
			{
				string sOldId = oStyle.styleIdAttribute;
				StyleElement oSame = oMine.StyleElements.Find(o => o.nameValue != null && o.nameValue == oStyle.nameValue);
				if (oSame != null)
				{
					aIds[sOldId] = oSame.styleIdAttribute;
					continue;
				}
				string sId = sOldId;
				for (int i = 1; oMine.StyleElements.Exists(o => o.styleIdAttribute == sId); i++)
				{
					sId = sOldId + i;
				}
				aIds[sOldId] = sId;
				oStyle.styleIdAttribute = sId;
				oMine.StyleElements.Add(oStyle);
				aAdded.Add(oStyle);
			}
			foreach (StyleRefElement oRef in oNew.StyleRefElements)
			{
				if (oRef.valAttribute != null && aIds.TryGetValue(oRef.valAttribute, out string sId))
				{
					oRef.valAttribute = sId;
				}
			}
			foreach (StyleElement oStyle in aAdded)
			{
				oStyles.AppendChild(ImportNode(oStyle, true));
			}
		}

		/// <summary>
		/// The list definitions and lists of the converted text are added under new ids.
		/// </summary>
		private void _MergeLists(XmlDocument oRtf, XmlNamespaceManager oNs)
		{
			XmlNodeList aDefs = oRtf.SelectNodes("/w:wordDocument/w:lists/w:listDef", oNs);
			XmlNodeList aLists = oRtf.SelectNodes("/w:wordDocument/w:lists/w:list", oNs);
			if (aDefs.Count == 0 && aLists.Count == 0)
			{
				return;
			}

			XmlElement oLists = _Part("lists", "styles", "docPr", "body");
			ListDefinitionsContainer oMine = new ListDefinitionsContainer();
			foreach (XmlElement oElem in oLists.SelectNodes("w:listDef", gb.NsMgr))
			{
				oMine.ListDefElements.Add(new ListDefElement(oElem));
			}
			foreach (XmlElement oElem in oLists.SelectNodes("w:list", gb.NsMgr))
			{
				oMine.ListElements.Add(new ListElement(oElem));
			}

			// list definitions go before the lists
			XmlNode oFirstList = oLists.SelectSingleNode("w:list", gb.NsMgr);
			Dictionary<long, long> aDefIds = new Dictionary<long, long>(), aListIds = new Dictionary<long, long>();
			foreach (XmlElement oElem in aDefs)
			{
				ListDefElement oDef = new ListDefElement(oElem);
				long lId = oMine.NewListDefId();
				aDefIds[oDef.listDefIdAttribute] = lId;
				oDef.listDefIdAttribute = lId;
				oMine.ListDefElements.Add(new ListDefElement((XmlElement)oLists.InsertBefore(ImportNode(oElem, true), oFirstList)));
			}
			foreach (XmlElement oElem in aLists)
			{
				ListElement oList = new ListElement(oElem);
				// list 0 means "no list" to Word
				long lId = Math.Max(1L, oMine.NewListId());
				aListIds[oList.ilfoAttribute] = lId;
				oList.ilfoAttribute = lId;
				if (aDefIds.TryGetValue(oList.ilstValue, out long lDefId))
				{
					oList.ilstValue = lDefId;
				}
				oMine.ListElements.Add(new ListElement((XmlElement)oLists.AppendChild(ImportNode(oElem, true))));
			}
			foreach (XmlElement oElem in oRtf.SelectNodes("//w:listPr", oNs))
			{
				ListPropertiesElement oProps = new ListPropertiesElement(oElem);
				if (aListIds.TryGetValue(oProps.ilfoValue, out long lId))
				{
					oProps.ilfoValue = lId;
				}
			}
		}

		/// <summary>
		/// The part w:sName of the document, created before the first of the given parts when it is missing.
		/// </summary>
		private XmlElement _Part(string sName, params string[] aFollowers)
		{
			XmlElement oPart = DocumentElement.SelectSingleNode("w:" + sName, gb.NsMgr) as XmlElement;
			if (oPart == null)
			{
				oPart = CreateElement("w:" + sName, gb.cs_ns_w);
				XmlNode oNext = null;
				foreach (string sFollower in aFollowers)
				{
					oNext = oNext ?? DocumentElement.SelectSingleNode("w:" + sFollower, gb.NsMgr);
				}
				DocumentElement.InsertBefore(oPart, oNext);
			}
			return oPart;
		}
	}
}
