using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using System.Xml;
using System.Runtime.InteropServices;

using LD;
using WELVAVEX.Configuration;
using CYNOVIO.Data;
using CYNOVIO.Controls;
using CYNOVIO.ComponentDefs;

namespace CYNOVIO.Application
{
    [ComVisible(true)]
    public class HelpController : IfcTooltipProvider, IfcKeyValueProvider
    {
        #region Constants
        /// <summary>
        /// The name of the root element of the online help XML file.
        /// </summary>
        private const string csOnlineHelpFileRootElementName = "cynovio-help";
        /// <summary>
        /// The name of the container element containing process step help references.
        /// </summary>
        private const string csOnlineHelpFileProcessStepsElementName = "process-steps";
        /// <summary>
        /// The name of the container element containing tab help references.
        /// </summary>
        private const string csOnlineHelpFileTabsElementName = "tabs";
        /// <summary>
        /// The name of the container element containing dialog help references.
        /// </summary>
        private const string csOnlineHelpFileDialogsElementName = "dialogs";
        /// <summary>
        /// The name of the container element containing control help references.
        /// </summary>
        private const string csOnlineHelpFileControlsElementName = "controls";
        /// <summary>
        /// The name of the attribute containing the online help reference.
        /// </summary>
        private const string csOnlineHelpAttributeName = "online-help";
        /// <summary>
        /// The name of the attribute containing the guided tour reference.
        /// </summary>
        private const string csGuidedTourAttributeName = "guided-tour";
        #endregion

        /// <summary>
        /// The help panel.
        /// </summary>
        private CYNOVIO_Panel m_oHelpPanel;
        /// <summary>
        /// The main XML document.
        /// </summary>
        private XmlDocument m_oXmlDoc;
        /// <summary>
        /// The web browser component instance that is the helparea.
        /// </summary>
        private WebBrowser m_oHtmlBrowser;

        #region Interface

        /// <summary>
        /// Controls the visibility of the whole help panel.
        /// </summary>
        public bool Visible
        {
            get
            {
                // Assumes the help panel sits two levels below the dock panel; changing the form
                // layout breaks both the getter and the setter.
                return m_oHelpPanel.Parent.Parent.Visible;
            }
            set
            {
                if (value)
                {
                    m_oHelpPanel.Parent.Parent.Show();
                }
                else
                {
                    m_oHelpPanel.Parent.Parent.Hide();
                }
            }
        }

        /// <summary>
        /// Initialises the instance.
        /// </summary>
        /// <param name="oHelpPanel">The panel containing the help browser etc.</param>
        /// <param name="oHtmlBrowser">The web browser component instance that is the helparea.</param>
        public HelpController(CYNOVIO_Panel oHelpPanel, WebBrowser oHtmlBrowser)
        {
            m_oHelpPanel = oHelpPanel;
            m_oHtmlBrowser = oHtmlBrowser;
            _Initialise();
        }

        /// <summary>
        /// Initialises the instance loading the help file.
        /// </summary>
        protected int _Initialise()
        {
            // Returns -1 when no help file is configured or it is missing, -2 when it cannot be
            // parsed; in both cases an empty document stays loaded, so later queries find nothing
            // instead of throwing.
            int iResult = 0;
            m_oXmlDoc = new XmlDocument();
            string sHelpFile = Config.Applic.OnlineHelpFile;
            if (WELVAVEX.Strings.SH.NotEmpty(sHelpFile) && File.Exists(sHelpFile))
            {
                try
                {
                    m_oXmlDoc.Load(sHelpFile);
                }
                catch (Exception)
                {
                    iResult = -2;
                }
            }
            else
            {
                iResult = -1;
            }
            return iResult;
        }

