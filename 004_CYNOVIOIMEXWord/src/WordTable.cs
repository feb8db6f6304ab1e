using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using CYNOVIO.Data;

namespace CYNOVIO.IMEX.Word
{
    /// <summary>
    /// Class comprising columns of a table in Word.
    /// </summary>
    public class WordTableColumn
    {
        /// <summary>
        /// Gets or sets the width of the WordTableColumn.
        /// </summary>
        public int Width
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Class comprising rows of a table in Word.
    /// </summary>
    public class WordTableRow
    {
        /// <summary>
        /// Gets or sets the row element root.
        /// </summary>
        internal XmlElement RowElement;

        /// <summary>
        /// the WordML template for callback functionality.
        /// </summary>
        protected WordMLTemplate m_oTemplate;

        /// <summary>
        /// Indicates that the table is formatted or not, means tbl, row and cell elemens have to be present and must match the defined standard.
        /// </summary>
        protected bool m_bFormatted;

        /// <summary>
        /// List of word table cell objects holding and gaining access onto the cell and paragraph elements.
        /// </summary>
        public List<WordTableCell> Cells;

        /// <summary>
        /// Constructor of the word table row class.
        /// Parses the row element of the xml.
        /// </summary>
        /// <param name="oRowElement">Row element root.</param>
        /// <param name="bFormatted">Indicates that the table is formatted or not, means tbl, row and cell elemens have to be present and must match the defined standard.</param>
        /// <param name="oTemplate">WordMLTemplate instance for callback functionality.</param>
        public WordTableRow(XmlElement oRowElement, bool bFormatted, WordMLTemplate oTemplate)
        {
            m_bFormatted = bFormatted;
            m_oTemplate = oTemplate;
            RowElement = oRowElement;
            // Cells stays null when the row has no w:tc elements, so callers must test for null.
            Cells = _ParseCells(oRowElement);
        }

        /// <summary>
        /// Creates a xml srting out of the row.
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            if (RowElement == null)
            {
                return null;
            }
            else
            {
                return RowElement.OuterXml;
            }
        }

        /// <summary>
        /// Parses the cell elements below the row element.
        /// </summary>
        /// <param name="oRowElement"></param>
        /// <returns></returns>
        private List<WordTableCell> _ParseCells(XmlElement oRowElement)
        {
            List<WordTableCell> aCells = null;

            if (oRowElement != null)
            {
                XmlNodeList aCellElements = oRowElement.SelectNodes("w:tc", gb.NsMgr);
                if (aCellElements != null && aCellElements.Count > 0)
                {
                    aCells = new List<WordTableCell>();
                    foreach (XmlElement oCellElement in aCellElements)
                    {
                        WordTableCell oActCell = _ParseCell(oCellElement);
                        if (oActCell != null)
                        {
                            aCells.Add(oActCell);
                        }
                    }
                }
            }

            return aCells;
        }

        /// <summary>
        /// Parses a cell element into a new WordTableCell-object.
        /// </summary>
        /// <param name="oCellElement">Element for cell element root.</param>
        /// <returns></returns>
        private WordTableCell _ParseCell(XmlElement oCellElement)
        {
            WordTableCell oCell = null;

            if (oCellElement != null)
            {
                oCell = new WordTableCell(oCellElement, m_bFormatted, m_oTemplate);
            }
            return oCell;
        }
    }

    /// <summary>
    /// Class comprising cell elemens of the table.
    /// </summary>
    public class WordTableCell
    {
        /// <summary>
        /// Xml root element of the cell.
        /// </summary>
        protected XmlElement m_oCellElement;
        
        /// <summary>
        /// WordParagraph instance containg the word paragraph element.
        /// </summary>
        protected WordParagraph m_oPara;

        /// <summary>
        /// WordMLTemplate instance for callback functionality.
        /// </summary>
        protected WordMLTemplate m_oTemplate;

        /// <summary>
        /// Formatter data flag.
        /// </summary>
        protected bool m_bFormatted;

