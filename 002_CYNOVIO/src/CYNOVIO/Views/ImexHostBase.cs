using System;
using CYNOVIO.Data;
using CYNOVIO.PluginDefs;
using CYNOVIO.VisualNet;
using System.Collections.Specialized;
using System.IO;
using DevExpress.XtraRichEdit;
using CYNOVIO.ComponentDefs;
using CYNOVIO.Charts;
using System.Runtime.InteropServices;

namespace CYNOVIO.Views
{
    /// <summary>
    /// Host side of the import/export plug-in interface. It holds the project, the problem text and
    /// the progress state shared by derived wrappers.
    /// </summary>
    [ComVisible(true)]
    public class ImexHostBase : IfcImexHostEx
    {
        #region Constructor
        protected ImexHostBase()
        {
        }
        #endregion

        #region IfcImportHost Members

        /// <summary>
        /// Returns a free form text, which tells all errors and warnings which occured while importing data. If real 
		/// application problems occur, the importer must make the application uncloseable till the problem is fixed.
        /// </summary>
        public string ProblemMessages
        {
            get
            {
                return m_sProblemMessages;
            }
        }
        #endregion

        #region IfcExportHost Members

        /// <summary>
        /// Raised during the import to indicate any status change.
        /// </summary>
        public event StatusMessageHandlerType StatusMessageRaised;

        /// <summary>
        /// Converts a RTF text into a WordML text.
        /// </summary>
        /// <param name="sRtf">
        /// A RTF encoded string. Every RTF character outside the ASCII range must be written in the escaped 
        /// style "\'hh", where 'hh' is the hex code of the byte in an eight bit windows code page. 
        /// </param>
        /// <returns>
        /// A valid WordML string.
        /// </returns>
        public string ConvertRtf2WordML(string sRtf)
        {
            // The rich edit server is created on first use and reused for all later conversions.
            if (m_oRtfServer == null)
                m_oRtfServer = new RichEditDocumentServer();
            m_oRtfServer.RtfText = sRtf;
            return m_oRtfServer.WordMLText;
        }

        /// <summary>
        /// Tells the Host, that the export has finished and provides tool tip information.
        /// </summary>
        /// <param name="sProblemMessages">
        /// A string, classifying the success of the export. Should be an empty string if no problems occur or 
        /// a message with descriptio information.
        /// </param>
        public void Finished(string sProblemMessages)
        {
            // Resets the pseudo progress, so the next out-of-range percentage starts again from
            // 10.
            m_sProblemMessages = sProblemMessages;
            m_iPercentage = 0;
        }

        /// <summary>
        /// Gets a confuration value from the host application.
        /// </summary>
        /// <param name="sKey">
        /// Configuration key. Note that some available through the configuration it self some values are contained in the
        /// class App. In this case the values must be accessed with the direct accessor. Deprecated, beacuse not all
        /// importers were supporting this mechanism. Acceptable is [templatedircomplete] and [exportdircomplete]. Just to
        /// support more Importers, which couldn't care themselves.
        /// </param>
        /// <param name="sDefaultValue">
        /// Value to be used the key is unknown!
        /// </param>
        /// <returns>
        /// String representation of the value. For Booleans use "1" or "0", for string use the result directly.
        /// </returns>
        public string GetConfigValue(string sKey, string sDefaultValue)
        {
            string sRetVal = null;
            // The two bracketed keys are read from application properties instead of the prefixed
            // store. For them sDefaultValue is ignored.
            if (sKey == "[templatedircomplete]")
                sRetVal = WELVAVEX.Configuration.Config.Applic.TemplateDirComplete;
            else if (sKey == "[outputdircomplete]")
                sRetVal = WELVAVEX.Configuration.Config.Applic.ExportDirCurrent;
            else
                sRetVal = WELVAVEX.Configuration.Config.GetValue(ImexHostBase.csImexConfigPrefix + sKey, sDefaultValue);
            return sRetVal;
        }

