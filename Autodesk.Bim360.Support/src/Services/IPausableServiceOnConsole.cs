namespace Autodesk.Bim360.Support.Services
{
    /// <summary>
    /// Adds holding and resuming to a service that has already begun.
    /// </summary>
    public interface IPausableServiceOnConsole : IServiceOnConsole
    {
        void Pause();

        void Continue();
    }
}
