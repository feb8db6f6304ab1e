using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using CYNOVIO.Data;

namespace CYNOVIO.IMEX.Word
{
    /// <summary>
    /// Class hodling a paragraph element of a WordML template.
    /// It is able to parse the tagged paragraph and to replace them in a second step.
    /// </summary>
    public class WordParagraph
    {
        /// <summary>
        /// Tag start marker.
        /// </summary>
        protected const string csTagStartMarker = "<<";

        /// <summary>
        /// Tag end marker.
        /// </summary>
        protected const string csTagEndMarker = ">>";

        /// <summary>
        /// Tag delimiter character.
        /// </summary>
        protected const char ccTagDelimiter = '.';

        /// <summary>
        /// The paragraph element.
        /// </summary>
        protected XmlElement m_oParaElement;

        /// <summary>
        /// All run elements hold below the paragraph.
        /// </summary>
        protected XmlNodeList m_aRunElements;

        /// <summary>
        /// Template object for call back functionality.
        /// </summary>
        protected WordMLTemplate m_oTemplate;

        /// <summary>
        /// Gets the template object for call back functionality.
        /// </summary>
        public WordMLTemplate Template
        {
            get {
                return m_oTemplate;
            }
        }

        /// <summary>
        /// Gets the paragraph element.
        /// </summary>
        public XmlElement ParaElement
        {
            get
            {
                return m_oParaElement;
            }
        }

        /// <summary>
        /// Constructor of the paragraph class.
        /// </summary>
        /// <param name="oParaElement">Paragraph element.</param>
        /// <param name="oTemplate">Template object for call back functionality.</param>
		public WordParagraph(XmlElement oParaElement, WordMLTemplate oTemplate)
        {
            // Rejecting null here stops every later step from having to guard the paragraph
            // element; the template argument is stored without a check.
            if (oParaElement == null)
            {
                throw new System.ArgumentException("paragraph: p-element must not be null");
            }

            m_oParaElement = oParaElement;
			m_oTemplate = oTemplate;
            // The runs are read before the tag correction because the merge loops work on the
            // cached run list.
            _ParseRunElements();
            // Joining split tags in the constructor means every later replacement step sees each
            // complete tag inside one text element.
            _CorrectTagSplitting();
        }

        /// <summary>
        /// Parses run elements.
        /// </summary>
        private void _ParseRunElements()
        {
            // The result depends on the namespace manager in gb.NsMgr carrying the "w" prefix;
            // without it the query fails or finds nothing.
            m_aRunElements = m_oParaElement.SelectNodes("w:r", gb.NsMgr);
        }

        /// <summary>
        /// Gets run elements.
        /// </summary>
        public XmlNodeList RunElements
        {
            // The runs are re-read on every access, so callers see the runs that exist after
            // earlier edits rather than a stale cached list.
            get
            {
                _ParseRunElements();
                return m_aRunElements;
            }
        }

        /// <summary>
        /// Gets text elements.
        /// </summary>
        public List<XmlElement> TextElements
        {
            get
            {
                // This stays null when the paragraph has no runs, so callers have to test for null
                // as well as for an empty list.
                List<XmlElement> aTextElements = null;
                XmlNodeList aRuns = RunElements;

                if (aRuns != null && aRuns.Count > 0)
                {
                    aTextElements = new List<XmlElement>();

                    foreach (XmlElement oRun in aRuns)
                    {
                        // Only the first text element of each run is collected; runs without one
                        // are skipped.
                        XmlElement oTextElement = oRun.SelectSingleNode("w:t", gb.NsMgr) as XmlElement;
                        if (oTextElement != null)
                        {
                            aTextElements.Add(oTextElement);
                        }
                    }
                }
                return aTextElements;
            }
        }