        /// <summary>
        /// Sets a config value of the host application.
        /// </summary>
        /// <param name="sKey">
        /// A unique key.
        /// </param>
        /// <param name="sValue">
        /// Respecitvley String representation of the value ("1" or "0" or string).
        /// </param>
        public void SetConfigValue(string sKey, string sValue)
        {
            // The output directory key updates the application property and is also stored under
            // the prefixed key.
            if (sKey == "[outputdircomplete]")
                WELVAVEX.Configuration.Config.Applic.ExportDirCurrent = sValue;
            WELVAVEX.Configuration.Config.PutValue(ImexHostBase.csImexConfigPrefix + sKey, sValue);
        }

        /// <summary>
        /// To report any progress after certain amounts of percentage the host application to use this to report the
        /// current status of the operation. This method mirror the mechanism mentioned in "About Interfaces"
        /// </summary>
        /// <param name="iPercentage">
        /// Integer [0..100].
        /// </param>
        /// <param name="sMessage">
        /// Real text, maximum 100 characters!
        /// </param>
        public void ReportProgress(int iPercentage, string sMessage)
        {
            // Only the message is forwarded and iPercentage is ignored. Without subscribers the
            // message is dropped.
            if (StatusMessageRaised != null)
                StatusMessageRaised(sMessage);
        }
        #endregion

        #region IfcImexHostEx Members

        /// <summary>
        /// Get the actual picture of a diagram indicated by an ID. This method is primary provided to generate diagram
        /// images for the additional contents for Office documents.
        /// </summary>
        /// <param name="sDiagramID">
        /// For now "GeneralImpactOverview".
        /// </param>
        /// <param name="aParams">
        /// Dependening on diagram an ener the parameter to use. Their meaning are described in "Available Diagram IDs".
        /// </param>
        public MemoryStream GenerateDiagram(string sDiagramID, NameValueCollection aParams)
        {
            MemoryStream oStream = null;
            // Only "ImpactNet" goes to the network picture factory. Every other ID is passed on to
            // the diagram factory unchanged.
            if (sDiagramID != "ImpactNet")
            {
                DiagramPictureFactory factory = new DiagramPictureFactory();
                oStream = factory.GenerateDiagram(m_oProject, sDiagramID, aParams);
            }
            else // if network picture
            {
                VisualNetPictureFactory factory = new VisualNetPictureFactory();
                oStream = factory.GenerateVisualNetImage(m_oProject, aParams);
            }
            return oStream;
        }
        #endregion

        #region Protected Member
        /// <summary>
        /// Generates a string with vertical bars. 10 bars indicates 100 percentage and linear distributed.
        /// </summary>
        /// <param name="iPercentage">
        /// Value [0..100]
        /// </param>
        /// <returns>
        /// Always a string of 10 bars. Example 30 => |||.......
        /// </returns>
        protected string _GeneratePercentageString(int iPercentage)
        {
            string sPercentage = "";
            // A value outside 0..100 makes the bar advance by 10 on each call instead. Starting
            // from 0 this gives 10, shown as "|.........".
            if (iPercentage < 0 || iPercentage > 100)
            {
                _IncrementPercentage();
                iPercentage = m_iPercentage;
            }
            // Integer division rounds down. 37 gives 3 bars "|||......." and 100 gives 10 bars.
            int ibars = iPercentage / 10;
            for (int ii = 0; ii < 10; ii++)
            {
                if (ii < ibars)
                    sPercentage += "|";
                else
                    sPercentage += ".";
            }
            return sPercentage;
        }

        /// <summary>
        /// Increments the internal percentage by 10 and wraps it around above 100.
        /// </summary>
        protected void _IncrementPercentage()
        {
            // Wraps around: 100 becomes 110, then 10. After the first increment the value stays
            // within 10..100 until Finished resets it to 0.
            m_iPercentage += 10;
            if (m_iPercentage > 100)
                m_iPercentage -= 100;
        }
        #endregion

        #region Protected Field
        protected const string csImexConfigPrefix = "IMEX.";

        protected Project m_oProject;
        protected string m_sProblemMessages;
        protected int m_iPercentage;
        protected RichEditDocumentServer m_oRtfServer;
        #endregion
    }
}
