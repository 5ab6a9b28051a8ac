// The host's part of an export: open a model file, hand each exporter the document (or the file)
// and a progress bar, and show what the written scenes hold.
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;

/// <summary>
/// Reports progress on the console; the keep-going flag is only held here, and sub-operations are
/// ignored.
/// </summary>
class ConsoleProgress : PelvoTor23.RevitProgress
{
    bool m_keepGoing = true;
    public override void SetProgressLabel(string str) => Console.WriteLine("progress: " + str);
    /// <summary>
    /// Prints a whole percent in the current culture's format, so 0.25 prints as 25 with the
    /// culture's percent sign.
    /// </summary>
    public override void SetProgress(double val) => Console.WriteLine($"progress: {val:P0}");
    public override void SetKeepGoing(bool going) => m_keepGoing = going;
    public override bool GetKeepGoing() => m_keepGoing;
    public override unsafe void BeginSubOp(float percent, char* msg) { }
    public override void EndSubOp() { }
}

static class Program
{
    static int Main(string[] args)
    {
        // Without arguments, the bundled sample model is read and the scenes are written under the
        // prefix "scene".
        var model = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "exporter", "sample.json");
        var output = args.Length > 1 ? args[1] : "scene";

        Console.WriteLine("== PelvoTor23: the document's 3D view");
        // This exporter gets the loaded document and a progress object; each warning's message is
        // printed without its trailing whitespace.
        foreach (var w in PelvoTor23.Exporter.Export(Document.Load(model), output + "23.json", new ConsoleProgress()))
            Console.WriteLine("warning: " + w.GetMessage().TrimEnd());
        Show(output + "23.json");
        // Unload comes only after the scene has been read back and shown.
        PelvoTor23.Exporter.Unload();

        Console.WriteLine("== PelvoTor: levels as layers");
        // This exporter gets the model's file path, and its warnings are printed as they are.
        foreach (var w in PelvoTor.Exporter.Export(model, output + ".json"))
            Console.WriteLine("warning: " + w);
        Show(output + ".json");

        Console.WriteLine("== PelvoTor: the same model read as IFC entities");
        // The copy differs from the model only in its name and ".ifc" extension, and it replaces
        // any earlier copy.
        var ifc = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(model) + ".ifc");
        File.Copy(model, ifc, true);
        // The warnings of this export are not printed.
        PelvoTor.Exporter.Export(ifc, output + "-ifc.json");
        Show(output + "-ifc.json");
        PelvoTor.Exporter.Unload();
        return 0;
    }

    static void Show(string path)
    {
        // A scene may lack "children" or "attributes"; either is read as an empty array.
        var scene = JObject.Parse(File.ReadAllText(path));
        Console.WriteLine("scene written to " + path);
        foreach (var node in scene["children"] ?? new JArray()) Print(node, "  ");
        foreach (var a in scene["attributes"] ?? new JArray())
            Console.WriteLine($"  {a["kind"]} \"{a["name"]}\"" + (a["sectionPlanes"] != null ? $" with {a["sectionPlanes"].Count()} section planes" : "") +
                (a["children"] != null ? ": " + string.Join(", ", a["children"].Select(c => $"{c["name"]}" + (c["nodes"] != null ? $" [{string.Join(", ", c["nodes"])}]" : ""))) : "") +
                (a["nodes"] != null ? $" [{string.Join(", ", a["nodes"])}]" : ""));
    }

    static void Print(JToken node, string indent)
    {
        var children = node["children"] ?? new JArray();
        var attributes = node["attributes"] ?? new JArray();
        // Triangles are summed over the node's direct geometry children only; nested groups report
        // their own totals.
        var triangles = children.Where(c => (string)c["kind"] == "geometry").Sum(c => (int)c["triangles"]);
        // Materials come from the node's own attributes and from those of its geometry children,
        // each name listed once.
        var materials = attributes.Concat(children.Where(c => (string)c["kind"] == "geometry").SelectMany(c => c["attributes"] ?? new JArray()))
            .Where(a => (string)a["kind"] == "material").Select(a => (string)a["name"]).Distinct().ToList();
        // Each properties attribute is shown as its name and the number of its properties.
        var props = attributes.Where(a => (string)a["kind"] == "properties" && a["properties"] != null).Select(a => $"{a["name"]}: {a["properties"].Count()}");
        Console.WriteLine($"{indent}{node["name"]} [{node["class"]}]" + (triangles > 0 ? $" triangles={triangles}" : "") +
            (materials.Any() ? " materials=" + string.Join(",", materials) : "") +
            (props.Any() ? " properties={" + string.Join("; ", props) + "}" : "") +
            (attributes.Any(a => (string)a["kind"] == "guid") ? " guid" : "") + (attributes.Any(a => (string)a["kind"] == "urls") ? " url" : ""));
        // Only group children are printed, one level deeper; geometry children appear only in
        // their parent's totals.
        foreach (var child in children.Where(c => (string)c["kind"] == "group"))
            Print(child, indent + "  ");
    }
}