        /// <summary>
        /// Deletes a text element from a paragraph.
        /// </summary>
        /// <param name="oTextElement">Text element to be deleted.</param>
        public void DeleteTextElement(XmlElement oTextElement)
        {
            // A null element or one without a parent is ignored without any error.
            if (oTextElement != null)
            {
                XmlElement oRunElement = oTextElement.ParentNode as XmlElement;
                if (oRunElement != null)
                {
                    oRunElement.RemoveChild(oTextElement);
                    // The whole run goes with its text, so no empty run is left behind; this
                    // expects the run to be a direct child of the paragraph.
                    m_oParaElement.RemoveChild(oRunElement);
                }
            }
        }

        /// <summary>
        /// Deletes all text elements behind a given text element in the paragraph.
        /// </summary>
        /// <param name="oTextElement">Text element where after this element will be deleted.</param>
        public void DeleteTextElementsAfter(XmlElement oTextElement)
        {
            if (oTextElement != null)
            {
                XmlElement oRunElement = oTextElement.ParentNode as XmlElement;
                if (oRunElement != null)
                {
                    // The run list is re-read first so the comparison below uses the current
                    // children of the paragraph.
                    _ParseRunElements();
                    bool bFound = false;
                    foreach (XmlElement oActRunElement in m_aRunElements)
                    {
                        // The flag is tested before the match, so the run that holds the given
                        // text element is kept and only the runs after it are removed.
                        if (bFound)
                        {
                            m_oParaElement.RemoveChild(oActRunElement);
                        }

                        if (oActRunElement == oRunElement)
                        {
                            bFound = true;
                        }
                    }
                    // The cached list is re-read because the removals above have left it out of
                    // date.
                    _ParseRunElements();
                }
            }
        }

        /// <summary>
        /// Corrects splitting of tag markers in the runs.
        /// </summary>
        private void _CorrectTagSplitting()
        {
            // The correction works in two passes. The first joins runs whose text splits a "<<" or
            // ">>" marker between two characters. The second joins every run from an opening
            // marker up to its closing marker into the run that opened the tag.
            if (m_aRunElements != null && m_aRunElements.Count > 0)
            {
                string sText = null;
                XmlElement oTagStart_RunElement = null;
                XmlElement oTagStart_TextElement = null;

                // Merge <t>s with exceeding markers
                if (m_aRunElements.Count > 1)
                {
                    // The loop reads the cached list by index while it removes runs; after each
                    // removal the list is re-read and the index kept, so the joined run is compared
                    // with its new neighbour.
                    for (int iRun=1; iRun<m_aRunElements.Count; iRun++)
                    {
                        XmlElement oPreviousText = m_aRunElements[iRun-1].SelectSingleNode("w:t", gb.NsMgr) as XmlElement;
                        XmlElement oActText = m_aRunElements[iRun].SelectSingleNode("w:t", gb.NsMgr) as XmlElement;
                        if (oPreviousText != null && oActText != null)
                        {
                            string sPreviousText = oPreviousText.InnerText;
                            string sActText = oActText.InnerText;
                            if (!string.IsNullOrEmpty(sPreviousText) && !string.IsNullOrEmpty(sActText))
                            {
                                // Example: "Name <" followed by "<Field" becomes "Name <<Field",
                                // so the marker test below can find the complete "<<".
                                if ((sPreviousText[sPreviousText.Length - 1] == '<' && sActText[0] == '<')
                                    || (sPreviousText[sPreviousText.Length - 1] == '>' && sActText[0] == '>')
                                    )
                                {
                                    oPreviousText.InnerText += oActText.InnerText;
                                    // The run is removed through the parent of the previous run,
                                    // so both runs must belong to the same parent.
                                    m_aRunElements[iRun-1].ParentNode.RemoveChild(m_aRunElements[iRun]);
                                    m_aRunElements = m_oParaElement.SelectNodes("w:r", gb.NsMgr);
                                    iRun--;
                                }
                            }
                        }
                    }

                    // recalc runs
                    m_aRunElements = m_oParaElement.SelectNodes("w:r", gb.NsMgr);
                }

                // Merge <t>s with split tags
                foreach (XmlElement oRunElement in m_aRunElements)
                {
                    XmlElement oTextElement = oRunElement.SelectSingleNode("w:t", gb.NsMgr) as XmlElement;
                    if (oTextElement != null)
                    {
                        sText = oTextElement.InnerText;
                        // The closing test runs before the opening test, so a text such as "x>> y
                        // <<z" first finishes the pending tag and then opens a new one.
                        if(_ClosesTag(sText))
                        {
                            int iClosePos = sText.IndexOf(csTagEndMarker);
                            // A closing marker only counts when a tag is open; otherwise the text
                            // is left as it is.
                            if (iClosePos >= 0 && oTagStart_TextElement != null)
                            {
                                // Example: with the text "ld>> rest", "ld>>" goes to the opening
                                // run and " rest" stays in this run.
                                string sClosing = sText.Substring(0, iClosePos + csTagEndMarker.Length);
                                string sRest = sText.Substring(iClosePos + csTagEndMarker.Length);
                                oTagStart_TextElement.InnerText += sClosing;
                                if (sRest.Length > 0)
                                {
                                    oTextElement.InnerText = sRest;
                                }
                                else
                                {
                                    // A run left with no text after the closing part has moved is
                                    // removed so that it leaves no empty run.
                                    oRunElement.ParentNode.RemoveChild(oRunElement);
                                }

                                // Clearing the state here stops the next run from being joined
                                // into a tag that is already complete.
                                oTagStart_RunElement = null;
                                oTagStart_TextElement = null;
                            }
                        }

                        // sText still holds the text from before the split, so a run that both
                        // closed and reopened a tag is checked against its original content.
                        if (_OpensTag(sText))
                        {
                            oTagStart_RunElement = oRunElement;
                            oTagStart_TextElement = oTextElement;
                        }
                        else if (oTagStart_RunElement != null)
                        {
                            // A run that lies fully inside an open tag is appended to the run that
                            // opened the tag and then removed.
                            oTagStart_TextElement.InnerText += oTextElement.InnerText;
                            oRunElement.ParentNode.RemoveChild(oRunElement);
                        }
                    }
                }

                // recalc runs
                m_aRunElements = m_oParaElement.SelectNodes("w:r", gb.NsMgr);
            }
        }

