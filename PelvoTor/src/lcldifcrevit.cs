/*
 * Builds a tree of export elements from IFC data and turns it into native scene groups. Each
 * ConsumerElement holds its IFC id, GUID and entity type, a property set, parent and child links,
 * optional geometry representations and a local transform; SetParent keeps the parent and child
 * lists in step. AddToScene builds the element's group and recursively adds each child's group
 * through AddToNode. It adds the group only when it has children or the class allows empty groups.
 * Subclasses adjust this: type elements build nothing and share geometry with instances,
 * collections drop empty groups, sites keep their first transform, and levels sort children by
 * name and mark their group as a layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.Attributes;
using Revit.IFC.Export.Exporter;
using Revit.IFC.Export.Exporter.PropertySet;
using Revit.IFC.Common.Utility;
using Autodesk.Revit.UI;
using Revit.IFC.Import.Core;
using Revit.IFC.Import.Data;

namespace PelvoTor
{
  partial class ConsumerElement : IElement, IDisposable
  {
    /// constructors
    unsafe public ConsumerElement(Int32 ifcId, string ifcGuid, string ifcEntityType, Int64 categoryId, bool isType, eHiddenObjectOption vis)
    {
      _visibility = vis;
      _ifcId = ifcId;
      _ifcGuid = ifcGuid;
      _entityType = ifcEntityType;
      _categoryId = categoryId;
      _isType = isType;
      _parent = null;
      _children = [];
      _props = new NwProperties(_isType);
      _guid = null;
      _node = null;

      // Instances record their IFC class and GUID as properties, while type objects record only
      // their GUID under a type key.
      if (!_isType)
      {
        AddInternalParameter("IfcClass", BuiltInParameter.INVALID, ifcEntityType);
        AddInternalParameter("IfcGUID", BuiltInParameter.IFC_GUID, _ifcGuid);
      }
      else
      {
        AddInternalParameter("Type IfcGUID", BuiltInParameter.IFC_TYPE_GUID, _ifcGuid);
      }
    }
    // destructor
    protected virtual void Dispose(bool disposing)
    {
      ReleaseResources();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Disposes each non-null representation, the property set and the native group node. Each
    /// field is nulled afterwards, so a second call finds nothing left to release.
    /// </summary>
    unsafe void ReleaseResources()
    {
      if (_visuals != null)
      {
        foreach (Representation visual in _visuals)
        {
          if (visual != null)
            visual.Dispose();
        }
        _visuals.Clear();
        if (_visuals is IDisposable)
          (_visuals as IDisposable).Dispose();
        _visuals = null;
      }
      if (_props != null)
      {
        _props.Dispose();
        _props = null;
      }
      if (_node != null)
      {
        LcNwcNode.DestroyObject((LcNwcNode__Handle*)_node);
        _node = null;
      }
    }

    // PUBLIC METHODS
    public void Process(GeometryProcessor proc)
    {
      _props.CheckForCommonIFCProperties();
      if (_visuals != null)
      {
        foreach (Representation visual in _visuals)
          visual.Process(proc);
      }
      GC.KeepAlive(this);
    }

    unsafe public void AddToScene(LcNwcScene__Handle* scene)
    {
      LcNwcGroup__Handle* node = Build();
      if (node != null)
      {

        // Children are built and attached before the emptiness test below, so a group whose
        // children all built nothing counts as empty.
        foreach (ConsumerElement child in _children)
          child.AddToNode(node);

        // When CreateIfNoChildren returns false, as in collections, an empty group is not added to
        // the scene.
        if (CreateIfNoChildren() || LcNwcGroup.GetNumChildren(node) > 0)
          LcNwcScene.AddNode(scene, (LcNwcNode__Handle*)node);
      }
      GC.KeepAlive(this);
    }
    public virtual string GetName()
    {
      // The name is cached after the first lookup. When IfcName is absent it stays null, and the
      // lookup repeats on every call.
      if (_name == null)
        _name = _props.GetStringValue("IfcName");

      GC.KeepAlive(this);
      return _name;
    }

    public string GetEntityTypeName()
    {
      return _entityType;
    }

    public string GetTypeName()
    {
      // The first choice is the assembly's predefined type, unless it is NotDefined, or it is
      // UserDefined while an override exists. Next comes the override, then the type object's
      // name. For example, UserDefined with override Foo returns Foo, and UserDefined without an
      // override returns UserDefined.
      string predefinedType = null;
      if (_entityType == "IfcElementAssembly")
        predefinedType = _props.GetStringValue("IfcPredefinedType");
      string overrideTypeName = _props.GetStringValue("ObjectTypeOverride");
      if (predefinedType != null
        && predefinedType != "NotDefined"
        && (predefinedType != "UserDefined" || overrideTypeName == null))
      {
        GC.KeepAlive(this);
        return predefinedType;
      }
      if (overrideTypeName != null)
      {
        GC.KeepAlive(this);
        return overrideTypeName;
      }
      if (_typeObj != null)
      {
        string name = _typeObj.GetName();
        GC.KeepAlive(this);
        return name;
      }
      GC.KeepAlive(this);
      return null;
    }

    public Int32 GetId()
    {
      return _ifcId;
    }

    public string GetIfcGUID()
    {
      return _ifcGuid;
    }

    public ConsumerElement GetTypeObj()
    {
      return _typeObj;
    }

    public ConsumerElement GetParent()
    {
      return _parent;
    }

    public void SetParent(ConsumerElement parent)
    {
      // Detaching from the old parent first keeps the element in one child list. Passing the same
      // parent again moves the element to the end of that list.
      if (_parent != null)
        _parent._children.Remove(this);
      _parent = parent;
      parent._children.Add(this);
    }
    public IEnumerable<ConsumerElement> GetChildren()
    {
      return _children;
    }
    public string GetPropertyString(string propertyName)
    {
      string value = _props.GetStringValue(propertyName);
      // Only for this one key, a missing value is retried under the same name without the space.
      if (value == null && propertyName == "IfcSpatialContainer GUID")
      {
        value = _props.GetStringValue("IfcSpatialContainerGUID");
        GC.KeepAlive(this);
        return value;
      }
      GC.KeepAlive(this);
      return value;
    }

    public bool IsEntityType(string typeName)
    {
      bool result = typeName == _entityType;
      GC.KeepAlive(this);
      return result;
    }

    public bool IsTypeObj()
    {
      return _isType;
    }

    unsafe public LcNwcGuid__Handle* GetNwcGuid()
    {
      return _guid;
    }

    // IElement implementation
    public virtual void SetType(IElement eleType)
    {
      _typeObj = eleType as ConsumerElement;
    }

    protected void SetGeometry(GeometryGroup geometry)
    {
      if (_visuals == null)
        _visuals = [];
      // The first geometry creates a single representation with no transform, and a second call
      // replaces that representation's geometry. With more than one representation, the call
      // changes nothing.
      if (_visuals.Count == 0)
      {
        _visuals.Add(new Representation(geometry, null));
      }
      else if (_visuals.Count == 1)
        _visuals[0].SetGeometry(geometry);
      GC.KeepAlive(this);
    }
    public virtual void SetGeometry(IElement geomInstEle, Transform transform)
    {
      // Only type elements are taken; any other IElement leaves the visuals untouched.
      if (geomInstEle is TypeElement geomInstOfTypeEle)
      {
        if (_visuals == null)
          _visuals = [];
        // The same type placed with a nearly equal transform is not added twice.
        foreach (Representation visual in _visuals)
        {
          if (visual.GetElement() == geomInstEle && visual.GetTransform().AlmostEqual(transform))
          {
            GC.KeepAlive(this);
            return;
          }
        }
        if (geomInstOfTypeEle._visuals != null && geomInstOfTypeEle._visuals.Count == 1)
        {
          Representation geomInstOfTypeVisual = geomInstOfTypeEle._visuals[0];
          GeometryGroup geometry = geomInstOfTypeVisual.GetGeometry();
          if (geometry != null)
          {

            // remove geometry instance from geomOfInstOfType and then move GeomInst ptr to the end of array
            foreach (GeometryObject visual in new List<GeometryObject>(geometry.GetGeoms()))
            {
              // The geometry list is copied first because entries are removed from the group
              // inside the loop. For each geometry instance, this element's last representation,
              // if any, is moved onto the type element and the instance is taken out of the group.
              if (visual is GeometryInstance)
              {
                if (_visuals.Count > 0)
                {
                  geomInstOfTypeEle._visuals.Add(_visuals[_visuals.Count - 1]);
                  _visuals.RemoveAt(_visuals.Count - 1);
                }
                geometry.Remove(visual);
              }
            }
            // A type representation left with no geometry is removed from the type.
            if (!geometry.GetGeoms().Any())
              geomInstOfTypeEle._visuals.Remove(geomInstOfTypeVisual);
          }
        }
        // The element then references the type's geometry through a new representation carrying
        // the placement transform.
        _visuals.Add(new Representation(geomInstOfTypeEle, transform));
      }
      GC.KeepAlive(this);
    }
    public virtual void SetGeometry(IList<GeometryObject> geoms)
    {
      // Empty input and invisible elements add nothing. An element already holding one instance
      // representation, or several representations, keeps them and ignores plain geometry.
      if (geoms == null || geoms.Count == 0)
      {
        GC.KeepAlive(this);
        return;
      }
      if (_visibility != eHiddenObjectOption.Invisible)
      {
        if (_visuals != null && _visuals.Count != 0)
        {
          if (_visuals.Count == 1 && _visuals[0].IsInstance())
          {
            GC.KeepAlive(this);
            return;
          }
          if (_visuals.Count > 1)
          {
            GC.KeepAlive(this);
            return;
          }
        }
        GeometryGroup geometry = new GeometryGroup(this, geoms);
        SetGeometry(geometry);
      }
      GC.KeepAlive(this);
    }
    public virtual void SetTransform(Transform transform)
    {
      // An existing non-identity transform is combined through Transform.Multiply, so the earlier
      // local transform applies first and the new one on top. Otherwise the new transform replaces
      // it.
      if (_transform != null && !_transform.IsIdentity)
        _transform = transform.Multiply(_transform);
      else
        _transform = transform;
    }

    public virtual void AddParameter(Int32 parameterSetId, String parameterName, ElementId parameterValue)
    {
    }

    protected virtual bool CreateIfNoChildren()
    {
      return true;
    }

    protected void SetName(string name)
    {
      _name = name;
    }

    unsafe protected void SetNwcGuid(LcNwcGuid__Handle* guid)
    {
      _guid = guid;
    }

    protected Transform GetTransform()
    {
      return _transform;
    }

    protected NwProperties GetProperties()
    { return _props; }

    protected void SortChildren(Comparison<ConsumerElement> comparison)
    {
      _children.Sort(comparison);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Compares names ordinally; string.CompareOrdinal orders a null name before any non-null one.
    /// </summary>
    protected static int CompareByName(ConsumerElement a, ConsumerElement b)
    {
      string a_name = a.GetName();
      string b_name = b.GetName();
      return string.CompareOrdinal(a_name, b_name);
    }

    /// <summary>
    /// Follows the same steps as AddToScene, but attaches the built group under the parent's group
    /// instead of the scene.
    /// </summary>
    unsafe void AddToNode(LcNwcGroup__Handle* node)
    {
      LcNwcGroup__Handle* child = Build();
      if (child != null)
      {
        foreach (ConsumerElement element in _children)
          element.AddToNode(child);

        if (CreateIfNoChildren() || LcNwcGroup.GetNumChildren(child) > 0)
          LcNwcGroup.AddNode(node, (LcNwcNode__Handle*)child);
      }
      GC.KeepAlive(this);
    }

    // private methods

    unsafe void BuildVisuals()
    {
      int pieces = _visuals.Count;
      foreach (Representation visual in _visuals)
      {
        // A childless element with at most one representation attaches it directly to its node.
        // Otherwise each representation is attached through AttachTo with the element's transform.
        if (_children.Count <= 0 && pieces <= 1)
          visual.AttachDirect(_node, _transform);
        else
          visual.AttachTo(_node, _transform);
      }
      GC.KeepAlive(this);
    }
    //member variables
    protected string _name;
    protected NwProperties _props;
    protected List<Representation> _visuals;

    unsafe LcNwcGroup__Handle* _node;
    eHiddenObjectOption _visibility;
    bool _isType;
    Int32 _ifcId;
    string _ifcGuid;
    string _entityType;
    Int64 _categoryId;
    ConsumerElement _parent;
    List<ConsumerElement> _children;
    Transform? _transform; // local to parent
    ConsumerElement _typeObj;
    unsafe LcNwcGuid__Handle* _guid;
  }

  class TypeElement : ConsumerElement
  {
    unsafe public TypeElement(Int32 ifcId, string ifcGuid, string ifcEntityType, Int64 categoryId) : base(ifcId, ifcGuid, ifcEntityType, categoryId, true, eHiddenObjectOption.Default)
    {
      // The flag stays false only if the body throws, in which case base resources are released
      // before the exception leaves the constructor.
      bool IsCompleted = false;
      try
      {
        _builtProperties = null;
        IsCompleted = true;
      }
      finally
      {
        if(!IsCompleted)
        {
          base.Dispose(true);
        }
      }
    }
    protected override void Dispose(bool disposing)
    {
      // Both paths release the native property buffer before the base resources. The finally
      // blocks run the base release even if that step throws.
      if(disposing)
            {
                try
                {
          Cleanup();
                }
                finally
                {
                    base.Dispose(true);
                }

                return;
            }

            try
            {
        ReleaseBuiltProperties();
            }
            finally
            {
                base.Dispose(false);
            }
    }

    unsafe void Cleanup()
    {
      ReleaseBuiltProperties();
    }

    unsafe void ReleaseBuiltProperties()
    {
      // The buffer is destroyed and its memory freed, and the field is nulled so a repeated call
      // does nothing.
      if (_builtProperties != null)
      {
        NativeBuffer* deletePointer = _builtProperties;
        NativeBuffer.Destroy(deletePointer);
        NativeBuffer.Deallocate(deletePointer, 24ul);
        _builtProperties = null;
      }
    }

    public override string GetName()
    {
      // The type-specific name is preferred, falling back to the plain IfcName.
      if (_name == null)
        _name = _props.GetStringValue("IfcName [Type]");
      if (_name == null)
        _name = _props.GetStringValue("IfcName");
      GC.KeepAlive(this);
      return _name;
    }

    public override void SetGeometry(IList<GeometryObject>? geoms)
    {
      // Unlike the base version, only null is ignored and visibility is not checked. The first
      // call creates a group marked as instance geometry, and later calls append to that one
      // group. With more than one representation, nothing happens.
      if (geoms == null)
        return;
      if (_visuals == null)
        _visuals = [];
      if (_visuals.Count == 0)
      {
        GeometryGroup geometry = new GeometryGroup(this, geoms);
        geometry.SetInstanceGeometry();
        SetGeometry(geometry);
      }
      else if (_visuals.Count == 1)
        _visuals[0].GetGeometry().Add(geoms);
      GC.KeepAlive(this);
    }
    unsafe public override LcNwcGroup__Handle* Build()
    {
      // Type elements build no group, so AddToScene and AddToNode attach neither them nor their
      // children.
      return null;
    }
    unsafe LcNwcNode__Handle* _type_node;
    unsafe NativeBuffer* _builtProperties;
  }
  partial class CollectionElement : ConsumerElement
  {
    string m_classNamePub;
    string m_classNamePriv;

    bool m_sortChildren;
    protected override bool CreateIfNoChildren()
    {
      // Collections whose children built nothing are left out of the scene.
      return false;
    }
  }

  class SiteElement : ConsumerElement
  {
    unsafe public SiteElement(Int32 ifcId, string ifcGuid, string ifcEntityType, Int64 categoryId)
      : base(ifcId, ifcGuid, ifcEntityType, categoryId, false, eHiddenObjectOption.Default) { }
    public override void SetTransform(Transform transform)
    {
      // Only the first transform is kept and passed to the base; later calls are ignored.
      if (m_siteTransform == null)
      {
        m_siteTransform = transform;
        base.SetTransform(transform);
      }
    }
    Transform m_siteTransform;
  }
  partial class BuildingElement : ConsumerElement
  {
    public BuildingElement(Int32 ifcId, string ifcGuid, string ifcEntityType, Int64 categoryId) : base(ifcId, ifcGuid, ifcEntityType, categoryId, false, eHiddenObjectOption.Default) { }
    static int CompareByElevation(ConsumerElement a, ConsumerElement b)
    {
      LevelElement a_level = a as LevelElement;
      LevelElement b_level = b as LevelElement;

      // Levels sort before all other elements, ordered by elevation and then by id; non-levels
      // sort by id. For example, two levels at equal elevation with ids 12 and 7 give 5, placing
      // id 7 first.
      if (a_level != null)
      {
        if (b_level != null)
        {
          double a_elev = a_level.GetElevation();
          double b_elev = b_level.GetElevation();
          int result = a_elev.CompareTo(b_elev);
          if (result == 0)
            return a.GetId() - b.GetId();
          return result;
        }
        else
          return -1; // levels come before junk
      }
      else if (b_level != null)
        return 1; // levels come before junk
      else
        return a.GetId() - b.GetId();
    }
  }

  class LevelElement : ConsumerElement
  {
    unsafe public LevelElement(Int32 ifcId, string ifcGuid, string ifcEntityType, Int64 categoryId) : base(ifcId, ifcGuid, ifcEntityType, categoryId, false, eHiddenObjectOption.Default)
    {
      bool IsCompleted = false;
      try
      {
        // float.MaxValue marks the elevation as not yet read.
        m_elevation = float.MaxValue;
        IsCompleted = true;
      }
      finally
      {
        if(!IsCompleted)
        {
          base.Dispose(true);
        }
      }
    }

    public unsafe double GetElevation()
    {
      // The IfcElevation property is read once, and a missing property gives 0.
      if (m_elevation == float.MaxValue)
      {
        NamedData data = _props.GetValue("IfcElevation");
        if (data != null)
        {
          NwcData* data_ptr = data.m_data;
          m_elevation = NwcData.GetLinearFloatValue(*(long*)data_ptr);
        }
        else
          m_elevation = 0.0;
      }
      return m_elevation;
    }

    unsafe public override LcNwcGroup__Handle* Build()
    {
      // Children are sorted by name during Build, before the callers iterate them, so they are
      // attached in that order.
      SortChildren(ConsumerElement.CompareByName);
      LcNwcGroup__Handle* node = base.Build();
      if (node != null)
        LcNwcGroup.SetLayer(node, true);

      GC.KeepAlive(this);
      return node;
    }

    double m_elevation;
  }
}
