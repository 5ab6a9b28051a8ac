// Stand-in for the native kernel of the factory-layout module: the path links, matrices, wide
// strings, plug-in list and allocator that the module's managed entry points reach. It holds the
// values in plain memory so the module's own logic runs over them.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

internal unsafe partial struct LcLMatrix4f
{
    internal fixed float M[16];
}

internal unsafe partial struct LcOaPathLink
{
    internal LcOaPathLink* Next;
    internal LcLMatrix4f Matrix;
}

internal unsafe partial struct LcUWideString
{
    internal char* Text;
}

internal unsafe partial struct LcOpPluginList
{
    internal fixed long Plugins[16];
    internal int Count;
}

internal unsafe partial class Module1
{
    // Registers the module's plug-ins into the viewer's list (the module's only plug-in is the factory one).
    internal static void RegisterPlugins(LcOpPluginList* list)
    {
        AddFactoryPlugin(list);
    }

    internal static LcOdpFactoryPlugin* hjf(LcOdpFactoryPlugin* memory)
    {
        for (int i = 0; i < 152; i++)
        {
            ((byte*)memory)[i] = 0;
        }
        return memory;
    }

    internal static void llq(LcOpPluginList* list, LcOpPlugin* plugin)
    {
        list->Plugins[list->Count++] = (long)plugin;
    }

    internal static void* llx(ulong size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
    }

    internal static void llw(void* memory, ulong size)
    {
        Marshal.FreeHGlobal((IntPtr)memory);
    }

    // The next link of a path, null at its end.
    internal static LcOaPathLink* llc(LcOaPathLink* link)
    {
        return link->Next;
    }

    // The link's own matrix.
    internal static LcLMatrix4f* lld(LcOaPathLink* link)
    {
        return &link->Matrix;
    }

    // Whether the matrix equals the one that matrix points at, element by element.
    internal static bool hgz(LcLMatrix4f* a, LcLMatrix4f** matrix)
    {
        for (int i = 0; i < 16; i++)
        {
            if (a->M[i] != (*matrix)->M[i])
            {
                return false;
            }
        }
        return true;
    }

    // Copies the zero-terminated text into the string.
    internal static void lok(LcUWideString* str, char* value)
    {
        if (str->Text != null)
        {
            Marshal.FreeHGlobal((IntPtr)str->Text);
        }
        str->Text = (char*)Marshal.StringToHGlobalUni(new string(value));
    }

    // Parses the string as a number; false when it is not one.
    internal static bool kog(LcUWideString* str, double* value)
    {
        double parsed;
        if (str->Text == null || !double.TryParse(new string(str->Text), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
        {
            return false;
        }
        *value = parsed;
        return true;
    }
}