        /// <summary>
        /// Returns the online help file to a given process step.
        /// </summary>
        /// <param name="iProcessStep">The ICTB process step containing the online help refernce.</param>
        /// <returns>The file name.</returns>
        protected string _RetrieveProcessStepOnlineHelpFile(int iProcessStep)
        {
            string sResult = null;
            try
            {
                // For step 3 the query is /cynovio-help/process-steps/process-step[@id='3'], matched
                // against the integer value of the step.
                string sQuery = string.Concat("/", csOnlineHelpFileRootElementName, "/", csOnlineHelpFileProcessStepsElementName, "/process-step[@id='", iProcessStep.ToString(), "']");
                XmlElement oElm = m_oXmlDoc.SelectSingleNode(sQuery) as XmlElement;
                if (oElm != null)
                {
                    // A missing attribute makes GetNamedItem return null and the .Value access
                    // throw; the catch below turns that into a null result.
                    sResult = oElm.Attributes.GetNamedItem(csOnlineHelpAttributeName).Value;
                }
            }
            catch
            {
                ;
            }
            // A null result flows on to Path.Combine in ShowProcessStepHelp, where its exception
            // is caught and logged.
            if (DH.SE(sResult))
            {
                Log.LogMessage("help files not found (probably not installed)");
            }
            return sResult;
        }

        /// <summary>
        /// Returns the guided tour reference to a given process step.
        /// </summary>
        /// <param name="iProcessStep">The ICTB process step containing the tour reference.</param>
        /// <returns>The guided tour entry point.</returns>
        protected string _RetrieveProcessStepGuidedTour(int iProcessStep)
        {
            string sResult = null;
            try
            {
                string sQuery = string.Concat("/", csOnlineHelpFileRootElementName, "/", csOnlineHelpFileProcessStepsElementName, "/process-step[@id='", iProcessStep.ToString(), "']");
                XmlElement oElm = m_oXmlDoc.SelectSingleNode(sQuery) as XmlElement;
                if (oElm != null)
                {
                    sResult = oElm.Attributes.GetNamedItem(csGuidedTourAttributeName).Value;
                }
            }
            catch
            {
                ;
            }
            return sResult;
        }

        /// <summary>
        /// Returns the online help file name of a given tab ID.
        /// </summary>
        /// <param name="eTab">The ICTB tab containing the online help reference.</param>
        /// <returns>The file name.</returns>
        protected string _RetrieveTabOnlineHelpFile(TabIDType eTab)
        {
            string sResult = null;
            try
            {
                // The tab ID is matched by its numeric value, so the id attributes in the help
                // file must hold numbers, not enum names.
                ulong uTabValue = (ulong)eTab;
                string sTabID = uTabValue.ToString();
                string sQuery = string.Concat("/", csOnlineHelpFileRootElementName, "/", csOnlineHelpFileTabsElementName, "/tab[@id='", sTabID, "']");
                XmlElement oElm = m_oXmlDoc.SelectSingleNode(sQuery) as XmlElement;
                if (oElm != null)
                {
                    sResult = oElm.Attributes.GetNamedItem(csOnlineHelpAttributeName).Value;
                }
            }
            catch
            {
                ;
            }
            return sResult;
        }

        /// <summary>
        /// Returns the help text for a given dialog.
        /// </summary>
        /// <param name="sDialogID">The id of the dialog to display help for.</param>
        /// <param name="iTabID">The tab the dialog is tied to (or 0 if not tied).</param>
        /// <returns></returns>
        protected string _RetrieveDialogHelp(string sDialogID, int iTabID)
        {
            string sResult = null;
            string sQuery = null;

            // A tab ID of 0 or less looks up the dialog without a tab filter, so the first dialog
            // element with that id wins.
            if (iTabID > 0)
            {
                sQuery = string.Concat(
                    "/", 
                    csOnlineHelpFileRootElementName,
                    "/", 
                    csOnlineHelpFileDialogsElementName,
                    "/dialog[@id='", 
                    sDialogID, 
                    "'][@tab='", 
                    iTabID.ToString(), 
                    "']/text"
                );
            }
            else
            {
                sQuery = string.Concat(
                    "/", 
                    csOnlineHelpFileRootElementName, 
                    "/", 
                    csOnlineHelpFileDialogsElementName, 
                    "/dialog[@id='", 
                    sDialogID, 
                    "']/text"
                );
            }
            try
            {
                XmlNode oElm = m_oXmlDoc.SelectSingleNode(sQuery);
                if (oElm != null)
                {
                    sResult = oElm.InnerText;
                }
            }
            catch
            {
                ;
            }
            if (WELVAVEX.Strings.SH.IsEmpty(sResult))
            {
				// When no text is found, a formatted message naming the dialog and tab is shown
				// instead, so the result is never empty.
				sResult = string.Format(cs30.S30270, sDialogID, iTabID.ToString());
            }
            return sResult;
        }

