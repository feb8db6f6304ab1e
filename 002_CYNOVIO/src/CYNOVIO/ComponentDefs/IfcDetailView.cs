/*
 * Contract for a detail view: it is given a Project and a host, fills itself with ShowData, and
 * answers whether work may proceed or finish and whether it can be rolled back.
 */
using CYNOVIO.Data;
using System.Runtime.InteropServices;

namespace CYNOVIO.ComponentDefs
{
    [ComVisible(true)]
    public interface IfcDetailView
    {
        Project WorkingProject { get; set; }

        IfcDetailViewHost Host { get; set; }

        int ShowData();

        bool CanProceed();

        /// <summary>
        /// The text is passed by ref, so an implementation can write a message back to the caller
        /// next to the returned status.
        /// </summary>
        WorkingStatusType CanFinish(ref string rsMessageText);

        TabIDType ID { get; }

        bool RollbackPossible();

        void Rollback();
    }
}