        /// <summary>
        /// Test function for tag opening, means tag end is not closed in the text node.
        /// </summary>
        /// <param name="sText"></param>
        /// <returns></returns>
        private static bool _OpensTag(string sText)
        {
            bool bOpens = false;
            if (!string.IsNullOrEmpty(sText))
            {
                // The last markers are compared, so for "<<a>> <<b" the final "<<" follows the
                // last ">>" and the text counts as opening a tag.
                int iOpenPos = sText.LastIndexOf(csTagStartMarker);
                int iClosePos = sText.LastIndexOf(csTagEndMarker);
                if (iOpenPos >= 0 && iOpenPos > iClosePos)
                {
                    bOpens = true;
                }
            }
            return bOpens;
        }

        /// <summary>
        /// Test function for tag closing, means tag start is not opend in the text node.
        /// </summary>
        /// <param name="sText"></param>
        /// <returns></returns>
        private static bool _ClosesTag(string sText)
        {
            bool bCloses = false;
            if (!string.IsNullOrEmpty(sText))
            {
                // The first markers are compared, so for "b>> <<c" the ">>" comes before the "<<"
                // and the text counts as closing a tag.
                int iOpenPos = sText.IndexOf(csTagStartMarker);
                int iClosePos = sText.IndexOf(csTagEndMarker);
                if (iClosePos >= 0)
                {
                    if (iOpenPos >= 0)
                    {
                        if (iClosePos < iOpenPos)
                        {
                            bCloses = true;
                        }
                    }
                    else
                    {
                        bCloses = true;
                    }
                }
            }
            return bCloses;
        }

