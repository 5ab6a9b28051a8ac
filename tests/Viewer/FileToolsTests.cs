/*
 * Covers the batch tool's settings model, its checks against output that would be read back as
 * input, the schedule password form with the task helper, language loading and smaller helpers.
 * Per-test Info values give each test its own settings folder and registry key, and the tests
 * remove the folders, task file or key they wrote. Language tests run in a fresh AppDomain and
 * send their result back as a string through domain data.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Pelvotor.FileTools;
using Microsoft.Win32;
using Xunit;

namespace Tests.Viewer
{
    // Jobs C-F of the batch tool: settings, schedule dialog, languages, helpers.
    public class FileToolsTests
    {
        /// <summary>
        /// Each instance gets its own release year and Simulate registry path, so saved settings
        /// and the written key never meet real ones or another test's; the Manage path is fixed.
        /// </summary>
        class Info : INWInfo
        {
            public string ReleaseYear { get; } = "test-" + Guid.NewGuid().ToString("N");
            public string SimulateRegistryPath { get; } = @"Software\Autodesk\Pelvotor Simulate\test-" + Guid.NewGuid().ToString("N");
            public string ManageRegistryPath { get; } = @"Software\Autodesk\Pelvotor Manage\test";
        }

        [Fact]
        public void Settings_SaveThenLoad_KeepTheChoices()
        {
            var info = new Info();
            var vm = new SettingsVM(info);
            // Save writes the choices, and a new SettingsVM built from the same Info must read
            // them back from the per-release settings folder, which the last line deletes.
            Assert.Equal("Pelvotor 2025", vm.Versions[1].Display);
            vm.OutputFile = "/tmp/out.nwd";
            vm.LogEvents = true;
            vm.LogFile = "/tmp/run.log";
            vm.OutputFileVersion = vm.Versions[1];
            vm.Save();

            var loaded = new SettingsVM(info);
            Assert.Equal("/tmp/out.nwd", loaded.OutputFile);
            Assert.True(loaded.LogEvents);
            // ExtractNWTask turns the loaded settings into a task and stores the version as the
            // bare year, not the display text.
            NWTask task = loaded.ExtractNWTask();
            Assert.Equal("/tmp/run.log", task.m_log_file);
            Assert.Equal("2025", task.m_output_file_version); // Run parses "Pelvotor" + this
            Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Autodesk", "Pelvotor " + info.ReleaseYear), true);
        }

        [Fact]
        public void OutputInInput_SameFolderOutputMatchedByAnInputSpec_GivesTheReason()
        {
            var info = new Info();
            // With output beside the sources, a .dwg-only spec is fine. Adding a .nwd spec means
            // outputs would be read back as inputs, so OutputInInput turns true with the general
            // reason.
            var vm = new SettingsVM(info) { OutputSingleFile = false, SameDirAsSourceFiles = true };
            vm.FileInputList.Clear();
            vm.FileInputList.Add("/data/*.dwg");
            Assert.False(vm.OutputInInput());
            vm.FileInputList.Add("/data/*.nwd");
            Assert.True(vm.OutputInInput());
            Assert.Equal(Strings.filetools_do_not_use_nwd_specs_if_output_dir_is_input_dir, vm.OutputInInputReason);

            // an output folder whose .nwd files the inputs would load: the reason names the folder, not a made-up file
            vm.SameDirAsSourceFiles = false;
            vm.OutputDirectory = "/data/out";
            vm.FileInputList.Add("/data/out/*.*");
            Assert.True(vm.OutputInInput());
            Assert.Equal(string.Format(Strings.filetools_output_is_input_dir, "/data/out", "/data/out"), vm.OutputInInputReason);
            vm.OutputSingleFile = true;
            vm.OutputFile = "/data/all.nwd";
            Assert.True(vm.OutputInInput());
            Assert.Equal(string.Format(Strings.filetools_output_is_input_file, "/data/all.nwd", "/data/all.nwd"), vm.OutputInInputReason);
            string settings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Autodesk", "Pelvotor " + info.ReleaseYear);
            // Deleted only if present.
            if (Directory.Exists(settings)) Directory.Delete(settings, true);
        }

        [Fact]
        public void PasswordForm_RefusesBadOrExistingNames_TaskSchedulerKeepsTasks()
        {
            string taken = "taken-" + Guid.NewGuid().ToString("N");
            // A task with a unique name is created through the helper, so the form has one name it
            // must find already taken.
            Assert.False(TaskSchedulerHelper.Exists(taken));
            TaskSchedulerHelper.Create("/opt/viewer", "/opt/viewer/Roamer.exe", new[] { "-ExecuteAddInPlugin", "X" }, taken, "me", "pw");
            Assert.True(TaskSchedulerHelper.Exists(taken));

            // PasswordForm is reached by reflection and built with its non-public constructor;
            // LoadNames reads the existing task names.
            var type = typeof(SettingsVM).Assembly.GetType("Autodesk.Pelvotor.FileTools.PasswordForm");
            using (var form = (Form)Activator.CreateInstance(type, true))
            {
                Action<string, object[]> call = (name, args) => type.GetMethod(name).Invoke(form, args);
                call("LoadNames", null);
                int messages = 0;
                var timer = new Timer { Interval = 50 };
                // Any other open form is taken as a message raised by the form's checks; it is
                // counted and closed so it cannot block the loop.
                timer.Tick += (s, e) =>
                {
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) { messages++; box.Close(); }
                };
                timer.Start();
                form.Show();
                // Each name is filled in and an OK close is attempted. The bad name and the taken
                // one should each raise one message and keep the form open, while the free name
                // lets it close.
                foreach (string name in new[] { "bad.name", taken, "free-" + Guid.NewGuid().ToString("N") })
                {
                    call("FillForm", new object[] { name, "me", "pw" });
                    form.DialogResult = DialogResult.OK;
                    form.Close();
                }
                timer.Stop();
                Assert.Equal(2, messages);
                Assert.True(form.IsDisposed || !form.Visible);
                // The password entered last can still be read after the form closes.
                Assert.Equal("pw", type.GetMethod("GetPassword").Invoke(form, null));
            }
            // Removes the task file expected under LocalApplicationData, so the unique name leaves
            // nothing behind.
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaskScheduler", taken + ".task"));
        }

        // Runs the job in a fresh domain (the language folders are listed once per domain) based in appBase.
        static object InFreshDomain(string appBase, CrossAppDomainDelegate job)
        {
            // ApplicationBase makes the new domain load assemblies from appBase. The job sends its
            // answer back under the key "r", and the domain is unloaded even if the job throws.
            var domain = AppDomain.CreateDomain("lang", null, new AppDomainSetup { ApplicationBase = appBase });
            try
            {
                domain.DoCallBack(job);
                return domain.GetData("r");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void SetLanguages_LoadsTheFirstAvailableLanguageFolder()
        {
            // a copy of the plug-in in a temp folder, with its own de-DE beside it
            string bin = Path.Combine(Path.GetTempPath(), "lang-" + Guid.NewGuid().ToString("N"));
            string dir = Path.Combine(bin, "de-DE");
            Directory.CreateDirectory(dir);
            // Both the plug-in and this test assembly are copied, so the fresh domain based in bin
            // can load them and finds de-DE as a language folder beside them.
            foreach (var assembly in new[] { typeof(Strings).Assembly, typeof(FileToolsTests).Assembly })
                File.Copy(assembly.Location, Path.Combine(bin, Path.GetFileName(assembly.Location)));
            // A key line ends in = and its text follows on the next line; each file sets one key.
            File.WriteAllText(Path.Combine(dir, "filetools_log.name"), "\nfinished =\nFertig\n");
            File.WriteAllText(Path.Combine(dir, "filetools_gui.name"), "\nfiletools_title =\nStapelwerkzeug\n");
            try
            {
                Assert.Equal("True de-DE Fertig Stapelwerkzeug", InFreshDomain(bin, () =>
                {
                    // fr-FR has no folder and de matches de-DE, so de-DE is loaded and both texts
                    // are replaced.
                    bool loaded = Strings.SetLanguages(new[] { "fr-FR", "de" });
                    AppDomain.CurrentDomain.SetData("r", loaded + " " + Strings.Language + " " + Strings.finished + " " + Strings.filetools_title);
                }));
            }
            finally
            {
                Directory.Delete(bin, true);
            }
        }

        [Fact]
        public void SetLanguages_ShippedEnglishHoldsEveryKeyWithItsFallbackText()
        {
            // Runs against the shipped build folder; the expected result ends with an empty list
            // of differing keys.
            string bin = Path.GetDirectoryName(typeof(Strings).Assembly.Location);
            Assert.Equal("True en-US ", InFreshDomain(bin, () =>
            {
                // Every public static string except Language is read before loading, which
                // captures the built-in fallback texts.
                var texts = typeof(Strings).GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.Name != "Language").ToList();
                var fallbacks = texts.Select(p => (string)p.GetValue(null)).ToList();
                // An empty preference list loads en-US.
                bool loaded = Strings.SetLanguages(new string[0]);
                // a missing key throws here; loaded texts have '&' as '_' and no outer blanks, except the schedule dialog's
                var differ = texts.Where((p, i) => (string)p.GetValue(null) !=
                    (p.Name.StartsWith("filetools_schedule") ? fallbacks[i] : fallbacks[i].Replace("&", "_").Trim()));
                AppDomain.CurrentDomain.SetData("r", loaded + " " + Strings.Language + " " + string.Join(",", differ.Select(p => p.Name)));
            }));
        }

        [Fact]
        public void Helpers_CommandLineRoundTrip_Numbering_Expansion_RunnerFindsRoamer()
        {
            // A task written out as command-line arguments and parsed back must produce the same
            // arguments again, so no setting is lost on the way.
            var task = new NWTask { m_input_source_file = "in.txt", m_output = "out dir", m_output_type = NWTask.OutputType.Dir, m_log_file = "l.log", m_overwrite_log = false, m_overwrite_output = false, m_output_file_version = "2024" };
            var again = new NWTask();
            Assert.True(again.ProcessCommandLineArgs(task.GenerateCommandLineArgs(false)));
            Assert.Equal(task.GenerateCommandLineArgs(true), again.GenerateCommandLineArgs(true));

            var fs = new CDummyFileSystem();
            fs.m_files.AddRange(new[] { "/d/m.nwd", "/d/m0007.nwd", "/d/a.dwg", "/d/a.nwc", "/d/b.nwc" });
            // m.nwd and m0007.nwd exist, and although 0001 is free the result is 0008, one past
            // the highest existing number.
            Assert.Equal("/d/m0008.nwd", FTUtil.IncrementFilename("/d/m.nwd", fs, 0)); // out-of-range digits fall back to 4
            var inputs = new CNWTaskInputFiles { m_file_specs = { "/d/*.*" } };
            // The *.* spec is filtered to the listed extensions; the expected result leaves out
            // a.nwc, whose base name a.dwg already supplies, and keeps b.nwc.
            Assert.Equal(new[] { "/d/a.dwg", "/d/b.nwc" }, inputs.Expand(new[] { ".dwg", ".nwc" }.ToList(), fs).Cast<string>());
            Assert.Contains("*.flatfile*", Strings.file_spec_combo_entries.Split('|', ';'));

            var info = new Info();
            string bin = Path.GetDirectoryName(typeof(Roamer.Program).Assembly.Location);
            // Points this Info's Location key at the build folder, so RunnerCLI.Build looks for
            // Roamer.exe there; the whole key tree is deleted in finally.
            using (var key = Registry.LocalMachine.CreateSubKey(info.SimulateRegistryPath + @"\Location"))
                key.SetValue("Path", bin);
            try
            {
                Assert.True(Strings.SetLanguages(new string[0])); // as FileBatchingUIPlugin.Execute does before the window
                var exec = RunnerCLI.Build(info, new NWTask { m_input_source_file = "in.txt", m_output_type = NWTask.OutputType.SameDirAsSource });
                Assert.Equal(Path.Combine(bin, "Roamer.exe"), exec.ExePath);
                // Same-directory output gives //osd, the input path is quoted, and the language is
                // the one loaded just above.
                Assert.Equal(new[] { "-ExecuteAddInPlugin", "FileBatching.Plugin.Pelvotor", "//i", "\"in.txt\"", "//osd", "-lang en-US", "-NoGui", "-Exit" }, exec.Args);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(info.SimulateRegistryPath, false);
            }
        }
    }
}
