/*
 * Extends the change-order property provider for change orders listed against a file. Two file
 * properties, Revision and State(Ver), are added to the change-order columns, and their
 * definitions are borrowed from the file property provider. When values are requested, the base
 * class fills the change-order values first. The distinct file versions behind the
 * FileLinkedChangeOrder rows are then fetched in one request, and each returned value is copied
 * into every row linked to that version.
 */
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Foundation;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services.ChangeOrder;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Connectivity.Explorer.ChangeOrderFW
{
    public class FileLinkedChangeOrderPropertyProvider : ChangeOrderObjectTypePropertyProvider
    {
        private string ProviderName
        {
            get { return Resource.IDS_CHANGE_ORDERS_TYPE_NAME; }
        }
        public FileLinkedChangeOrderPropertyProvider()
        {
            Name = ProviderName;

            // The provider serves as both its own definition and value provider, and it has no
            // search provider.
            DefinitionProvider = this;
            ValueProvider = this;
            SearchProvider = null;
        }

        #region Initialization
        protected override PropertyDefinitionDictionary InitiPropertyDefinitionDictionary()
        {
            // The base call fills PropertyList, and the two file properties are appended after it.
            base.InitiPropertyDefinitionDictionary();

            var fileProvider = GetFilePropertyProvider();

            PropertyDefinition prop = fileProvider.Definitions["Revision"];
            // A definition is added only when the file provider returns one for that name.
            if (prop != null)
            {
                PropertyList.Add(prop);
            }

            prop = fileProvider.Definitions["State(Ver)"];
            if (prop != null)
            {
                PropertyList.Add(prop);
            }

            return PropertyList;
        }

        #endregion

        #region Operation Methods
        public override Type GetPersistentGridStateType(string context)
        {
            return typeof(FileLinkedCOGridState);
        }

        public override void GetExplorerObjectProperties(IEnumerable explorerObjects, IEnumerable properties, Hashtable results)
        {
            // The base values are filled first; the file values below go into the same per-row
            // hashtables in results.
            base.GetExplorerObjectProperties(explorerObjects, properties, results);

            // Special file properties that need to be retrieved for the CO.
            var specialProperties = new List<PropertyDefinition>();
            // Maps a definition id to its system name, because values are stored in each row's
            // hashtable under that name.
            var propDefIdToSysName = new Dictionary<long, string>();
            foreach (PropertyDefinition prop in properties)
            {
                if ((prop.SystemName == "Revision") ||
                    (prop.SystemName == "State(Ver)"))
                {
                    specialProperties.Add(prop);
                    propDefIdToSysName[prop.Id] = prop.SystemName;
                }
            }

            // Get special property values to map.
            var fileVesIds = new List<long>();
            var fileVersions = new List<IEntity>();
            var fileVersionIdToCo = new Dictionary<long, List<IExplorerObject>>();
            foreach (var eo in explorerObjects)
            {
                var linkedCO = eo as FileLinkedChangeOrder;
                if (linkedCO != null)
                {
                    // File versions are deduplicated by Id for the request, while rows are grouped
                    // by VersionId, which is matched against each returned value's
                    // EntityIterationId. Two change orders linked to the same version cause one
                    // request entry and both rows receive the value.
                    if (!fileVesIds.Contains(linkedCO.FileVersion.Id))
                    {
                        fileVesIds.Add(linkedCO.FileVersion.Id);
                        fileVersions.Add(linkedCO.FileVersion);
                    }

                    if (!fileVersionIdToCo.ContainsKey(linkedCO.FileVersion.VersionId))
                    {
                        fileVersionIdToCo[linkedCO.FileVersion.VersionId] = new List<IExplorerObject>();
                    }
                    fileVersionIdToCo[linkedCO.FileVersion.VersionId].Add(linkedCO);
                }
            }

            Connectivity.Request.Foundation.Currency.PropertyValues allPropertyValues = null;
            // No request is made when neither special property was asked for or no row is
            // file-linked.
            if ((specialProperties.Count > 0) && (fileVersions.Count > 0))
            {
                allPropertyValues = FoundationRequestWrapper.GetPropertyValues(fileVersions, specialProperties);
            }

            if (allPropertyValues != null)
            {
                foreach (PropertyValue pv in allPropertyValues.GetValues())
                {
                    foreach (var eo in fileVersionIdToCo[pv.Entity.EntityIterationId])
                    {
                        // results maps each row to a Hashtable of system name to value; one is
                        // created when the base call left none.
                        var hash = results[eo] as Hashtable;

                        if (hash == null)
                        {
                            hash = new Hashtable();
                            results[eo] = hash;
                        }

                        var sysName = propDefIdToSysName[pv.PropertyDefinition.Id];
                        if (sysName != null)
                        {
                            hash[sysName] = pv.Value;
                        }
                    }
                }
            }
        }

        private static FileObjectTypePropertyProvider GetFilePropertyProvider()
        {
            // The cached file provider is used when one exists; otherwise a new one is built for
            // the file object type.
            FileObjectTypePropertyProvider fileProvider = (FileObjectTypePropertyProvider)ExplorerApp.PropertyManager.GetProviderCache(typeof(FileExplorerObject));

            if (fileProvider == null)
            {
                fileProvider = new FileObjectTypePropertyProvider(FileObjectType.FileObjectTypeName);
            }

            return fileProvider;
        }
        #endregion
    }
}
