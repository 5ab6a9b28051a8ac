// Stand-in for the native scene writer (the LiNwc* library the exporters call): scene objects live in
// managed memory behind numbered handles with reference counts, and the scene is written as JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;

namespace SceneWriter
{
    /// <summary>One scene object: a node, group, geometry, attribute, datum, view, scene or progress.</summary>
    public class NwcObject
    {
        public string Kind;
        public string Name;
        public string ClassName;
        public string InternalName;
        public int RefCount = 1;
        public readonly List<NwcObject> Children = new List<NwcObject>();
        public readonly List<NwcObject> Attributes = new List<NwcObject>();
        public readonly List<KeyValuePair<string, NwcObject>> Properties = new List<KeyValuePair<string, NwcObject>>();
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public readonly List<double[]> Vertices = new List<double[]>();
        public int Triangles;
        public int Lines;
        public bool InStream;
        public IntPtr WideString;
        public NwcObject(string kind) { Kind = kind; }
    }

    /// <summary>The handle table and the calls the exporters make, in the form the native library takes them.</summary>
    public static class Nwc
    {
        static readonly Dictionary<long, NwcObject> s_objects = new Dictionary<long, NwcObject>();
        static readonly Dictionary<NwcObject, long> s_handles = new Dictionary<NwcObject, long>();
        static long s_next = 0x10000;

        public static IntPtr New(string kind) => Handle(new NwcObject(kind));

        public static IntPtr Handle(NwcObject o)
        {
            lock (s_objects)
            {
                if (!s_handles.TryGetValue(o, out long h))
                {
                    h = s_next += 16;
                    s_objects.Add(h, o);
                    s_handles.Add(o, h);
                }
                return new IntPtr(h);
            }
        }

        public static NwcObject Get(IntPtr handle)
        {
            lock (s_objects)
            {
                s_objects.TryGetValue(handle.ToInt64(), out NwcObject o);
                return o;
            }
        }

        /// <summary>Another reference to the same object: the count grows and the same handle comes back.</summary>
        public static IntPtr CreateRef(IntPtr handle)
        {
            var o = Get(handle);
            if (o == null) return IntPtr.Zero;
            o.RefCount++;
            return handle;
        }

        /// <summary>Drops one reference; the handle is freed with the last one.</summary>
        public static void Destroy(IntPtr handle)
        {
            var o = Get(handle);
            if (o == null || --o.RefCount > 0) return;
            lock (s_objects) { s_objects.Remove(handle.ToInt64()); s_handles.Remove(o); }
            if (o.WideString != IntPtr.Zero) Marshal.FreeHGlobal(o.WideString);
        }

        /// <summary>A copy of a datum or guid, with its own handle.</summary>
        public static IntPtr Copy(IntPtr handle)
        {
            var from = Get(handle);
            if (from == null) return IntPtr.Zero;
            var o = new NwcObject(from.Kind) { Name = from.Name, InternalName = from.InternalName };
            foreach (var v in from.Values) o.Values[v.Key] = v.Value;
            return Handle(o);
        }

        /// <summary>Objects held by another object are kept alive by that holder.</summary>
        public static void Hold(IntPtr holder, IntPtr held, bool asChild)
        {
            var h = Get(holder);
            var o = Get(held);
            if (h == null || o == null) return;
            o.RefCount++;
            (asChild ? h.Children : h.Attributes).Add(o);
        }

        public static void Set(IntPtr handle, string key, object value)
        {
            var o = Get(handle);
            if (o != null) o.Values[key] = value;
        }

        /// <summary>A datum's string, kept in native memory for as long as the datum lives.</summary>
        public static unsafe char* WideString(IntPtr data)
        {
            var o = Get(data);
            if (o == null) return null;
            if (o.WideString != IntPtr.Zero) Marshal.FreeHGlobal(o.WideString);
            o.Values.TryGetValue("value", out object v);
            o.WideString = Marshal.StringToHGlobalUni(Convert.ToString(v) ?? "");
            return (char*)o.WideString;
        }

        public static void Vertex(IntPtr stream, bool triangle, double x, double y, double z)
        {
            var o = Get(stream);
            if (o == null) return;
            o.Vertices.Add(new[] { x, y, z });
            if (triangle && o.Vertices.Count % 3 == 0) o.Triangles++;
            if (!triangle) o.Lines++;
        }

        /// <summary>Writes the scene for a person to read: nodes with names, classes, attributes and triangle counts.</summary>
        public static void Write(IntPtr scene, string path)
        {
            File.WriteAllText(path, ToJson(Get(scene)).ToString());
        }

        public static JObject ToJson(NwcObject o)
        {
            var j = new JObject { ["kind"] = o.Kind };
            if (o.Name != null) j["name"] = o.Name;
            if (o.ClassName != null) j["class"] = o.ClassName;
            if (o.InternalName != null) j["internal"] = o.InternalName;
            foreach (var v in o.Values) j[v.Key] = JToken.FromObject(v.Value);
            if (o.Kind == "geometry") { j["handle"] = Handle(o).ToInt64(); j["triangles"] = o.Triangles; if (o.Lines > 0) j["lineVertices"] = o.Lines; }
            if (o.Properties.Count > 0)
                j["properties"] = new JObject(o.Properties.GroupBy(p => p.Key).Select(g => new JProperty(g.Key, ValueOf(g.Last().Value))));
            if (o.Attributes.Count > 0) j["attributes"] = new JArray(o.Attributes.Select(ToJson));
            if (o.Children.Count > 0) j["children"] = new JArray(o.Children.Select(ToJson));
            return j;
        }

        static JToken ValueOf(NwcObject data)
        {
            data.Values.TryGetValue("value", out object v);
            return v == null ? JValue.CreateNull() : JToken.FromObject(v);
        }
    }
}
