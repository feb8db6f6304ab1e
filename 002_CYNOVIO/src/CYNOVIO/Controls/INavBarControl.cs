/*
 * A process navigation bar can be told which step is active, given a status per step, and have
 * steps enabled or disabled.
 */
using System.Runtime.InteropServices;
using CYNOVIO.Data;

namespace CYNOVIO.Controls
{
    /// <summary>
    /// Handlers receive the chosen step and return an int.
    /// </summary>
    [ComVisible(true)]
    public delegate int ProcessStepReceiverFunc(ProcessStep eStep);

    [ComVisible(true)]
    public interface IfcNavBarControl
    {
        void SetActiveProcessStep(ProcessStep eStep);

        void SetProcessStepStatus(ProcessStep eStep, WorkingStatusType eStatus);

        void EnableProcessStep(ProcessStep eStep);

        void DisableProcessStep(ProcessStep eStep);

        event ProcessStepReceiverFunc ProcessStepChange;
    }
}
