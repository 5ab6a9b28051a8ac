namespace Autodesk.Bim360.Support.Services
{
    /// <summary>
    /// A service that a console program starts and stops itself.
    /// </summary>
    public interface IServiceOnConsole
    {
        void Begin();

        void End();
    }
}
