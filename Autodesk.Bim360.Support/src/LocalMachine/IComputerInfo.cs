namespace Autodesk.Bim360.Support.LocalMachine
{
    /// <summary>
    /// Memory and handle figures of this machine, in bytes, as of the last UpdateMetrics call.
    /// </summary>
    public interface IComputerInfo
    {
        bool UpdateMetrics();

        long AvailablePhysicalMemory { get; }

        long TotalPhysicalMemory { get; }

        long UsedPhysicalMemory { get; }

        int HandlesCount { get; }
    }
}