        /// <summary>
        /// Gets or sets the complete, maybe fromatted text of the word table cell.
        /// </summary>
        public FString Text
        {
            get
            {
                FString foText = null;

                if (m_oPara != null)
                {
                    List<XmlElement> aTextElements = m_oPara.TextElements;
                    if (aTextElements != null && aTextElements.Count > 0)
                    {
                        // The cell text is the text of all text elements of the first paragraph
                        // joined together; it is null when there is no paragraph or no text.
                        foText = FString.Empty;
                        foreach (XmlElement oTextElement in aTextElements)
                        {
                            foText = (FString)((string)foText + oTextElement.InnerText);
                        }
                    }
                }

                return foText;
            }
            set
            {
                // An empty cell gets a paragraph first, so every later set has a paragraph to
                // write into.
                if (m_oPara == null)
                {
                    _CreateParagraph();
                }

                // A value that starts with a w:pict element is inserted as picture XML; everything
                // else is set as text.
                if (_IsPictureXml((string)value))
                {
                    m_oPara.SetPicture((string)value);
                }
                else
                {
                    m_oPara.SetText(value, m_bFormatted);
                }
            }
        }

        /// <summary>
        /// Indicates that a given string contains a word picture xml indicating a picture.
        /// If true, than the string is a xml string which has to be processed differently.
        /// </summary>
        /// <param name="sValue">String with xml data.</param>
        /// <returns></returns>
        private bool _IsPictureXml(string sValue)
        {
            if (sValue == null)
            {
                return false;
            }

            // The test is case-sensitive and does not allow leading whitespace.
            return sValue.StartsWith("<w:pict");
        }

        /// <summary>
        /// Constructor of the word table cell class.
        /// Parses the cell element of the word xml to gain access.
        /// </summary>
        /// <param name="oCellElement">Xml root element of the cell.</param>
        /// <param name="bFormatted">Formatter data flag.</param>
        /// <param name="oTemplate">WordMLTemplate instance for callback functionality.</param>
        public WordTableCell(XmlElement oCellElement, bool bFormatted, WordMLTemplate oTemplate)
        {
            if (oCellElement == null)
            {
                throw new System.ArgumentException("element must not be null");
            }

            m_oCellElement = oCellElement;
            m_bFormatted = bFormatted;
            m_oTemplate = oTemplate;
            _ParseCellElement();
        }

        /// <summary>
        /// Creates a paragraph below the cell element.
        /// </summary>
        private void _CreateParagraph()
        {
            XmlElement oNewPara = gb.Doc.CreateElement("w:p", gb.cs_ns_w);
            m_oCellElement.AppendChild(oNewPara);
            m_oPara = new WordParagraph(oNewPara, m_oTemplate);
        }

        /// <summary>
        /// Parses the cell element and gains direct access to an existing paragraph if ther is one.
        /// </summary>
        private void _ParseCellElement()
        {
            // Only the first paragraph of the cell is managed; any further paragraphs are left as
            // they are.
            XmlNode oParaNode = m_oCellElement.SelectSingleNode("w:p", gb.NsMgr);
            if (oParaNode is XmlElement)
            {
                m_oPara = new WordParagraph(oParaNode as XmlElement, m_oTemplate);
            }
        }
    }

    /// <summary>
    /// Class comprising a word table.
    /// </summary>
    public class WordTable
    {
        /// <summary>
        /// Xml root element.
        /// </summary>
        protected XmlElement m_oTableElement;

        /// <summary>
        /// Row templates filled flag, row templates = true are the rows designed by the template author to be filled 
        /// with data rows.
        /// </summary>
        protected bool m_bTemplateRowsFilled;

        /// <summary>
        /// Formatted flag, that means that the table is conformed to the wml word standards.
        /// </summary>
        protected bool m_bFormatted;

        /// <summary>
        /// List of word table rows.
        /// </summary>
        public List<WordTableRow> Rows;

        /// <summary>
        /// New row templates as string for later cloning.
        /// </summary>
        protected string m_sNewRowXmlTemplate;

        /// <summary>
        /// Multiple new row templates as string list for later cloning.
        /// </summary>
        protected List<string> m_aNewRowXmlTemplates;

