/*
 * Helpers for tests that read an exported scene as JSON. Nodes are walked through their "children"
 * arrays, choosing entries by their "kind" string, and attributes are looked up by kind and an
 * optional name. Two further helpers write a temporary model file and capture what an action
 * prints to the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Tests.Exporter
{
    /// <summary>Reading a written scene: its groups, geometry and attributes.</summary>
    static class SceneJson
    {
        public static readonly string Sample = Path.Combine(AppContext.BaseDirectory, "../../examples/Exporter/sample.json");

        /// <summary>
        /// Yields group children depth-first, each group before the groups nested inside it; a node
        /// with no "children" yields nothing instead of throwing. Only groups are descended into,
        /// so a group held by a geometry node is never reached.
        /// </summary>
        public static IEnumerable<JToken> Groups(JToken node) =>
            (node["children"] ?? new JArray()).Where(c => (string)c["kind"] == "group").SelectMany(c => new[] { c }.Concat(Groups(c)));

        /// <summary>
        /// Takes the geometry children of the node itself and of every group below it; geometry
        /// nested under geometry is not included.
        /// </summary>
        public static IEnumerable<JToken> Geometry(JToken node) =>
            new[] { node }.Concat(Groups(node)).SelectMany(n => (n["children"] ?? new JArray()).Where(c => (string)c["kind"] == "geometry"));

        /// <summary>
        /// Looks only at direct children of the scene, and First throws if no child has the name.
        /// </summary>
        public static JToken Top(JObject scene, string name) => scene["children"].First(c => (string)c["name"] == name);

        /// <summary>
        /// Searches every nested group, not just direct children; with duplicate names the first in
        /// depth-first order wins, and First throws when none matches.
        /// </summary>
        public static JToken Named(JToken node, string name) => Groups(node).First(g => (string)g["name"] == name);

        /// <summary>A model file of the given text.</summary>
        public static string Model(string json)
        {
            // GetTempFileName creates the file before it is written; nothing here deletes it.
            var path = Path.GetTempFileName();
            File.WriteAllText(path, json);
            return path;
        }

        /// <summary>What an action prints to the console.</summary>
        public static string Printed(Action action)
        {
            // The original writer is restored in finally, so a throwing action cannot leave the
            // console redirected for later tests; its exception propagates and the captured text
            // is then not returned.
            var console = Console.Out;
            var captured = new StringWriter();
            Console.SetOut(captured);
            try { action(); }
            finally { Console.SetOut(console); }
            return captured.ToString();
        }

        /// <summary>
        /// A null name matches an attribute of any name; the result is null when the node has no
        /// "attributes" or none matches.
        /// </summary>
        public static JToken Attribute(JToken node, string kind, string name = null) =>
            (node["attributes"] ?? new JArray()).FirstOrDefault(a => (string)a["kind"] == kind && (name == null || (string)a["name"] == name));
    }
}
