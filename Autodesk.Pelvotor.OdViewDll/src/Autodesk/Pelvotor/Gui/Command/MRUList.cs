using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Gui.Command
{
    /// <summary>
    /// The recent-files list: newest first, no repeats (paths compare without case), at most
    /// MaxCount entries; while disabled, additions are ignored.
    /// </summary>
    public sealed class MRUList
    {
        public static MRUList Instance { get; } = new MRUList();

        public const int MaxCount = 10;

        readonly List<string> m_files = new List<string>();
        bool m_enabled = true;

        public IList<string> Files => m_files.AsReadOnly();

        public void Add(string path)
        {
            if (!m_enabled || string.IsNullOrEmpty(path))
                return;
            m_files.RemoveAll(f => string.Equals(f, path, StringComparison.OrdinalIgnoreCase));
            m_files.Insert(0, path);
            if (m_files.Count > MaxCount)
                m_files.RemoveRange(MaxCount, m_files.Count - MaxCount);
        }

        public void Disable()
        {
            m_enabled = false;
        }

        public void Enable()
        {
            m_enabled = true;
        }
    }
}
