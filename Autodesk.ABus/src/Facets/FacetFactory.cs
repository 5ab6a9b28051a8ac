/*
 * Keeps a process-wide registry that maps facet names to compiled constructor delegates, and uses
 * it to turn raw JSON into the matching Facet subclass. Registering a type reads its
 * FacetAttribute name and compiles a call to its public JObject constructor. Registration must
 * happen before CreateFacet sees that name; otherwise the JSON falls back to UnknownFacet.
 * FacetReader relies on CreateFacet for every object it reads.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using Autodesk.ABus.Facets.Core.Error;
using Newtonsoft.Json.Linq;

namespace Autodesk.ABus.Facets
{
    public static class FacetFactory
    {
        /// <summary>
        /// This dictionary is shared by all threads. Lookups and inserts lock on the dictionary
        /// itself.
        /// </summary>
        private static readonly IDictionary<string, Func<JObject, Facet>> CREATE_FACET_FUNCS = new Dictionary<string, Func<JObject, Facet>>();
        private static readonly BindingFlags CTOR_FLAGS = BindingFlags.Public | BindingFlags.Instance;
        private static readonly Type FACET_ATTRIBUTE_TYPE = typeof(FacetAttribute);

        public static void RegisterFacetsInAssembly(Assembly assembly = null)
        {
            // If no assembly is provided, default to the assembly containing the base Facet class.
            if (assembly == null)
            {
                assembly = Assembly.GetAssembly(typeof(Facet));
            }

            // Types without a named FacetAttribute are skipped. An attributed type that lacks a
            // public JObject constructor throws, which stops the scan of the remaining types.
            foreach (var type in assembly.GetTypes())
            {
                AddTypeToMapping(type);
            }
        }

        public static bool RegisterFacet<T>() where T : Facet
        {
            return AddTypeToMapping(typeof(T));
        }

        private static bool AddTypeToMapping(Type facetType)
        {
            // Returns false for types with no named attribute and for names that are already
            // registered.
            return TryGetFacetNameFromAttribute(facetType, out string facetName) && CreateFacetInstantiationMapping(facetName, facetType);
        }

        /// <summary>
        /// The cast throws InvalidCastException when the name maps to a different type, or when the
        /// name is unregistered and the result is an UnknownFacet that is not a T.
        /// </summary>
        public static T CreateFacetFromJson<T>(string rawFacetJsonString) where T : Facet
        {
            return (T)CreateFacet(JObject.Parse(rawFacetJsonString));
        }

        /// <summary>
        /// The result wraps a deep clone of the source JSON, because Facet's JObject constructor
        /// clones it. Later changes to either facet therefore do not reach the other.
        /// </summary>
        public static T CreateFacetFromBase<T>(Facet facet) where T : Facet
        {
            return (T)CreateFacet(facet.JsonObject);
        }

        public static Facet CreateFacet(JObject rawFacetObject)
        {
            // A null argument becomes an empty object, which then fails the "facet" check below
            // with an ABusServiceException.
            if (rawFacetObject == null)
            {
                rawFacetObject = new JObject();
            }

            if (!rawFacetObject.TryGetValue(Facet.FACET, out var facetName))
            {
                throw new ABusServiceException("Failed to create facet from an invalid JSON object: " + rawFacetObject);
            }

            lock (CREATE_FACET_FUNCS)
            {
                if (CREATE_FACET_FUNCS.TryGetValue(facetName.Value<string>(), out var createFacetFunc))
                {
                    return createFacetFunc(rawFacetObject);
                }
            }

            // Facets with unregistered names are kept as UnknownFacet, so their JSON is not lost.
            return new UnknownFacet(rawFacetObject);
        }

        private static bool CreateFacetInstantiationMapping(string facetName, Type facetType)
        {
            // The first registration for a name wins. A later type with the same name is ignored
            // and reported as false.
            if (CREATE_FACET_FUNCS.ContainsKey(facetName))
            {
                return false;
            }

            var ctorArgType = typeof(JObject);
            var ctor = facetType.GetConstructor(CTOR_FLAGS, null, new Type[] { ctorArgType }, null);
            if (ctor == null)
            {
                throw new ABusServiceException("A public constructor which takes a single parameter of type JObject is not defined in the class: " + facetType.Name);
            }

            var parameter = Expression.Parameter(ctorArgType, "data");

            lock (CREATE_FACET_FUNCS)
            {
                // The expression for new T(data) is compiled once here, so each later creation is
                // a plain delegate call instead of a reflection invoke.
                var @new = Expression.New(ctor, parameter);
                CREATE_FACET_FUNCS.Add(facetName, Expression.Lambda<Func<JObject, Facet>>(@new, parameter).Compile());
            }

            return true;
        }

        private static bool TryGetFacetNameFromAttribute(Type facetType, out string facetName)
        {
            facetName = string.Empty;

            // With inherit false, only an attribute declared on the type itself counts. This
            // matches Inherited = false on FacetAttribute.
            bool hasFacetAttr = facetType.IsDefined(FACET_ATTRIBUTE_TYPE, false);
            if (hasFacetAttr)
            {
                facetName = ((FacetAttribute)facetType.GetCustomAttributes(FACET_ATTRIBUTE_TYPE, false)[0]).Name;
            }

            return hasFacetAttr && !string.IsNullOrWhiteSpace(facetName);
        }
    }
}
