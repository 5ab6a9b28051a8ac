/*
 * Reads a Revit material's physical class parameter and calls the matching GetMaterialParams
 * method, which fills the native property attribute given at construction. ProcessAsset and
 * ProcessMaterial map the integer class values to different methods. When the parameter is missing
 * or its value is unmapped, neither method does anything.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace PelvoTor
{
  internal partial class MaterialParamsSpecific
  {
    public unsafe MaterialParamsSpecific(Autodesk.Revit.DB.Element mat, LcNwcPropertyAttribute* pProps)
    {
      this.m_revitMat = mat;
      // Only the pointer is stored; the attribute it points to is not copied or freed here, so it
      // must outlive this object.
      this.m_props = pProps;
    }


    public void ProcessAsset()
    {
      Autodesk.Revit.DB.Parameter parameter = this.m_revitMat.get_Parameter(BuiltInParameter.PHY_MATERIAL_PARAM_CLASS);
    checked
      {
        if (null != parameter)
        {
          // ProcessAsset mapping: 2 calls Generic, 3 Steel, 4 Concrete and 5 Wood; any other value
          // does nothing.
          int num = parameter.AsInteger();
          if (num != 2)
          {
            if (num == 3)
            {
              this.GetMaterialParamsSteel();
            }
            else if (num == 4)
            {
              this.GetMaterialParamsConcrete();
            }
            else if (num == 5)
            {
              this.GetMaterialParamsWood();
            }
          }
          else
          {
            this.GetMaterialParamsGeneric();
          }
        }
      }
    }
    public void ProcessMaterial()
    {
      Autodesk.Revit.DB.Parameter parameter = this.m_revitMat.get_Parameter(BuiltInParameter.PHY_MATERIAL_PARAM_CLASS);
    checked
      {
        if (null != parameter)
        {
          // ProcessMaterial mapping: 1 calls Steel, 2 Concrete, 3 Wood and 6 Generic; any other
          // value does nothing.
          int num = parameter.AsInteger();
          if (num != 1)
          {
            if (num == 2)
            {
              this.GetMaterialParamsConcrete();
            }
            else if (num == 3)
            {
              this.GetMaterialParamsWood();
            }
            else if (num == 6)
            {
              this.GetMaterialParamsGeneric();
            }
          }
          else
          {
            this.GetMaterialParamsSteel();
          }
        }
      }
    }
    private Autodesk.Revit.DB.Element m_revitMat;

    private unsafe LcNwcPropertyAttribute* m_props;
  }
}
