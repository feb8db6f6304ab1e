/*
 * Runs the Word exporter for one project and passes itself as the host, so the exporter gets
 * ImexHostBase's config, progress and diagram services.
 */
using System;
using CYNOVIO.Data;
using CYNOVIO.IMEX.Word;
using CYNOVIO.PluginDefs;
using System.Runtime.InteropServices;

namespace CYNOVIO.Views
{
    [ComVisible(true)]
    public class WordPluginWrapper : ImexHostBase
    {
        #region Constructor
        public WordPluginWrapper(Project oProject)
        {
            m_oProject = oProject;
            m_oPlugin = new ExporterWord();
        }
        #endregion

        public int Export(string sTemplateName)
        {
            int iRetVal = 0;
            try
            {
                iRetVal = m_oPlugin.Export(m_oProject, sTemplateName, this);
            }
            catch (Exception ex)
            {
                // An exception becomes -11; otherwise the exporter's own result is returned.
                iRetVal = -11;
                WELVAVEX.Configuration.Log.LogException(ex);
            }
            return iRetVal;
        }

        #region Fields
        protected ExporterWord m_oPlugin;
        #endregion
    }
}
