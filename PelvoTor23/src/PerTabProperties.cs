/*
 * Keys and owns native property lists grouped by tab. PropertiesKey identifies a tab by its name,
 * compared ignoring case, plus an adjust flag. PropertySet holds its own copy of a native property
 * list. PerTabProperties maps keys to sets and, when disposed, disposes every set it holds.
 */
using std;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PelvoTor23
{
    internal class PropertiesKey : IEquatable<PropertiesKey>
    {
        string tabName;
        bool adjust_tab_names;

        /// <summary>
        /// The tab name is copied from a null-terminated native character string into a managed
        /// string, so later changes to that buffer do not affect the key.
        /// </summary>
        public unsafe PropertiesKey(char* tab_name, bool adjust_tab_names)
        {
            this.tabName = new string(tab_name);
            this.adjust_tab_names = adjust_tab_names;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object other)
        {
            PropertiesKey propertiesKey = other as PropertiesKey;
            if (propertiesKey == null)
            {
                return false;
            }
            return Equals(propertiesKey);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Equals(PropertiesKey other)
        {
            // Keys match only when the names are equal ignoring case and the adjust flags are the
            // same. For example, "Identity" and "IDENTITY" with the same flag are one key.
            if (!tabName.Equals(other.tabName, StringComparison.OrdinalIgnoreCase))
            {
                GC.KeepAlive(this);
                return false;
            }
            return adjust_tab_names == other.adjust_tab_names;
        }

        public override int GetHashCode()
        {
            // The hash uses the same case-insensitive comparer as Equals, so equal keys always
            // hash alike. A fixed constant is ORed in when the flag is set, so flagged and
            // unflagged keys for one tab can fall into different buckets.
            int num = StringComparer.OrdinalIgnoreCase.GetHashCode(tabName);
            if (adjust_tab_names)
            {
                num |= unchecked((int)2654435761U);
            }
            return num;
        }

        public string TabName
        {
            get { return tabName; }
        }
    }

    internal unsafe class PropertySet : IDisposable
    {
        public PropertySet(NativePropertyList* properties)
        {
            // Allocates a 24-byte native list and copies the given list into it. props receives
            // whatever CopyPropertyList returns, and stays null if the allocation failed.
            NativePropertyList* list = (NativePropertyList*)Module1.AllocateMemory(24);
            NativePropertyList* result = null;
            try
            {
                if (list != null)
                {
                    result = Module1.CopyPropertyList(list, properties);
                }
            }
            catch
            {
                // The block is freed here only when the copy throws; after a successful copy it is
                // owned through props and released in ReleaseNative.
                Module1.@delete(list, 24);
                throw;
            }
            props = result;
        }

        void DisposeManaged()
        {
            ReleaseNative();
        }
        void ReleaseNative()
        {
            if (props != null)
            {
                NativePropertyList* what = props;
                Module1.DestroyPropertyList(what);
                Module1.@delete(what, 24);
                props = null;
            }
        }

        public NativePropertyList* GetProperties()
        {
            return props;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive((object)this);
        }

        // Resharper disable once InconsistentNaming
        NativePropertyList* props;
    }

    internal class PerTabProperties
        : Dictionary<PropertiesKey, PropertySet>, IDisposable
    {
        void DisposeManaged()
        {
            ReleaseNative();
        }

        void ReleaseNative()
        {
            // Values are disposed but their entries stay in the dictionary, so the map must not be
            // used after Dispose. Keys are disposed only when the key object implements
            // IDisposable.
            foreach (var property in this)
            {
                property.Value?.Dispose();
                (property.Key as IDisposable)?.Dispose();
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

    }

}