        /// <summary>
        /// Sets a text to this paragraph.
        /// Existing text sections will be removed and the new text will replace the overall content.
        /// </summary>
        /// <param name="fsText">Text to be set into the paragraph.</param>
        /// <param name="bFormatted">Paragraph should be converted into a valid word paragraph.</param>
        public void SetText(FString fsText, bool bFormatted)
        {
            // A null FString leaves the paragraph unchanged, while an empty one clears the
            // remaining text below.
            if ((object)fsText != null)
            {
                // Every run except the last text run is dropped first, so the new value replaces
                // the whole content of the paragraph.
                XmlElement oTextElement = RemoveAllRunElementsButLastText(m_oParaElement);
                _ParseRunElements();

                if (!FString.IsNullOrEmpty(fsText))
                {
                    // Plain text is used when formatting is off or the value has no formatted
                    // form; only formatted values go to the template's RTF replacement.
                    if (!bFormatted || !fsText.HasFormatted)
                    {
                        string sValue = fsText.ToString();
                        sValue = _RemoveInvalidAsciis(sValue);
                        // Empty entries are dropped, so "\r\n" and blank lines never produce empty
                        // paragraphs. Example: "A\r\n\r\nB" gives the two lines "A" and "B".
                        string[] aLines = sValue.Split(new char[] { '\n', '\r', '\f' }, StringSplitOptions.RemoveEmptyEntries);
                        if (aLines != null && aLines.Length > 0)
                        {
                            oTextElement.InnerText = aLines[0];
                            if (aLines.Length > 1)
                            {
                                XmlElement oActPara = m_oParaElement;
                                for (int iPara = 1; iPara < aLines.Length; iPara++)
                                {
                                    // Each extra line becomes a new paragraph inserted after the
                                    // previous one, so the lines keep their order in the document.
                                    oActPara = DuplicateParagraph(oActPara, aLines[iPara]);
                                }
                            }
                        }
                    } else {
                        m_oTemplate.ReplaceParagraphByRtf(this, fsText.Formatted);
                    }
                }
                else {
                    // An empty value keeps one empty text run so the paragraph stays valid and can
                    // be filled again.
                    oTextElement.InnerText = "";
                }
            }
        }

        /// <summary>
        /// Sets a text to this paragraph.
        /// Existing text sections will be removed and the new text will replace the overall content.
        /// </summary>
        /// <param name="oTextElement">Text element to be replaced.</param>
        /// <param name="sText">Text to be set into the paragraph.</param>
        public void SetText(XmlElement oTextElement, string sText)
        {
            // This overload replaces one text element inside the paragraph and keeps the runs in
            // front of it.
            if (oTextElement != null)
            {
                if (!string.IsNullOrEmpty(sText))
                {
                    sText = _RemoveInvalidAsciis(sText);
                    string[] aLines = sText.Split(new char[] { '\n', '\r', '\f' }, StringSplitOptions.RemoveEmptyEntries);
                    if (aLines != null && aLines.Length > 0)
                    {
                        oTextElement.InnerText = aLines[0];
                        if (aLines.Length > 1)
                        {
                            // The run index comes from the cached list, so it is correct only
                            // while that list matches the paragraph.
                            int iPos = _FindRunElementIndex(oTextElement);
                            // The last line is cloned first, directly after this paragraph, and it
                            // takes the runs from the split position on. The middle lines are then
                            // inserted in between, so the final order is first, middle lines,
                            // last.
                            XmlElement oLastNewPara = DuplicateParagraph(m_oParaElement, aLines[aLines.Length - 1], iPos);
                            if (aLines.Length > 2)
                            {
                                XmlElement oActPara = m_oParaElement;
                                for (int iPara = 1; iPara < aLines.Length - 1; iPara++)
                                {
                                    oActPara = DuplicateParagraph(oActPara, aLines[iPara]);
                                }
                            }

                            // The runs after the replaced text now live in the paragraph holding
                            // the last line, so they are removed here to avoid showing them twice.
                            DeleteTextElementsAfter(oTextElement);
                        }
                    }
                }
                else
                {
                    // An empty or null text removes the text element together with its run.
                    DeleteTextElement(oTextElement);
                }
            }
        }

