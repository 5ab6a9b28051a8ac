// Binds to an installed viewer API runtime as a client program would: the runtimes are listed under
// HKLM\Software\Autodesk\Pelvotor API Runtime\23\<product> with a "Path" value.
// usage: ResolverExample ["Pelvotor Manage;Any"] [--register <product> <install folder>]
using System;
using Autodesk.Pelvotor.Api.Resolver;
using Microsoft.Win32;

class Program
{
    static int Main(string[] args)
    {
        if (args.Length == 4 && args[1] == "--register")
        {
            using (var key = Registry.LocalMachine.CreateSubKey(@"Software\Autodesk\Pelvotor API Runtime\23\" + args[2]))
                key.SetValue("Path", args[3]);
        }
        var requested = args.Length > 0 ? args[0] : RuntimeNames.PelvotorManage + ";" + RuntimeNames.Any;
        var bound = Resolver.TryBindToRuntime(requested);
        Console.WriteLine(bound == null ? $"no runtime found for '{requested}'" : $"bound to runtime '{bound}'");
        return bound == null ? 1 : 0;
    }
}
