using System.Xml;
using CYNOVIO.Data;

namespace CYNOVIO.IMEX.Word
{
    /// <summary>
    /// Globals.
    /// </summary>
    internal static class gb
    {
        /// <summary>
        /// Namespace of MS Word.
        /// </summary>
        internal const string cs_ns_w = "http://schemas.microsoft.com/office/word/2003/wordml";

        /// <summary>
        /// VML namespace.
        /// </summary>
        internal const string cs_ns_v = "urn:schemas-microsoft-com:vml";

        /// <summary>
        /// Word office namespace.
        /// </summary>
        internal const string cs_ns_w10 = "urn:schemas-microsoft-com:office:word";

        /// <summary>
        /// Schema library namespace.
        /// </summary>
        internal const string cs_ns_sl = "http://schemas.microsoft.com/schemaLibrary/2003/core";

        /// <summary>
        /// Annotation markup namespace.
        /// </summary>
        internal const string cs_ns_aml = "http://schemas.microsoft.com/aml/2001/core";

        /// <summary>
        /// Word auxiliary hint namespace.
        /// </summary>
        internal const string cs_ns_wx = "http://schemas.microsoft.com/office/word/2003/auxHint";

        /// <summary>
        /// Office namespace.
        /// </summary>
        internal const string cs_ns_o = "urn:schemas-microsoft-com:office:office";

        /// <summary>
        /// Data types namespace.
        /// </summary>
        internal const string cs_ns_dt = "uuid:C2F41010-65B3-11d1-A29F-00AA00C14882";

        /// <summary>
        /// WordML SP2 namespace.
        /// </summary>
        internal const string cs_ns_wsp = "http://schemas.microsoft.com/office/word/2003/wordml/sp2";

        /// <summary>
        /// Word document.
        /// </summary>
        internal static XmlDocument Doc;

        /// <summary>
        /// Namespace manager.
        /// </summary>
        internal static XmlNamespaceManager NsMgr;

        /// <summary>
        /// Log writer.
        /// </summary>
        internal static ModuleLog Log;

        /// <summary>
        /// Module commands.
        /// </summary>
        internal static CommandSet Cmds;
    }

}