        /// <summary>
        /// Removes invalid ascii codes which might harm the xml based WordML data.
        /// </summary>
        /// <param name="sText"></param>
        /// <returns></returns>
        private string _RemoveInvalidAsciis(string sText)
        {
            if (!string.IsNullOrEmpty(sText))
            {
                int iPos = -1;
                // One character is removed per search, so the cost grows with the number of
                // control characters; tab, line feed, carriage return and form feed are not in the
                // set and are kept.
                do
                {
                    iPos = sText.IndexOfAny(new char[] { ((char)0X0000), ((char)0X0001), ((char)0x0002), ((char)0x0003), ((char)0x0004), ((char)0x0005), ((char)0x0006), ((char)0x0007), ((char)0x0008), ((char)0x000b), ((char)0x000e), ((char)0x000f), ((char)0x0010), ((char)0x0011), ((char)0x0012), ((char)0x0013), ((char)0x0014), ((char)0x0015), ((char)0x0016), ((char)0x0017), ((char)0x0018), ((char)0x0019), ((char)0x001a), ((char)0x001b), ((char)0x001c), ((char)0x001d), ((char)0x001e), ((char)0x001f) });
                    if (iPos > -1)
                    {
                        sText = sText.Remove(iPos, 1);
                    }
                }
                while (iPos > -1);
            }
            return sText;
        }

        /// <summary>
        /// Replaces this paragraph by one or more paragraphs, based on the list of Xml strings sent.
        /// </summary>
        /// <param name="aParagraphXmls">List of paragraph Xml strings.</param>
        public void ReplaceByParagraphs(List<string> aParagraphXmls)
        {
            if (aParagraphXmls != null && aParagraphXmls.Count > 0)
            {
                // The first XML replaces the content of this paragraph in place, so the paragraph
                // element itself stays where it is in the document.
                m_oParaElement.InnerXml = aParagraphXmls[0];
            }

            if (aParagraphXmls != null && aParagraphXmls.Count > 1)
            {
                for (int iPara=1; iPara< aParagraphXmls.Count; iPara++)
                {
                    XmlElement oNewPara = m_oParaElement.OwnerDocument.CreateElement("w:p", gb.cs_ns_w);
                    oNewPara.InnerXml = aParagraphXmls[iPara];
                    // Each new paragraph goes after the last one added, and m_oParaElement moves
                    // on with it, so the list order is kept. After the loop this object points to
                    // the last paragraph.
                    m_oParaElement.ParentNode.InsertAfter(oNewPara, m_oParaElement);
                    m_oParaElement = oNewPara;
                }
            }
        }

        /// <summary>
        /// Finds the run element index in the list of all run elements.
        /// </summary>
        /// <param name="oTextElement"></param>
        /// <returns></returns>
        private int _FindRunElementIndex(XmlElement oTextElement)
        {
            int iPos = -1;

            if (oTextElement != null)
            {
                XmlElement oRunElement = oTextElement.ParentNode as XmlElement;
                if (oRunElement != null)
                {
                    if (m_aRunElements != null && m_aRunElements.Count > 0)
                    {
                        for (int iRun = 0; iRun < m_aRunElements.Count; iRun++)
                        {
                            if (oRunElement == m_aRunElements[iRun])
                            {
                                iPos = iRun;
                                break;
                            }
                        }
                    }
                }
            }

            return iPos;
        }

