/*
 * Callbacks a detail view host offers: a status line and a progress display that is started,
 * updated and then finished.
 */
using System.Runtime.InteropServices;
using CYNOVIO.ComponentDefs;

namespace CYNOVIO.ComponentDefs
{
    [ComVisible(true)]
    public interface IfcDetailViewHost
    {
        void ShowStatusMessage(string sMessage);

        void StartProgressDisplay(string sMessage, string sDetails = null);
        /// <summary>
        /// When iPercent is left out it is -1, which is below any real percentage, so an
        /// implementation can tell it apart from 0.
        /// </summary>
        void UpdateProgressDisplay(string sMessage, string sDetails = null, int iPercent = -1);
        void FinishProgressDisplay(string sFinalMessage = null);
    }
}