        /// <summary>
        /// Displays an HTML page in the web browser control.
        /// </summary>
        /// <param name="sFileName">The complete path and name of the html file to open.</param>
        /// <returns>0=success, &lt;0 error.</returns>
        protected int _ShowHtmlPage(string sFileName)
        {
            int iResult = 0;
            // A missing file returns -1 and leaves the browser on its previous page.
            if (File.Exists(sFileName))
            {
                try
                {
                    // The URI is built by plain concatenation, so sFileName is expected to be an
                    // absolute local path.
                    m_oHtmlBrowser.Url = new Uri("file:///" + sFileName);
                }
                catch (Exception)
                {
                    iResult = -2;
                }
            }
            else
            {
                iResult = -1;
            }
            return iResult;
        }

        /// <summary>
        /// Displays the guided tour page.
        /// </summary>
        /// <param name="sEntryPoint">The guided tour entry point, if one is required.</param>
        /// <returns>0=success, -1&lt;0 error.</returns>
        protected int _ShowGuidedTourPage(string sEntryPoint)
        {
            int iResult = 0;
            string sFullExe = Config.Applic.GuidedTourExe;
            try
            {
                // An empty or null entry point still passes the /startpage switch, with nothing
                // after it.
                LD.Runtime.RTH.RunEXE(sFullExe, " /startpage " + sEntryPoint, 0);
            }
            catch
            {
                iResult = -1;
            }
            if (iResult < 0)
            {
				MBH.Error(cs30.S30273);
            }
            return iResult;
        }

        /// <summary>
        /// Ensures that the help panel is set to visible.
        /// </summary>
        public void EnsureHelpPanelVisibility()
        {
            // Only Hidden is checked; a panel in auto-hide state is left as it is.
            if ((m_oHelpPanel.Parent.Parent as DockPanel).Visibility == DockVisibility.Hidden)
            {
                (m_oHelpPanel.Parent.Parent as DockPanel).Show();
            }
        }

        /// <summary>
        /// Handles the display of help to a given process step.
        /// </summary>
        /// <param name="eStep">The step to display help for.</param>
        public void ShowProcessStepHelp(ProcessStep eStep)
        {
            int iStep = (int)eStep;
            try
            {
                // A null file name from the lookup makes Path.Combine throw; the catch keeps a
                // missing help entry from reaching the user.
                _ShowHtmlPage(Path.Combine(Config.Applic.OnlineHelpDir, _RetrieveProcessStepOnlineHelpFile(iStep)));
            }
            catch(Exception oException)
            {
                Log.LogException(oException);
            }
        }

        /// <summary>
        /// Handles the display of help by a given tab ID.
        /// </summary>
        /// <param name="eTab">The tab to display help for.</param>
        public void ShowTabHelp(TabIDType eTab)
        {
			// Unlike process-step help, an empty lookup result is skipped here rather than left to
			// throw.
			string sHelpFile = _RetrieveTabOnlineHelpFile(eTab);
            if (WELVAVEX.Strings.SH.NotEmpty(sHelpFile))
			{
				try
				{
					_ShowHtmlPage(Path.Combine(Config.Applic.OnlineHelpDir, sHelpFile));
				}
				catch(Exception oException)
				{
					Log.LogException(oException);
				}
			}
        }

        /// <summary>
        /// Handles the display of help by a given dialog ID.
        /// </summary>
        /// <param name="sDialogID">The dialog to display help for.</param>
        public void ShowDialogHelp(string sDialogID, int iTab)
        {
            MBH.Information(_RetrieveDialogHelp(sDialogID, iTab));
        }

