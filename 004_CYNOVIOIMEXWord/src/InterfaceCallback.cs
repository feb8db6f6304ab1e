using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using CYNOVIO.Data;

namespace CYNOVIO.IMEX.Word
{
    /// <summary>
    /// Handler called for each node of the xml document.
    /// </summary>
    public delegate void XmlNodeEventHandler(XmlNode oNode);

    /// <summary>
    /// Helper class comprising some specific functions.
    /// </summary>
    public class XmlDocumentHelper
    {
        /// <summary>
        /// XmlDocument object the functionality relies upon.
        /// </summary>
        public XmlDocument Document
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor of the XmlDocumentHelper class.
        /// </summary>
        /// <param name="oDoc"></param>
        public XmlDocumentHelper(XmlDocument oDoc)
        {
            Document = oDoc;
        }

        /// <summary>
        /// Iterates all nodes below this document.
        /// </summary>
        /// <param name="fHandler"></param>
        public void IterateAllNodes(XmlNodeEventHandler fHandler)
        {
            if (Document != null && fHandler != null)
            {
                _IterateSubNodes(Document, fHandler);
            }
        }

        /// <summary>
        /// Iterates all nodes below this node.
        /// </summary>
        /// <param name="oNode"></param>
        /// <param name="fHandler"></param>
        protected void _IterateSubNodes(XmlNode oNode, XmlNodeEventHandler fHandler)
        {
            if (oNode != null && oNode.HasChildNodes)
            {
                // The walk goes depth first in pre-order: the handler sees each node before its
                // children. Changing the children of a node inside the handler changes the walk.
                foreach (XmlNode oChild in oNode.ChildNodes)
                {
                    // The document node itself is never passed to the handler, only the nodes
                    // below it.
                    fHandler(oChild);
                    _IterateSubNodes(oChild, fHandler);
                }
            }
        }
    }

    /// <summary>
    /// types of the enabled state.
    /// </summary>
    public enum ActiveStateSelectionType
    {
        /// <summary>
        /// UNKNOWN.
        /// </summary>
        UNKNOWN = 0,

        /// <summary>
        /// ACTIVES.
        /// </summary>
        ACTIVES = 1,

        /// <summary>
        /// INACTIVES.
        /// </summary>
        INACTIVES = 2,

        /// <summary>
        /// ALL.
        /// </summary>
        ALL = 3
    }

    /// <summary>
    /// Definition of the callback interface.
    /// Host application (Import/Export) has to provide an implementation 
    /// to overcome the need to gain datas from specific information objects.
    /// </summary>
    public interface IfcTemplateHost
    {
        /// <summary>
        /// Gets the debugging state.
        /// </summary>
        bool DebugMode { get; }

        /// <summary>
        /// Gets the formatting mode.
        /// </summary>
        bool FormattingMode { get; }

        /// <summary>
        /// Find a replacement for a given tag.
        /// </summary>
        /// <param name="oTag">Tag to find replacement for.</param>
        /// <returns></returns>
        FString FindReplacementForTag(ListEntry oTag);

        /// <summary>
        /// Find table data for a given table tag.
        /// </summary>
        /// <param name="sTag">Tableg tag.</param>
        /// <param name="aParams">Configuration parameters for the table.</param>
        /// <param name="riMaxTemplateLines">Maximum required template lines.</param>
        /// <param name="rbFormatted">Indicates formatted table data.</param>
        /// <returns>List of table records or null if there is no record data.</returns>
        List<TableRecord> FindTableData2(string sTag, ParamCollection aParams, out int riMaxTemplateLines, out bool rbFormatted);

        /// <summary>
        /// Find a picture.
        /// </summary>
        /// <param name="sTag">Tag of the picture.</param>
        /// <param name="aParams">Confioguration parameters.</param>
        /// <returns>String containing the picture or null if there is no picture.</returns>
        string FindPictureData(string sTag, ParamCollection aParams);

        /// <summary>
        /// MS Word save RTF to WordML.
        /// </summary>
        /// <param name="sRtf">RTF as a string.</param>
        /// <returns></returns>
        string ConvertRtf2WordML(string sRtf);
    }
}
