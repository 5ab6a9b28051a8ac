/*
 * Wraps three native attribute handles (a material, an Autodesk material and a property attribute)
 * together with a name and a numeric id for one material. The constructor creates each handle
 * inside its own 8-byte native block, and the accessors hand out the raw pointers. Dispose
 * destroys every handle and frees its block. A pointer taken from Material, AdskMaterial or
 * Properties must not be used after Dispose, because ReleaseNative frees it and sets the field to
 * null.
 */
using System;

namespace PelvoTor23
{
    using Autodesk.Revit.DB;


    public unsafe class MaterialData : IDisposable
    {
        public MaterialData()
        {
            // Each native object is an 8-byte block holding the handle returned by the matching
            // create function. If the allocation yields null, the create call is skipped and the
            // field stays null.
            LcNwcMaterial* material = (LcNwcMaterial*)Module1.AllocateMemory(8);
            try
            {
                if (material != null)
                {
                    *(long*)material = (long)Module1.LiNwcMaterialCreate();
                }
            }
            catch
            {
                // When the create call throws, this block is freed before rethrowing, so it is not
                // left allocated by this step.
                Module1.@delete(material, 8);
                throw;
            }
            m_material = material;

            LcNwcAutodeskMaterial* adskMaterial = (LcNwcAutodeskMaterial*)Module1.AllocateMemory(8);
            try
            {
                if (adskMaterial != null)
                {
                    *(long*)adskMaterial = (long)Module1.LiNwcAutodeskMaterialCreate();
                }
            }
            catch
            {
                Module1.@delete(adskMaterial, 8);
                throw;
            }
            m_adsk_material = adskMaterial;

            LcNwcPropertyAttribute* propAttribute = (LcNwcPropertyAttribute*)Module1.AllocateMemory(8);
            try
            {
                if (propAttribute != null)
                {
                    *(long*)propAttribute = (long)Module1.LiNwcPropertyAttributeCreate();
                }
            }
            catch
            {
                Module1.@delete(propAttribute, 8);
                throw;
            }
            m_prop_attribute = propAttribute;

            m_name = "";
            m_id = 0L;
        }

        private void DisposeManaged()
        {
            ReleaseNative();
        }

        /// <summary>
        /// Each handle is destroyed through LiNwcAttributeDestroy before its 8-byte block is freed.
        /// The field is then nulled so a second Dispose skips it.
        /// </summary>
        private void ReleaseNative()
        {
            if (m_material != null)
            {
                LcNwcMaterial* material = m_material;
                Module1.LiNwcAttributeDestroy(*(long*)material);
                Module1.@delete(material, 8);
                m_material = null;
            }
            if (m_adsk_material != null)
            {
                LcNwcAutodeskMaterial* material2 = m_adsk_material;
                Module1.LiNwcAttributeDestroy(*(long*)material2);
                Module1.@delete(material2, 8);
                m_adsk_material = null;
            }
            if (m_prop_attribute != null)
            {
                LcNwcPropertyAttribute* attribute = m_prop_attribute;
                Module1.LiNwcAttributeDestroy(*(long*)attribute);
                Module1.@delete(attribute, 8);
                m_prop_attribute = null;
            }
        }

        public LcNwcMaterial* Material()
        {
            return m_material;
        }

        public LcNwcAutodeskMaterial* AdskMaterial()
        {
            return m_adsk_material;
        }

        public LcNwcPropertyAttribute* Properties()
        {
            return m_prop_attribute;
        }

        /// <summary>
        /// Validity depends only on the base material handle: it is true when that block exists and
        /// holds a non-zero handle. The Autodesk material and the property attribute are not
        /// checked.
        /// </summary>
        public bool IsValid()
        {
            LcNwcMaterial* material = m_material;
            bool result;
            if (material != null && *(long*)material != 0L)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            GC.KeepAlive((object)this);
            return result;
        }

        /// <summary>
        /// A null or empty name leaves the previous name in place (initially the empty string),
        /// while the id is always replaced. For example, SetId("", 5) after SetId("Steel", 2) gives
        /// name "Steel" and id 5.
        /// </summary>
        public void SetId(string name, long id)
        {
            if (!string.IsNullOrEmpty(name))
            {
                m_name = name;
            }
            m_id = id;
        }

        public string GetName()
        {
            return m_name;
        }

        public long GetId()
        {
            return m_id;
        }

        /// <summary>
        /// Both branches end in ReleaseNative, so native release is the same whether disposing is
        /// true or false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive((object)this);
        }

        // Resharper disable once InconsistentNaming
        private string m_name;
        // Resharper disable once InconsistentNaming
        private long m_id;

        // Resharper disable once InconsistentNaming
        private LcNwcMaterial* m_material;
        // Resharper disable once InconsistentNaming
        private LcNwcAutodeskMaterial* m_adsk_material;
        // Resharper disable once InconsistentNaming
        private LcNwcPropertyAttribute* m_prop_attribute;
    }

}
