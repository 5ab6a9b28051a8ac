/*
 * Runs the batch plug-in on real temp files with the host's command-line flags and checks the
 * files it writes, its log and its return codes: usage errors, output per file beside the sources
 * or in a folder, merges into one file, and refusals.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.FileTools;
using Xunit;

namespace Tests.Viewer
{
    // Job A: the batch plug-in run from its command line, as the host runs it.
    public class BatchTests
    {
        /// <summary>
        /// Each test gets a fresh instance, and so its own temp folder holding the two inputs
        /// written by the constructor.
        /// </summary>
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "batch-" + Guid.NewGuid().ToString("N"));
        readonly string m_log;

        public BatchTests()
        {
            Directory.CreateDirectory(m_dir);
            m_log = P("run.log");
            File.WriteAllText(P("a.dwg"), "a");
            File.WriteAllText(P("b.ifc"), "b");
        }

        string P(string name) { return Path.Combine(m_dir, name); }

        /// <summary>
        /// Writes the lines as list.txt, replacing any earlier list, and returns its path for /i.
        /// </summary>
        string List(params string[] lines)
        {
            File.WriteAllLines(P("list.txt"), lines);
            return P("list.txt");
        }

        int Run(params string[] args)
        {
            // A new main document for each run, so every run starts on an empty document.
            Application.MainDocument = new Document();
            return new FileBatchingPlugin().Execute(args);
        }

        [Fact]
        public void BadArguments_ThrowTheUsage_UnreadableListReturns1()
        {
            // Bad command lines throw, with the full usage text in the message; a list file that
            // cannot be read returns 1 instead, and the log names the file.
            var usage = Assert.Throws<CInvalidCommandLineArgsException>(() => Run("/of", "x.nwd"));
            Assert.Contains("/appendlog", usage.Message);
            Assert.Contains("-lang <lang>", usage.Message);
            // a flag where the log path belongs
            Assert.Throws<CInvalidCommandLineArgsException>(() => Run("/i", "l.txt", "/osd", "/log", "/over"));
            Assert.Throws<CInvalidCommandLineArgsException>(() => Run("/i", "l.txt", "/od", m_dir, "/view"));

            Assert.Equal(1, Run("/i", P("missing.txt"), "/osd", "/log", m_log));
            Assert.Contains("missing.txt", File.ReadAllText(m_log));
        }

        [Fact]
        public void PerFile_SavesBesideSourceOrInFolder_IncNumbersRepeats()
        {
            // The first run saves beside the sources. The second, with /inc, finds a.nwd and b.nwd
            // already there and numbers the new copies 0001. The third writes into a folder that
            // does not exist yet, and the log reports creating it.
            string list = List(P("*.dwg"), P("*.ifc"));
            Assert.Equal(0, Run("/i", list, "/osd", "/log", m_log));
            Assert.Equal(0, Run("/i", list, "/osd", "/log", m_log, "/appendlog", "/inc"));
            Assert.Equal(0, Run("/i", list, "/od", P("out"), "/log", m_log, "/appendlog"));

            Assert.True(File.Exists(P("a.nwd")) && File.Exists(P("b.nwd")));
            Assert.True(File.Exists(P("a0001.nwd")) && File.Exists(P("b0001.nwd")));
            Assert.Equal(new[] { "a.nwd", "b.nwd" }, Directory.GetFiles(P("out")).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Contains("Creating directory", File.ReadAllText(m_log));
        }

        [Fact]
        public void Merge_SavesOneFileInTheAskedVersion_ThenListsItsModels()
        {
            // The merged file starts with a header naming the requested version. Fed back as input
            // with a .txt output, it lists its source models one per line. An unknown version
            // still returns 0 but writes nothing and logs why.
            Assert.Equal(0, Run("/i", List(P("a.dwg"), P("b.ifc")), "/of", P("all.nwd"), "/log", m_log, "/version", "2024"));
            Assert.StartsWith("PelvotorDocument\tPelvotor2024", File.ReadAllText(P("all.nwd")));

            Assert.Equal(0, Run("/i", List(P("all.nwd")), "/of", P("models.txt"), "/log", m_log));
            Assert.Equal(new[] { P("a.dwg"), P("b.ifc") }, File.ReadAllLines(P("models.txt")));

            Assert.Equal(0, Run("/i", List(P("a.dwg")), "/of", P("v.nwd"), "/log", m_log, "/version", "1999"));
            Assert.False(File.Exists(P("v.nwd")));
            Assert.Contains("Unrecognized output file version 1999", File.ReadAllText(m_log));
        }

        [Fact]
        public void Merge_StopsAtAPublishedFileThatForbidsResave()
        {
            // A published file with a header line and then a model line flagged noresave; the
            // merge writes nothing, and the log names that model.
            File.WriteAllText(P("pub.nwd"), "PelvotorDocument\tPelvotor2026\nmodel\tnoresave\tsecret.dwg\n");
            Assert.Equal(0, Run("/i", List(P("a.dwg"), P("pub.nwd")), "/of", P("merged.nwd"), "/log", m_log));
            Assert.False(File.Exists(P("merged.nwd")));
            Assert.Contains("secret.dwg" + Strings.not_resaveable, File.ReadAllText(m_log));
        }

        [Fact]
        public void Roamer_RefusesTheLicensedPlugin()
        {
            // Through the host, plug-in flags are passed with doubled slashes. The licensed
            // plug-in is refused with 4 and writes nothing, while an unknown plug-in gives 3.
            string[] args = { "-ExecuteAddInPlugin", "FileBatching.Plugin.Pelvotor", "//i", List(P("a.dwg")), "//of", P("r.nwd"), "-lang en-US", "-NoGui", "-Exit" };
            Assert.Equal(4, Roamer.Program.Main(args));
            Assert.False(File.Exists(P("r.nwd")));
            Assert.Equal(3, Roamer.Program.Main(new[] { "-ExecuteAddInPlugin", "FileBatching.Plugin.Nobody" }));
        }
    }
}