        /// <summary>
        /// Sets a picture to this paragraph.
        /// Existing text and sections will be removed and the new picture will replace the overall content.
        /// </summary>
        /// <param name="sXml">Picture Xml element to be set into the paragraph.</param>
		public void SetPicture(string sXml)
        {
            // Every run except the last picture run is dropped first; when no picture run exists,
            // a new empty run with a w:pict is created.
            XmlElement oPicElement = RemoveAllRunElementsButLastPic(m_oParaElement);
            _ParseRunElements();

            // The old picture content is cleared before the new fragment goes in; a null XML
            // leaves the picture empty.
            oPicElement.InnerText = "";
            if (sXml != null)
            {
                // The fragment is created from gb.Doc, so the paragraph must belong to that same
                // document or AppendChild fails.
                XmlDocumentFragment oFragment = gb.Doc.CreateDocumentFragment();
                oFragment.InnerXml = sXml;
                oPicElement.ParentNode.ReplaceChild(oFragment, oPicElement);
            }
        }

        /// <summary>
        /// Static function for general usage.
        /// Removes all r-elements but the last, so all remaining text will be part of this element.
        /// </summary>
        /// <param name="oParaElement"></param>
        /// <returns></returns>
		public static XmlElement RemoveAllRunElementsButLastText(XmlElement oParaElement)
        {
            XmlElement oTextElement = null, oLastTextRunElement = null;

            if (oParaElement != null)
            {
                XmlNodeList aRunElements = oParaElement.SelectNodes("w:r", gb.NsMgr);
                if (aRunElements != null && aRunElements.Count > 0)
                {
                    XmlElement oRunElement = null;
                    XmlElement oActTextElement = null;
                    // The runs are searched from the end, so the last run holding a text element
                    // is the one kept.
                    for (int iRun= aRunElements.Count -1; iRun>=0 ; iRun--)
                    {
                        oRunElement = aRunElements[iRun] as XmlElement;
                        if (oRunElement != null)
                        {
                            oActTextElement = oRunElement.SelectSingleNode("w:t", gb.NsMgr) as XmlElement;
                            if (oActTextElement != null)
                            {
                                oLastTextRunElement = oRunElement;
                                oTextElement = oActTextElement;
                                break;
                            }
                        }
                    }

                    // When no run holds text, oLastTextRunElement stays null, every run is
                    // removed, and the block below creates a new empty run.
                    foreach (XmlElement oActRunElement in aRunElements)
                    {
                        if (oActRunElement != oLastTextRunElement)
                        {
                            oParaElement.RemoveChild(oActRunElement);
                        }
                    }

                    aRunElements = oParaElement.SelectNodes("w:r", gb.NsMgr);
                }

                if (aRunElements == null || aRunElements.Count == 0)
                {
                    // New elements come from gb.Doc, so the paragraph must belong to that
                    // document.
                    oLastTextRunElement = gb.Doc.CreateElement("w:r", gb.cs_ns_w);
                    oTextElement = gb.Doc.CreateElement("w:t", gb.cs_ns_w);
                    oLastTextRunElement.AppendChild(oTextElement);
                    oParaElement.AppendChild(oLastTextRunElement);
                }
            }

            return oTextElement;
        }


        /// <summary>
        /// Static function for general usage.
        /// Removes all r-elements but the last one holding a picture, so the picture will be part of this element.
        /// </summary>
        /// <param name="oParaElement"></param>
        /// <returns></returns>
		public static XmlElement RemoveAllRunElementsButLastPic(XmlElement oParaElement)
        {
            XmlElement oPictElement = null, oLastPictRunElement = null;

            if (oParaElement != null)
            {
                XmlNodeList aRunElements = oParaElement.SelectNodes("w:r", gb.NsMgr);
                if (aRunElements != null && aRunElements.Count > 0)
                {
                    XmlElement oRunElement = null;
                    XmlElement oActPictElement = null;
                    // The runs are searched from the end, so the last run holding a w:pict is the
                    // one kept.
                    for (int iRun = aRunElements.Count - 1; iRun >= 0; iRun--)
                    {
                        oRunElement = aRunElements[iRun] as XmlElement;
                        if (oRunElement != null)
                        {
                            oActPictElement = oRunElement.SelectSingleNode("w:pict", gb.NsMgr) as XmlElement;
                            if (oActPictElement != null)
                            {
                                oLastPictRunElement = oRunElement;
                                oPictElement = oActPictElement;
                                break;
                            }
                        }
                    }

                    foreach (XmlElement oActRunElement in aRunElements)
                    {
                        if (oActRunElement != oLastPictRunElement)
                        {
                            oParaElement.RemoveChild(oActRunElement);
                        }
                    }

                    aRunElements = oParaElement.SelectNodes("w:r", gb.NsMgr);
                }

                if (aRunElements == null || aRunElements.Count == 0)
                {
                    oLastPictRunElement = gb.Doc.CreateElement("w:r", gb.cs_ns_w);
                    oPictElement = gb.Doc.CreateElement("w:pict", gb.cs_ns_w);
                    oLastPictRunElement.AppendChild(oPictElement);
                    oParaElement.AppendChild(oLastPictRunElement);
                }
            }

            return oPictElement;
        }

