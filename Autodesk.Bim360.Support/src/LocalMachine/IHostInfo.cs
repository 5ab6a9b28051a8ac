namespace Autodesk.Bim360.Support.LocalMachine
{
    public interface IHostInfo
    {
        string GetHostName();
    }
}