        /// <summary>
        /// Shows the glossary.
        /// </summary>
        /// <returns>0=success, -1&lt;0 error.</returns>
        public int ShowGlossary()
        {
            int iResult = 0;
            string sFullExe = Config.Applic.GlossaryExe;
            try
            {
                LD.Runtime.RTH.RunEXE(sFullExe, null, 0);
            }
            catch
            {
                iResult = -1;
            }
            if (iResult < 0)
            {
				MBH.Error(cs30.S30274);
            }
            return iResult;
        }

        /// <summary>
        /// Handles the display of the guided tour by a given process step ID.
        /// </summary>
        /// <param name="eStep">The step to display help for.</param>
        public void ShowGuidedTour(ProcessStep eStep, GuidedTourSection eSection)
        {
            // The entry point is built from the section prefix followed by the step digit, e.g.
            // METHOD with STEP4 gives "Methode-4"; UNDEFINED falls back to the index page.
            string sEntryPoint = "Einstieg";
			if(eSection == GuidedTourSection.INDEX)
            {
                sEntryPoint = "Einstieg";
            }
            else if(eSection == GuidedTourSection.SUMMARY)
            {
                sEntryPoint = "Zusammenfassung";
            }
			else
			{
				// the tab pages
				switch(eSection)
				{
					case GuidedTourSection.THEORY: { sEntryPoint = "Theorie-"; break; }
					case GuidedTourSection.METHOD: { sEntryPoint = "Methode-"; break; }
					case GuidedTourSection.TOOLBOX: { sEntryPoint = "Toolbox-"; break; }
					default: { sEntryPoint = "Theorie-"; break; }
				}

				switch(eStep)
				{
					case ProcessStep.UNDEFINED: { sEntryPoint = "Einstieg"; break; }
					case ProcessStep.STEP1: { sEntryPoint += "1"; break; }
					case ProcessStep.STEP2: { sEntryPoint += "2"; break; }
					case ProcessStep.STEP3: { sEntryPoint += "3"; break; }
					case ProcessStep.STEP4: { sEntryPoint += "4"; break; }
					case ProcessStep.STEP5: { sEntryPoint += "5"; break; }
					case ProcessStep.STEP6: { sEntryPoint += "6"; break; }
					case ProcessStep.STEP7: { sEntryPoint += "7"; break; }
					case ProcessStep.STEP8: { sEntryPoint += "8"; break; }
				}
			}
            // On failure the user gets two error messages: the one inside _ShowGuidedTourPage and
            // this one.
            if(_ShowGuidedTourPage(sEntryPoint)<0)
            {
                MBH.Error(cs30.S30283);
            }
        }

