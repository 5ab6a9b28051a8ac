/*
 * Turns Revit geometry objects into meshes for export, choosing a triangulation detail once, at
 * construction, from the export scale. Process routes each object by its runtime type: solids,
 * curves, meshes and polylines go to their Parse overloads, while geometry elements, instances and
 * points are returned from with no output. Faces and meshes first pass ShouldSkip, which caches
 * per graphics style whether that style's category is left out. Surviving pieces go to ProcessMesh
 * with their material and style. Materials gathered in m_matMap are disposed when the processor is
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Revit.IFC.Export.Exporter;
using Revit.IFC.Common.Utility;
using Autodesk.Revit.UI;

namespace PelvoTor
{
  partial class GeometryProcessor : IDisposable
  {
    Document m_doc;
    Dictionary<long, MaterialData> m_matMap;
    /// <summary>
    /// Skip decisions keyed by graphics style id value, filled lazily by ShouldSkip.
    /// </summary>
    Dictionary<long, bool> m_shouldSkip;
    bool m_shouldSkipBoxes;
    bool m_shouldSkipAxes;
    /// <summary>
    /// Detail level handed to Face.Triangulate, a multiple of 1/16 between 0 and 1 after the clamp
    /// below.
    /// </summary>
    float m_lodFactor;
    unsafe public GeometryProcessor(Document doc)
    {
      m_doc = doc;
      m_matMap = new Dictionary<long, MaterialData>();
      m_shouldSkip = new Dictionary<long, bool>();
      m_shouldSkipBoxes = ExporterStates.GetParameters()->bbox ? false : true;
      m_shouldSkipAxes = ExporterStates.GetParameters()->axis ? false : true;


      // calculate a reasonable lod factor
      // each level going up twice the resolution going down half the resolution based on the share of exportScale
      int lodFactor = 8;
      double exportScale = ExporterStates.GetParameters()->exportScale();

      // Each halving of a scale of 2 or more adds a step, and each doubling of a scale of 0.5 or
      // less removes one. For example, scale 5 becomes 2.5 then 1.25, giving 10 steps and a factor
      // of 0.625. Scale 0.3 becomes 0.6, giving 7 steps and 0.4375.
      while (exportScale >= 2)
      {
        exportScale *= 0.5;
        lodFactor++;
      }
      while (exportScale <= 0.5)
      {
        exportScale *= 2;
        lodFactor--;
      }

      // clamp LOD between 0 and the max factor
      lodFactor = lodFactor < 0 ? 0 : (lodFactor > 16 ? 16 : lodFactor);

      m_lodFactor = lodFactor * 0.0625f;
    }

    void ReleaseMaterials()
    {
      foreach (MaterialData material in m_matMap.Values)
      {
        if (material != null)
          ((IDisposable)material).Dispose();
      }
      GC.KeepAlive(this);
    }

    unsafe public void Process(GeometryObject geomObj, GeometrySet geomSet)
    {
      if (geomObj == null)
        return;

      // Only objects passed in directly as solids, curves, meshes or polylines produce geometry;
      // nested geometry is not expanded here.
      if (geomObj is GeometryElement)
      {
        return;
      }
      else
      {
        Solid solid = geomObj as Solid;
        if (solid != null)
          Parse(solid, geomSet);
        else
        {
          Curve curve = geomObj as Curve;
          if (curve != null)
            Parse(curve, geomSet);
          else if (geomObj is GeometryInstance)
          {
            return;
          }
          else
          {
            Mesh mesh = geomObj as Mesh;
            if (mesh != null)
              Parse(mesh, geomSet);
            else if (geomObj is Autodesk.Revit.DB.Point)
            {
              return;
            }
            else
            {
              PolyLine polyLine = geomObj as PolyLine;
              if (polyLine != null)
                Parse(polyLine, geomSet);
            }
          }
        }
      }
    }
    unsafe Boolean ShouldSkip(ElementId graphicStyleId)
    {
      bool result = false;
      // A known style is answered from the cache. A new one is looked up once and its result is
      // stored, so the Add below never meets a duplicate key. The result is false when the id does
      // not resolve to a graphics style.
      if (!m_shouldSkip.TryGetValue(graphicStyleId.Value, out result))
      {
        GraphicsStyle style = m_doc.GetElement(graphicStyleId) as GraphicsStyle;
        if (style != null)
        {
          string categoryName = style.GraphicsStyleCategory.Name;
          // Box and Axis categories are left out only when their export flags are off; FootPrint
          // is always left out.
          if (categoryName == "Box" && m_shouldSkipBoxes || categoryName == "Axis" && m_shouldSkipAxes || categoryName == "FootPrint")
            result = true;
        }
        m_shouldSkip.Add(graphicStyleId.Value, result);
      }
      GC.KeepAlive(this);
      return result;
    }
    void Parse(Autodesk.Revit.DB.Point point, GeometrySet geomSet)
    {
    }

    unsafe void Parse(Mesh mesh, GeometrySet geomSet)
    {
      if (!ShouldSkip(mesh.GraphicsStyleId))
      {
        ProcessMesh(mesh, mesh.MaterialElementId, mesh.GraphicsStyleId, geomSet);
      }
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Each face is triangulated separately and passed to ProcessMesh with its own material and
    /// graphics style.
    /// </summary>
    unsafe void Parse(Solid e, GeometrySet geomSet)
    {
      foreach (Face s in e.Faces)
      {
        if (!ShouldSkip((s as Autodesk.Revit.DB.Face).GraphicsStyleId))
        {
          ProcessMesh(s.Triangulate(m_lodFactor), s.MaterialElementId, s.GraphicsStyleId, geomSet);
        }
      }
      GC.KeepAlive(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // Disposes every non-null material in the map but leaves the map filled.
      ReleaseMaterials();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }
}
