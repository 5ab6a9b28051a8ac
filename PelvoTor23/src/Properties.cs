/*
 * Builds, for each runtime type, a cached list of readable public instance properties that can be
 * exported as typed values. GetFields looks the type up in a dictionary and fills a new list
 * through GetFieldsI only on the first request. Later calls for objects of the same type therefore
 * return the same list instance. Each Field records a property name, its public getter and the
 * native data type tag used to write it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PelvoTor23
{
    /// <summary>
    /// Describes one exportable property: its name, the getter to invoke on an instance, and the
    /// data type tag that selects how the value is written.
    /// </summary>
    public class Field
    {
        public string m_name;
        public MethodInfo m_method;
        public LtNwcDataType__tag m_type;
    }

    internal class FieldsProperties
    {
        readonly Dictionary<Type, List<Field>> m_cache = new Dictionary<Type, List<Field>>();

        public List<Field> GetFields(object type)
        {
            List<Field> list = null;
            Type type2 = type.GetType();
            list = null;
            // The list is added to the cache before it is filled. A caller that changes the
            // returned list changes it for every later lookup of that type.
            if (!m_cache.TryGetValue(type2, out list))
            {
                list = new List<Field>();
                m_cache.Add(type2, list);
                GetFieldsI(type2, list);
            }
            return list;
        }
        void GetFieldsI(Type type, List<Field> into)
        {
            PropertyInfo[] properties = type.GetProperties(
                BindingFlags.Instance | BindingFlags.Public
                );
            for (int i = 0; i < properties.Length; i = unchecked(i + 1))
            {
                PropertyInfo pi = properties[i];
                if (pi.CanRead)
                {

                    bool validName = true;

                    // Excludes IsReadOnly, Pinned and IsValidObject by exact name, and any
                    // property whose name begins with Parameters, such as ParametersMap.
                    if (pi.Name == "IsReadOnly")
                    {
                        validName = false;
                    }

                    if (pi.Name == "Pinned")
                    {
                        validName = false;
                    }

                    if (pi.Name == "IsValidObject")
                    {
                        validName = false;
                    }

                    if (pi.Name.StartsWith("Parameters"))
                    {
                        validName = false;
                    }

                    if (!validName)
                    {
                        continue;
                    }

                    // This covers most things, reducing the number of useless properties we output
                    MethodInfo getMethod = pi.GetGetMethod();
                    // Properties with no public getter or an abstract one are skipped, as are
                    // indexers, whose getters take parameters.
                    if (!((getMethod == null) || getMethod.IsAbstract))
                    {
                        if (getMethod.GetParameters().Length == 0)
                        {

                            Field fi = new Field();


                            // The tag stays 0 for class-typed properties other than string, so
                            // such properties are kept with the default tag.
                            LtNwcDataType__tag tag = 0;
                            Type propertyType = pi.PropertyType;
                            if (propertyType == typeof(bool))
                            {
                                tag = LtNwcDataType__tag.kLtNwcDataBoolean;
                            }
                            else if (propertyType == typeof(int))
                            {
                                tag = LtNwcDataType__tag.kLtNwcDataInt32;
                            }
                            else if (propertyType == typeof(double))
                            {
                                tag = LtNwcDataType__tag.kLtNwcDataFloat;
                            }
                            else if (propertyType == typeof(string))
                            {
                                tag = LtNwcDataType__tag.kLtNwcDataString;
                            }
                            else if (!propertyType.IsClass)
                            {
                                Type baseType = propertyType.BaseType;
                                if (baseType == null || baseType != typeof(Enum))
                                {
                                    continue;
                                }
                                tag = LtNwcDataType__tag.kLtNwcDataEnum;
                            }
                            fi.m_name = pi.Name;
                            fi.m_method = pi.GetGetMethod();
                            fi.m_type = tag;
                            into.Add(fi);
                        }
                    }
                }
            }
        }
    }
}