        /// <summary>
        /// Static function for general usage.
        /// Duplicates a paragraph, appends the p-element into the xml below the pargraph to be duplicated.
        /// </summary>
        /// <param name="oParaToBeDuplicated">Paragraph to be duplicated.</param>
        /// <param name="sNewText">New text to be set into the paragraph.</param>
        /// <returns>The new node.</returns>
		public static XmlElement DuplicateParagraph(XmlElement oParaToBeDuplicated, string sNewText)
        {
            return DuplicateParagraph(oParaToBeDuplicated, sNewText, -1);
        }

        /// <summary>
        /// Static function for general usage.
        /// Duplicates a paragraph, appends the p-element into the xml below the pargraph to be duplicated.
        /// </summary>
        /// <param name="oParaToBeDuplicated">Paragraph to be duplicated.</param>
        /// <param name="sNewText">New text to be set into the paragraph.</param>
        /// <param name="iFromRunIdx">ID of the run element in the elements collection where the first elements will be deleted before the duplication.</param>
        /// <returns>The new node.</returns>
		public static XmlElement DuplicateParagraph(XmlElement oParaToBeDuplicated, string sNewText, int iFromRunIdx)
        {
            // Clone is a deep copy, so the new paragraph keeps the paragraph properties and run
            // formatting of the original.
            XmlElement oRetVal = oParaToBeDuplicated.Clone() as XmlElement;

            if (sNewText != null)
            {
                // With a run index, the runs before that index are removed and the text of the
                // first remaining run is replaced. Without one, only a single text run is kept.
                if (iFromRunIdx > -1)
                {
                    XmlNodeList aRunElements = oRetVal.SelectNodes("w:r", gb.NsMgr);
                    if (aRunElements != null && aRunElements.Count > 0)
                    {
                        // The node list was read before any removal, so its indices still refer to
                        // the runs of the clone as they were at the start.
                        for (int iRunIdx = 0; iRunIdx < aRunElements.Count; iRunIdx++)
                        {
                            if (iRunIdx >= iFromRunIdx)
                            {
                                break;
                            }

                            oRetVal.RemoveChild(aRunElements[iRunIdx]);
                        }

                        aRunElements = oRetVal.SelectNodes("w:r", gb.NsMgr);
                        if (aRunElements != null && aRunElements.Count > 0)
                        {
                            XmlElement oTextElement = aRunElements[0].SelectSingleNode("w:t", gb.NsMgr) as XmlElement;
                            if (oTextElement != null)
                            {
                                oTextElement.InnerText = sNewText;
                            }
                        }
                    }
                }
                else
                {
                    XmlElement oTextElement = RemoveAllRunElementsButLastText(oRetVal);
                    oTextElement.InnerText = sNewText;
                }
            }

            // The clone is inserted directly after its source, so the source paragraph must
            // already have a parent.
            oParaToBeDuplicated.ParentNode.InsertAfter(oRetVal, oParaToBeDuplicated);
            return oRetVal;
        }
    }
}
