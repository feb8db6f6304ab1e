// Replacement for the namespace CYNOVIO.Utils.Np, which some files name in a using but take nothing from.
namespace CYNOVIO.Utils.Np
{
}