        /// <summary>
        /// Number of word multi-line template lines required, which is the maximum count of lines a row of the table will ever have.
        /// </summary>
        protected int m_iRequiredTemplateLines;
                
        /// <summary>
        /// WordMLTemplate instance for callback functionality.
        /// </summary>
		protected WordMLTemplate m_oTemplate;

        /// <summary>
        /// Constructor of the word table class.
        /// Parses the element into the rows and cells.
        /// </summary>
        /// <param name="oTableElement">Xml root element.</param>
        /// <param name="bFormatted">Formatted flag, that means that the table is conformed to the wml word standards.</param>
        /// <param name="oTemplate">WordMLTemplate instance for callback functionality.</param>
		public WordTable(XmlElement oTableElement, bool bFormatted, WordMLTemplate oTemplate)
        {
            m_oTableElement = oTableElement;
            m_bFormatted = bFormatted;
            m_oTemplate = oTemplate;

            // The name test uses the prefixed name, so the table must use the "w" prefix.
            if (m_oTableElement != null && m_oTableElement.Name == "w:tbl")
            {
                _ParseTable();
            }
            else
            {
                throw new System.ArgumentException("wrong xml element for table root");
            }
        }

        /// <summary>
        /// Parses the table element below the root.
        /// </summary>
        private void _ParseTable()
        {
            _ParseRows();
        }

        /// <summary>
        /// Parses the row elements below the table element.
        /// </summary>
        private void _ParseRows()
        {
            XmlNodeList aRows = m_oTableElement.SelectNodes("w:tr", gb.NsMgr);
            if (aRows != null && aRows.Count > 0)
            {
                // Rows stays null when the table has no w:tr elements, and SetRecords then fails
                // when it reads Rows.Count.
                Rows = new List<WordTableRow>();
                foreach (XmlElement oRow in aRows)
                {
                    WordTableRow oActRow = new WordTableRow(oRow, m_bFormatted, m_oTemplate);
                    Rows.Add(oActRow);
                }
            }
        }

        /// <summary>
        /// Sets record to the table.
        /// The counts of records must not exceed the number of row templates the author prepared in the template
        /// otherwise the function performs no operation at all.
        /// </summary>
        /// <param name="aRecords">List of table records.</param>
        /// <param name="iMaxTemplateLines">Number of word multi-line template lines required, which is the maximum count of lines a row of the table will ever have.</param>
        public void SetRecords(List<TableRecord> aRecords, int iMaxTemplateLines)
        {
            m_iRequiredTemplateLines = iMaxTemplateLines;
            // The last iMaxTemplateLines rows of the table are the template rows. When there are
            // fewer rows than that, no record is added and the problem is only logged.
            if (this.Rows.Count >= iMaxTemplateLines)
            {
                if (aRecords != null && aRecords.Count > 0)
                {
                    foreach (TableRecord oAct in aRecords)
                    {
                        _AddRecord(oAct);
                    }
                }
            }
            else
            {
                gb.Log.Add("Table: Not enough row(s) defined in template.");
            }
        }

