/*
 * Names the guided tour sections with COM-visible codes; INVALID is 0, and the three middle
 * sections sit together at 11 to 13.
 */
using System.Runtime.InteropServices;

namespace CYNOVIO.Application
{
    [ComVisible(true)]
    public enum GuidedTourSection
    {
        INVALID = 0,
        INDEX = 1,
        THEORY = 11,
        METHOD = 12,
        TOOLBOX = 13,
        SUMMARY = 20
    }
}
