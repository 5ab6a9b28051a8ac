/*
 * Checks that the resolver refuses an install whose API assembly has the wrong major version, then
 * binds a product whose install has the right one. Registry product keys point at throwaway
 * folders, and only the keys and folders the test created are removed.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Autodesk.Pelvotor.Api.Resolver;
using Microsoft.Win32;
using Xunit;

namespace Tests.Viewer
{
    public class ResolverTests
    {
        const string Root = @"Software\Autodesk\Pelvotor API Runtime\23";

        static string MakeInstall(int apiMajor)
        {
            var dir = Path.Combine(Path.GetTempPath(), "resolver-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "session.nwlic"), "");
            File.WriteAllText(Path.Combine(dir, "lcutil.dll"), "");
            var name = new AssemblyName("Autodesk.Pelvotor.Api") { Version = new Version(apiMajor, 0, 0, 0) };
            var ab = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, dir);
            ab.DefineDynamicModule("Autodesk.Pelvotor.Api", "Autodesk.Pelvotor.Api.dll");
            ab.Save("Autodesk.Pelvotor.Api.dll");
            return dir;
        }

        [Fact]
        public void TryBindToRuntime_RefusesWrongApiMajor_ThenBindsRequestedProduct()
        {
            // Major 22 differs from the 23 in Root, so this install should be refused.
            var wrong = MakeInstall(22);
            var right = MakeInstall(23);
            // the keys this test makes: each one on the way that is not there yet
            var made = new[] { "Software", @"Software\Autodesk", @"Software\Autodesk\Pelvotor API Runtime", Root, Root + @"\Pelvotor Manage", Root + @"\Pelvotor Simulate" }
                .Where(name => { using (var key = Registry.LocalMachine.OpenSubKey(name)) return key == null; }).ToList();
            try
            {
                using (var key = Registry.LocalMachine.CreateSubKey(Root + @"\Pelvotor Manage"))
                    key.SetValue("Path", wrong);
                // Only the Manage key exists, and it points at the major-22 install, so nothing
                // binds.
                Assert.Null(Resolver.TryBindToRuntime("Pelvotor Manage;Any"));

                using (var key = Registry.LocalMachine.CreateSubKey(Root + @"\Pelvotor Simulate"))
                    key.SetValue("Path", right);
                // Manage is still refused, so the call returns the newly added Simulate key.
                Assert.Equal("Pelvotor Simulate", Resolver.TryBindToRuntime("Pelvotor Manage;Any"), ignoreCase: true);
                // once bound, later calls keep the first answer
                Assert.Equal("Pelvotor Simulate", Resolver.TryBindToRuntime("Nothing"), ignoreCase: true);
            }
            finally
            {
                // Parents come first in the list, so a parent delete can already remove later
                // entries; false keeps those deletes from throwing.
                foreach (string name in made)
                    Registry.LocalMachine.DeleteSubKeyTree(name, false);
                Directory.Delete(wrong, true);
                Directory.Delete(right, true);
            }
        }
    }
}
