/*
 * Wraps a pair of native handles, a material and a property attribute, plus a name and an id. Each
 * handle sits in an 8-byte heap cell allocated with Module1.@new and freed with Module1.delete.
 * The constructor creates both native objects. White and Black build lazily created shared
 * instances: their handles come from LiNwcAttributeCreateRef, except Black's material, which is a
 * new material colored black. Material and Properties hand out the raw cells, which stay valid
 * only until Dispose. ClearDefaultMaterials disposes the shared instances so the next White or
 * Black call rebuilds them.
 */
using Autodesk.Revit.DB;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PelvoTor
{

  internal class MaterialData : IDisposable
  {
    public unsafe MaterialData()
    {
      // The 8-byte cell holds the native handle as a long. If creating the handle throws, the flag
      // is still false, so finally frees the cell before the exception propagates.
      LcNwcMaterial* material = (LcNwcMaterial*)Module1.@new(8UL);
      bool materialCreated = false;
      try
      {
        // If allocation returned null, no handle is written and m_material stays null, which
        // ReleaseNative and IsValid both check.
        if (material != null)
        {
          *(long*)material = Module1.LiNwcMaterialCreate();
        }
        materialCreated = true;
      }
      finally
      {
        if (!materialCreated)
        {
          Module1.delete((void*)material, 8UL);
        }
      }
      this.m_material = material;
      LcNwcPropertyAttribute* propAttribute = (LcNwcPropertyAttribute*)Module1.@new(8UL);
      bool propAttributeCreated = false;
      try
      {
        if (propAttribute != null)
        {
          *(long*)propAttribute = Module1.LiNwcPropertyAttributeCreate();
        }
        propAttributeCreated = true;
      }
      finally
      {
        if (!propAttributeCreated)
        {
          Module1.delete((void*)propAttribute, 8UL);
        }
      }
      this.m_prop_attribute = propAttribute;
      this.m_name = "";
      this.m_id = 0L;
    }

    private void Destroy()
    {
      this.ReleaseNative();
    }

    private unsafe void ReleaseNative()
    {
      LcNwcMaterial* material = this.m_material;
      if (material != null)
      {
        // The handle stored in the cell is destroyed before the cell itself is freed; nulling the
        // field turns a repeat release into a no-op.
        Module1.LiNwcAttributeDestroy(*(long*)material);
        Module1.delete((void*)material, 8UL);
        this.m_material = null;
      }
      LcNwcPropertyAttribute* prop_attribute = this.m_prop_attribute;
      if (prop_attribute != null)
      {
        Module1.LiNwcAttributeDestroy(*(long*)prop_attribute);
        Module1.delete((void*)prop_attribute, 8UL);
        this.m_prop_attribute = null;
      }
    }


    public unsafe LcNwcMaterial* Material()
    {
      return this.m_material;
    }

    public unsafe LcNwcPropertyAttribute* Properties()
    {
      return this.m_prop_attribute;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsValid()
    {
      int result;
      checked
      {
        LcNwcMaterial* material = this.m_material;
        // Valid means the cell exists and holds a nonzero handle.
        if (material != null && *(long*)material != 0L)
        {
          result = 1;
        }
        else
        {
          result = 0;
        }
      }
      GC.KeepAlive(this);
      return (byte)result != 0;
    }

    public void SetId(string name, long id)
    {
      // A null or empty name keeps the previous name, initially ""; the id is replaced on every
      // call.
      if (!string.IsNullOrEmpty(name))
      {
        checked
        {
          this.m_name = name;
        }
      }
      this.m_id = id;
    }


    public string GetName()
    {
      return this.m_name;
    }

    public long GetId()
    {
      return this.m_id;
    }


    public static unsafe MaterialData White()
    {
      // The instance is built on the first call only; later calls return it until
      // ClearDefaultMaterials clears it.
      if (MaterialData.s_white == null)
      {
        MaterialData.s_white = new MaterialData();
        LcNwcMaterial* material = (LcNwcMaterial*)Module1.@new(8UL);
        bool materialCreated = false;
        try
        {
          // The material cell gets its handle from LiNwcAttributeCreateRef, not from a newly
          // created material.
          if (material != null)
          {
            *(long*)material = Module1.LiNwcAttributeCreateRef(0L);
          }
          materialCreated = true;
        }
        finally
        {
          if (!materialCreated)
          {
            Module1.delete((void*)material, 8UL);
          }
        }
        MaterialData.s_white.m_material = material;
        LcNwcPropertyAttribute* propAttribute = (LcNwcPropertyAttribute*)Module1.@new(8UL);
        bool propAttributeCreated = false;
        try
        {
          if (propAttribute != null)
          {
            *(long*)propAttribute = Module1.LiNwcAttributeCreateRef(0L);
          }
          propAttributeCreated = true;
        }
        finally
        {
          if (!propAttributeCreated)
          {
            Module1.delete((void*)propAttribute, 8UL);
          }
        }
        MaterialData.s_white.m_prop_attribute = propAttribute;
      }
      return MaterialData.s_white;
    }

    public static unsafe MaterialData Black()
    {
      if (MaterialData.s_black == null)
      {
        MaterialData.s_black = new MaterialData();
        LcNwcMaterial* material = (LcNwcMaterial*)Module1.@new(8UL);
        bool materialCreated = false;
        try
        {
          if (material != null)
          {
            *(long*)material = Module1.LiNwcMaterialCreate();
          }
          materialCreated = true;
        }
        finally
        {
          if (!materialCreated)
          {
            Module1.delete((void*)material, 8UL);
          }
        }
        MaterialData.s_black.m_material = material;
        // Ambient and diffuse are both set to 0,0,0, which is black in RGB terms.
        Module1.LiNwcMaterialSetAmbientColor(*(long*)MaterialData.s_black.m_material, 0.0, 0.0, 0.0);
        Module1.LiNwcMaterialSetDiffuseColor(*(long*)MaterialData.s_black.m_material, 0.0, 0.0, 0.0);
        LcNwcPropertyAttribute* propAttribute = (LcNwcPropertyAttribute*)Module1.@new(8UL);
        bool propAttributeCreated = false;
        try
        {
          if (propAttribute != null)
          {
            *(long*)propAttribute = Module1.LiNwcAttributeCreateRef(0L);
          }
          propAttributeCreated = true;
        }
        finally
        {
          if (!propAttributeCreated)
          {
            Module1.delete((void*)propAttribute, 8UL);
          }
        }
        MaterialData.s_black.m_prop_attribute = propAttribute;
      }
      return MaterialData.s_black;
    }

    public static void ClearDefaultMaterials()
    {
      // Each shared instance is disposed and its field cleared, so the next White or Black call
      // creates a new one.
      if (MaterialData.s_white != null)
      {
        MaterialData materialData = MaterialData.s_white;
        if (materialData != null)
        {
          materialData.Dispose();
        }
        MaterialData.s_white = null;
      }
      if (MaterialData.s_black != null)
      {
        MaterialData materialData2 = MaterialData.s_black;
        if (materialData2 != null)
        {
          materialData2.Dispose();
        }
        MaterialData.s_black = null;
      }
    }


    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // Both branches reach ReleaseNative, because Destroy only forwards to it.
      if (disposing)
      {
        this.Destroy();
        return;
      }
      this.ReleaseNative();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }

    private unsafe LcNwcMaterial* m_material;

    private unsafe LcNwcPropertyAttribute* m_prop_attribute;

    private string m_name;

    private long m_id;

    private static MaterialData s_white;

    private static MaterialData s_black;
  }
}
