/*
 * Declares one abstract Launch callback taking a path and one of three modes; Bridge stores an
 * instance.
 */
namespace Autodesk.Pelvotor.OdViewDll
{
    public abstract class GlobalOptionsHook
    {
        public enum eOptionsMode
        {
            eNORMAL,
            eADVANCED,
            eADVANCED_IF_SHIFT
        }

        public abstract void Launch(string path, eOptionsMode advanced);
    }
}
