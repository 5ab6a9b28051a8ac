/*
 * Groups native category and type nodes under a Revit level, keeping each map sorted by string
 * key. Dispose releases every NativeGroup in both maps before releasing the base tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelvoTor
{
  partial class LayerGroupTree : GroupTree
  {
    public LayerGroupTree (
      Autodesk.Revit.DB.Level level,
      Autodesk.Revit.DB.Document doc
    ) :
      base(level, GroupTreeType.LayerTree)
    {
      try
      {
        m_categories =
        new SortedDictionary<string, NativeGroup>();

        m_types =
          new SortedDictionary<string, NativeGroup>();

        m_doc = doc;
      }
      catch
      {
        // Cleanup base
        base.Dispose(true);

        // Rethrow after the base cleanup so the caller still sees the original failure.
        throw;
      }
    }

    protected override void Dispose(bool disposing)
    {
      try
      {
        // ToList takes a snapshot of the values, and null entries are skipped.
        m_types?.Values.ToList().ForEach(treeItem => treeItem?.Dispose());
        (m_types as IDisposable)?.Dispose();
        m_types = null;

        m_categories?.Values.ToList().ForEach(treeItem => treeItem?.Dispose());
        (m_categories as IDisposable)?.Dispose();
        m_categories = null;
      }
      finally
      {
        // Runs in finally so the base tree is released even if disposing a child throws.
        base.Dispose(disposing);
      }
    }

    SortedDictionary<string, NativeGroup> m_categories;
    SortedDictionary<string, NativeGroup> m_types;
    Autodesk.Revit.DB.Document m_doc;
  }
}