        /// <summary>
        /// Adds tool tips to all controls of a given control tree.
        /// </summary>
        /// <param name="oControl">The control to handle.</param>
        public void FillToolTips(Control oControl)
        {
            if (oControl != null)
            {
                _ReplaceControlToolTip(oControl);
                if (oControl.HasChildren)
                {
                    foreach (Control oChild in oControl.Controls)
                    {
                        // Recurses through the whole control tree, so every nested child is
                        // processed as well.
                        FillToolTips(oChild);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces an embedded tooltip ID by its value in a given controls, if any tooltips are present.
        /// </summary>
        /// <param name="oControl"></param>
        protected void _ReplaceControlToolTip(Control oControl)
        {
            // Exact type checks only: subclasses of Label, Panel, GroupBox or Splitter are still
            // scanned.
            if (
                oControl.GetType() != typeof(Label) &&
                oControl.GetType() != typeof(Panel) &&
                oControl.GetType() != typeof(GroupBox) &&
                oControl.GetType() != typeof(Splitter))
            {
                PropertyInfo[] aProps = oControl.GetType().GetProperties();
                if (aProps != null && aProps.Length > 0)
                {
                    foreach (PropertyInfo oProp in aProps)
                    {
                        // Reflection finds any public property named ToolTip, so controls from
                        // different libraries are handled without a shared interface.
                        if (oProp.Name == "ToolTip")
                        {
                            string sTT = null;
                            object vVal = oProp.GetValue(oControl, null);
                            if (vVal is string)
                            {
                                sTT = (string)vVal;
                            }

                            // Only values starting with "$" count as tooltip IDs; any other text
                            // is kept as the tooltip.
                            if (DH.SNE(sTT) && sTT.StartsWith("$"))
                            {
                                string sRepl = FindTooltip(sTT);
                                if (DH.SNE(sRepl))
                                {
                                    oProp.SetValue(oControl, sRepl, null);
                                }
                                else
                                {
                                    // An ID with no entry is blanked rather than shown raw, and
                                    // logged so the missing entry can be found.
                                    oProp.SetValue(oControl, "", null);
                                    Log.LogMessage(cs30.S30285 + sTT);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tries to find a tooltip by its ID, when not found, an empty string is returned.
        /// </summary>
        /// <param name="sTooltipID">The tooltip ID in the format [$0]{21}.{4}.{X+}</param>
        /// <returns></returns>
        public string FindTooltip(string sTooltipID)
        {
            string sResult = null;

            if (m_oXmlDoc != null && DH.SNE(sTooltipID))
            {
                try
                {
                    string sQuery = "/" + csOnlineHelpFileRootElementName + "/" + csOnlineHelpFileControlsElementName + "/";
                    // Only the first dot-separated part picks the container; the full ID is still
                    // matched against the control id attribute.
                    string[] aParts = sTooltipID.Split(new char[] { '.' });
                    if (aParts != null && aParts.Length > 0)
                    {
                        // part 1
                        string sStep = aParts[0].Substring(1); // remove $
                        // may be 02 or 9xx
                        if (sStep.StartsWith("0"))
                        {
                            sQuery = sQuery + "step-" + sStep;
                        }
                        else
                        {
                            sQuery = sQuery + "dialog-" + sStep;
                        }

                        sQuery = sQuery + "/control[@id='" + sTooltipID + "']";
                        XmlElement oElm = m_oXmlDoc.SelectSingleNode(sQuery) as XmlElement;
                        if (oElm != null)
                        {
                            XmlAttribute oAttr = oElm.Attributes["tt"];
                            if (oAttr != null)
                            {
                                sResult = oAttr.Value;
                            }
                        }
                    }
                }
                catch (Exception oEx)
                {
                    Log.LogException(oEx);
                }
            }

            return sResult;
        }
        #endregion

        #region IfcKeyValueProvider

        public string GetValue(string sCategory, string sKey)
        {
            // Always returns null; only GetValues carries data.
            return null;
        }

        public List<string> GetValues(string sCategory, string sKey = null)
        {
            List<string> oResult = null;
            if (!String.IsNullOrEmpty(sCategory))
            {
                oResult = new List<string>();
                // Only the "templates" category, compared case-insensitively, gives values; any
                // other category gives null.
                if (sCategory.ToLower() == "templates")
                {
                    oResult = _FindTemplates();
                }

                // An empty list is reported as null, so callers test only for null.
                if (oResult != null && oResult.Count == 0) oResult = null;
            }
            return oResult;
        }

        /// <summary>
        /// Returns a list of templates as defined in the help.xml
        /// </summary>
        /// <returns></returns>
        protected List<string> _FindTemplates()
        {
            List<string> oResult = new List<string>();
            try
            {
                string sQuery = "/" + csOnlineHelpFileRootElementName + "/templates/word/template";
                XmlNodeList oNodes = m_oXmlDoc.SelectNodes(sQuery);
                if (oNodes != null && oNodes.Count > 0)
                {
                    foreach (XmlElement oNode in oNodes)
                    {
                        XmlAttribute oNameAttr = oNode.Attributes["name"];
                        XmlAttribute oFileAttr = oNode.Attributes["file"];
                        if (oNameAttr != null && oFileAttr != null)
                        {
                            // Each entry is "name|file"; a name containing "|" cannot be split
                            // apart again.
                            string sResult = oNameAttr.Value + "|" + oFileAttr.Value;
                            oResult.Add(sResult);
                        }
                    }
                }
            }
            catch (Exception oEx)
            {
                Log.LogException(oEx);
            }

            if (oResult.Count == 0) oResult = null;
            return oResult;
        }
        #endregion
    }
}
