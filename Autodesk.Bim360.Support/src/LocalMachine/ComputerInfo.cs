using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Autodesk.Bim360.Support.LocalMachine
{
    /// <summary>
    /// Implements <see cref="IComputerInfo"/> with the native NT kernel performance information
    /// </summary>
    public class ComputerInfo : IComputerInfo
    {
        public ComputerInfo()
        {
            UpdateMetrics();
        }

        /// <summary>
        /// Updates cached metric variables when called
        /// </summary>
        /// <returns>True if the native NT call succeeded or false if the system doesn't allow it</returns>
        public bool UpdateMetrics()
        {
            PsApiPerformanceInformation perfInfo = new PsApiPerformanceInformation();
            // When the native call fails, the previous metric values are kept and nothing is
            // updated.
            if (!SafeNativeMethods.GetPerformanceInfo(out perfInfo, Marshal.SizeOf(perfInfo)))
            {
                return false;
            }

            // The native counts are in pages. For example, 4,194,304 pages multiplied by a 4096
            // byte page size gives 17,179,869,184 bytes, which is 16 GiB.
            long pageSize = perfInfo.PageSize.ToInt64();

            TotalPhysicalMemory = perfInfo.PhysicalTotal.ToInt64() * pageSize;
            AvailablePhysicalMemory = perfInfo.PhysicalAvailable.ToInt64()*pageSize;
            UsedPhysicalMemory = TotalPhysicalMemory - AvailablePhysicalMemory;
            HandlesCount = perfInfo.HandlesCount;
            return true;
        }

        /// <summary>
        /// Available physical memory updated via UpdateMetrics method
        /// </summary>
        public long AvailablePhysicalMemory { get; private set; }

        /// <summary>
        /// Total physical memory updated via UpdateMetrics method
        /// </summary>
        public long TotalPhysicalMemory { get; private set; }

        /// <summary>
        /// Used physical memory - total - available updated via UpdateMetrics method
        /// </summary>
        public long UsedPhysicalMemory { get; private set; }

        /// <summary>
        /// System handle count updated via UpdateMetrics method
        /// </summary>
        public int HandlesCount { get; private set; }

        /// <summary>
        /// Local copy of the NT unmanaged metric structure - hides from public library users
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct PsApiPerformanceInformation
        {
            public int Size;
            public IntPtr CommitTotal;
            public IntPtr CommitLimit;
            public IntPtr CommitPeak;
            public IntPtr PhysicalTotal;
            public IntPtr PhysicalAvailable;
            public IntPtr SystemCache;
            public IntPtr KernelTotal;
            public IntPtr KernelPaged;
            public IntPtr KernelNonPaged;
            public IntPtr PageSize;
            public int HandlesCount;
            public int ProcessCount;
            public int ThreadCount;
        }   
    }
}