        /// <summary>
        /// Add or update a record in the table.
        /// </summary>
        /// <param name="oRec">Record data.</param>
        private void _AddRecord(TableRecord oRec)
        {
            if (oRec != null && oRec.RegularRowCount > 0 && oRec.ColumnCountMax() > 0)
            {
                List<WordTableRow> aCountedRows = new List<WordTableRow>();
                int iRowIndex_Regular, iNumberOfRows;

                // The template rows are taken off only once, on the first record, so every later
                // record is cloned from the same saved XML.
                if (!m_bTemplateRowsFilled)
                {
                    // Remove all template rows behind the template rows of the first called record and store them to be cloned later
                    int iFirstTemplateID = this.Rows.Count - m_iRequiredTemplateLines;
                    WordTableRow oRow = null;
                    m_aNewRowXmlTemplates = new List<string>();
                    for (int iTemplate = 0; iTemplate < m_iRequiredTemplateLines; iTemplate++)
                    {
                        oRow = this.Rows[iFirstTemplateID];
                        m_aNewRowXmlTemplates.Add(oRow.ToXml());
                        m_oTableElement.RemoveChild(oRow.RowElement);
                        this.Rows.Remove(oRow);
                    }

                    m_bTemplateRowsFilled = true;
                }

                // Add/Clone complete regular template row(s) at the end of the table
                iRowIndex_Regular = 0;
                // Regular row i is cloned from template i, so RegularRowCount must not be larger
                // than the number of template lines.
                for (; iRowIndex_Regular < oRec.RegularRowCount; iRowIndex_Regular++)
                {
                    // take cloned new template row and append it to the table
                    aCountedRows.Add(_AppendRow(iRowIndex_Regular));
                }

                // Clone complete additional template row(s) at the end of the table
                for (int iAddRecCnt =0; iAddRecCnt<oRec.AdditionalRecordCount; iAddRecCnt++)
                {
                    for (int iAddRowCnt=0; iAddRowCnt<oRec.AdditionalRecordSize; iAddRowCnt++)
                    {
                        // take cloned new template row and append it to the table
                        int iRowIdx = iRowIndex_Regular + iAddRowCnt;
                        aCountedRows.Add(_AppendRow(iRowIdx));
                    }
                }

                iNumberOfRows = oRec.RegularRowCount + oRec.AdditionalRows.Count;
                // Cells are filled only when the number of cloned rows matches the expected count;
                // otherwise the rows stay unfilled in the table.
                if (aCountedRows.Count == iNumberOfRows)
                {
                    int iMax = -1;

                    // Fill all regular row cells
                    iRowIndex_Regular = 0;
                    for (; iRowIndex_Regular < oRec.RegularRowCount; iRowIndex_Regular++)
                    {
                        // Only as many cells are filled as both the row and the data have, so any
                        // extra on either side is ignored.
                        iMax = System.Math.Min(aCountedRows[iRowIndex_Regular].Cells.Count, oRec.RegularRows[iRowIndex_Regular].Count) - 1;
                        for (int iCell=0; iCell <= iMax; iCell++)
                        {
                            aCountedRows[iRowIndex_Regular].Cells[iCell].Text = oRec.RegularRows[iRowIndex_Regular][iCell];
                        }
                    }

                    // iRowIndex_Regular now points past the regular rows and keeps advancing
                    // through the additional rows, while iRowIdx_Counted indexes the additional
                    // data.
                    int iRowIdx_Counted = 0;
                    for (int iAddRecCnt=0; iAddRecCnt<oRec.AdditionalRecordCount; iAddRecCnt++)
                    {
                        for (int iAddRowCnt=0; iAddRowCnt<oRec.AdditionalRecordSize; iAddRowCnt++)
                        {
                            iMax = System.Math.Min(aCountedRows[iRowIndex_Regular].Cells.Count, oRec.AdditionalRows[iRowIdx_Counted].Count) - 1;
                            for (int iCell=0; iCell <= iMax; iCell++)
                            {
                                aCountedRows[iRowIndex_Regular].Cells[iCell].Text = oRec.AdditionalRows[iRowIdx_Counted][iCell];
                            }
                            iRowIndex_Regular++;
                            iRowIdx_Counted++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends a row element to the xml.
        /// </summary>
        /// <param name="iTemplateRow">ID of the template row (0 = first template).</param>
        /// <returns></returns>
        private WordTableRow _AppendRow(int iTemplateRow)
        {
            WordTableRow oNewRow = null;

            // An empty template string gives a null row, and the fill loops above would then fail
            // on it.
            if (!string.IsNullOrEmpty(m_aNewRowXmlTemplates[iTemplateRow]))
            {
                XmlDocumentFragment oFragment = gb.Doc.CreateDocumentFragment();
                oFragment.InnerXml = m_aNewRowXmlTemplates[iTemplateRow];
                // The fragment holds a single row element, so AppendChild returns that row; rows
                // are always appended at the end of the table.
                oNewRow = new WordTableRow(m_oTableElement.AppendChild(oFragment) as XmlElement, m_bFormatted, m_oTemplate);
            }
            return oNewRow;
        }
    }
}
