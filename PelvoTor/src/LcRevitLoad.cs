/*
 * Part of the loader class: holds the Revit document, application, product and progress-tracking
 * state. It exposes the loaded document and shuts down the product.
 */
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.ApplicationServices;
using PelvoTor;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PelvoTor
{
  internal partial class LcRevitLoad
  {
    public void UninitializeProduct()
    {
      Product product = this.m_product;
      if (product != null)
      {
        // Exit runs only if a product was set.
        product.Exit();
      }
      GC.KeepAlive(this);
    }

    public Document GetDocument()
    {
      return this.m_document;
    }

    private Document m_document;

    private Autodesk.Revit.ApplicationServices.Application m_application;

    private string m_gridSystemName;

    private View3D m_converted_view;

    private Product m_product;

    private string m_warnings;

    /// <summary>
    /// Only declared in this part of the class; no code shown here reads or writes it.
    /// </summary>
    private Stack<bool> m_progressLayers;

    private int m_maxProgressDepth;

    private int m_minProgressRange;
  }
}
