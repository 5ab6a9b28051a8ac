/*
 * Supplies the grid columns and cell values for an item's associated files, where each row is a
 * FileAssociationExplorerObject. FileAssociationObjectType adds two internal columns, association
 * type and file link type, and fills them with resource strings chosen from the association. The
 * entity icon column gets a short code or an extension taken from the associated file, and those
 * files are fetched in one batch service call. ItemAssociatedFilesGridState is the grid state the
 * provider names, and it registers image lists keyed by those same strings so that each cell value
 * selects an icon. Its Reset lays out the five default columns in a fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Connectivity.Common.Utils;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Framework;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services.Item;
using PropertyDefinition = Connectivity.Request.Foundation.Currency.PropertyDefinition;
using Connectivity.Services.Document;

namespace Connectivity.Explorer.Item
{
    public class FileAssociationObjectType : FileObjectTypePropertyProvider
    {
        /// <summary>
        /// Suffix appended to the two property keys below, giving these columns system names
        /// distinct from ordinary property names; the grid state uses the same constants as column
        /// keys.
        /// </summary>
        public const string INTERNAL_KEY = "{Internal}";
        public const string PROP_ASSOC_FILE_TYPE_KEY = "ItemAssocFileType" + INTERNAL_KEY;
        public const string PROP_ASSOC_FILE_LINK_TYPE_KEY = "ItemAssocFileLinkType" + INTERNAL_KEY;

        public FileAssociationObjectType(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Builds a fresh result table, fills it from the retrieval objects and definitions carried
        /// in args, and wraps it for the caller; the file version dictionary argument is not read.
        /// </summary>
        public override Framework.PropertyProvider.PropertyRetrievalValues GetPropertyValues(Dictionary<global::Connectivity.Services.Document.FileVersion,Framework.IExplorerObject> idToExplorerObjectDict, Framework.PropertyProvider.PropertyRetrievalArguments args)
        {
            var propertyValues = new Hashtable();

            GetExplorerObjectProperties(args.RetrievalObjects, args.Definitions,
                                        propertyValues);

            return Framework.PropertyProvider.PropertyRetrievalValues.FromHashtable(propertyValues);
        }

        /// <summary>
        /// Ignores the file version dictionary and delegates to the private overload below, writing
        /// into the caller's results table.
        /// </summary>
        public override void GetExplorerObjectProperties(Dictionary<global::Connectivity.Services.Document.FileVersion,Framework.IExplorerObject> fvToExplorerObjectDict, System.Collections.IEnumerable explorerObjects, System.Collections.IEnumerable properties,
                                                  Hashtable results)
        {
            GetExplorerObjectProperties(explorerObjects, properties, results);
        }


        /// <summary>
        /// Fills results with one Hashtable row per explorer object, keyed by the object itself,
        /// mapping each requested property system name to its value. Each object is expected to be
        /// a FileAssociationExplorerObject with a FileAssociation. It works in two passes, so the
        /// associated files are fetched with a single service call rather than one call per row.
        /// </summary>
        private void GetExplorerObjectProperties(System.Collections.IEnumerable explorerObjects, System.Collections.IEnumerable properties, 
            Hashtable results)
        {
            // A set, so several rows that point at the same file iteration ask the service for
            // that id only once.
            HashSet<long> fileIds = new HashSet<long>();
            foreach (IExplorerObject item in explorerObjects)
            {
                FileAssociationExplorerObject fileAssocEO = item as FileAssociationExplorerObject;

                fileIds.Add(fileAssocEO.FileAssociation.FileIterationID);
            }
            // One batch request over the current connection; the result is indexed by iteration id
            // for the icon lookups in the second pass.
            var allFiles = DocServices.Instance.GetFilesByIds(Connectivity.Application.VaultBase.ConnectionManager.Instance.Connection, fileIds.ToArray());
            // Keyed by EntityIterationId so entries line up with the FileIterationID of each
            // association.
            var idToFileObjectDict = allFiles.ToDictionary(x => x.EntityIterationId, x => x);


            foreach (IExplorerObject item in explorerObjects)
            {
                FileAssociationExplorerObject fileAssocEO = item as FileAssociationExplorerObject;

                // Reuses a row already present for this object, so values written earlier for
                // other properties are kept; finding that row relies on the Equals and GetHashCode
                // of FileAssociationExplorerObject.
                Hashtable row = results[item] as Hashtable;

                if (row == null)
                {
                    row = new Hashtable();
                    results[item] = row;
                }

                // Inside the switch below, continue moves to the next property, even from the
                // nested switch, and break leaves the switch and reaches the same point. A
                // property that matches no case gets no entry in the row.
                foreach (PropertyDefinition property in properties)
                {
                    switch (property.SystemName)
                    {
                        case PROP_ASSOC_FILE_TYPE_KEY:
                            {
                                // Composition and design document map directly to their strings,
                                // and a reference becomes pinned or attachment depending on
                                // IsPinned. Any other association type falls through to the break
                                // and leaves this cell unset.
                                switch (fileAssocEO.FileAssociation.Type)
                                {
                                    case FileAssociation.AssociationType.Composition:
                                        row[property.SystemName] = Resource.AssocFileTypeComposition;
                                        continue;
                                    case FileAssociation.AssociationType.DesignDocument:
                                        row[property.SystemName] = Resource.AssocFileTypeDesignDocument;
                                        continue;
                                    case FileAssociation.AssociationType.Reference:
                                        if (fileAssocEO.FileAssociation.IsPinned)
                                        {
                                            row[property.SystemName] = Resource.AssocFileTypePinned;
                                            continue;
                                        }

                                        row[property.SystemName] = Resource.AssocFileTypeAttachment;
                                        continue;
                                }
                                break;
                            }
                        case PROP_ASSOC_FILE_LINK_TYPE_KEY:
                            {
                                // Only composition associations carry a link type. The five known
                                // link types map to their resource strings, while any other value,
                                // like every non-composition association, gets the blank link type
                                // string.
                                if (fileAssocEO.FileAssociation.Type == FileAssociation.AssociationType.Composition)
                                {
                                    if (fileAssocEO.FileAssociation.FileLinkType == ItemFileLinkType.Primary)
                                    {
                                        row[property.SystemName] = Resource.AssocFileLinkTypePrimary;
                                        continue;
                                    }

                                    if (fileAssocEO.FileAssociation.FileLinkType == ItemFileLinkType.Secondary)
                                    {
                                        row[property.SystemName] = Resource.AssocFileLinkTypeSecondary;
                                        continue;
                                    }

                                    if (fileAssocEO.FileAssociation.FileLinkType == ItemFileLinkType.Standard)
                                    {
                                        row[property.SystemName] = Resource.AssocFileLinkTypeStandard;
                                        continue;
                                    }

                                    if (fileAssocEO.FileAssociation.FileLinkType == ItemFileLinkType.PrimarySubcomponent)
                                    {
                                        row[property.SystemName] = Resource.AssocFileLinkTypePrimarySubcomponent;
                                        continue;
                                    }

                                    if (fileAssocEO.FileAssociation.FileLinkType == ItemFileLinkType.SecondarySubComponent)
                                    {
                                        row[property.SystemName] = Resource.AssocFileLinkTypeSecondarySubcomponent;
                                        continue;
                                    }

                                    row[property.SystemName] = Resource.AssocFileLinkTypeBlank;
                                    continue;
                                }

                                row[property.SystemName] = Resource.AssocFileLinkTypeBlank;
                                continue;
                            }
                        case PropertyDefinition.BuiltIn.ENTITY_ICON:
                            {
                                // The indexer expects the batch call to have returned a file for
                                // this iteration id.
                                var fileObject = idToFileObjectDict[fileAssocEO.FileAssociation.FileIterationID];

                                string type = String.Empty;
                                // Chooses between the assembly and part variants of the
                                // configuration codes below.
                                bool isAssembly = Path.IsAssembly(fileObject.FileVersion.Name);

                                // The value becomes a key into the entity icon image list set up
                                // in ItemAssociatedFilesGridState: configuration factory gives CFA
                                // or CFP, configuration member gives CMA or CMP, and design
                                // visualization gives DS. Any other class uses the lower-cased
                                // extension of the file name, so "Bracket.IPT" gives ".ipt".
                                if (fileObject.FileVersion.FileClass == Autodesk.Connectivity.WebServices.FileClassification.ConfigurationFactory)
                                {
                                    type = isAssembly ? "CFA" : "CFP";
                                }
                                else if (fileObject.FileVersion.FileClass == Autodesk.Connectivity.WebServices.FileClassification.ConfigurationMember)
                                {
                                    type = isAssembly ? "CMA" : "CMP";
                                }
                                else if (fileObject.FileVersion.FileClass == Autodesk.Connectivity.WebServices.FileClassification.DesignVisualization)
                                {
                                    type = "DS";
                                }
                                else
                                {
                                    // The extension is taken from the file object's Name, while
                                    // the assembly test above uses the file version's name.
                                    string ext = new System.IO.FileInfo(fileObject.Name).Extension;
                                    // A name without an extension yields an empty string, which is
                                    // replaced by "." so the value is never empty.
                                    if (ext == String.Empty)
                                    {
                                        ext = ".";
                                    }
                                    type = ext.ToLower();
                                }
                                row[property.SystemName] = type;

                                continue;
                            }
                        case PropertyDefinition.BuiltIn.FILEVERSION_CLIENT_FILENAME:
                            {
                                // Name and version come straight from the association, not from
                                // the fetched file.
                                row[property.SystemName] = fileAssocEO.FileAssociation.FileName;
                                break;
                            }
                        case PropertyDefinition.BuiltIn.FILEVERSION_VERNUM:
                            {
                                row[property.SystemName] = fileAssocEO.FileAssociation.FileVersion;
                                break;
                            }
                    }
                }
            }
        }
        /// <summary>
        /// Every context gets the same grid state type, so the associated files grid always starts
        /// from the column setup defined below.
        /// </summary>
        public override Type GetPersistentGridStateType(string context)
        {
            return typeof(ItemAssociatedFilesGridState);
        }

        public override PropertyDefinitionDictionary InitPropertyList()
        {
            // The base list is built first, and the two internal columns are then appended to
            // m_propertyList, which is returned.
            base.InitPropertyList();

            // Defined as a string property under the internal key that GetExplorerObjectProperties
            // matches on, with a resource string as its display name.
            PropertyDefinition pd = new PropertyDefinition(0, null, PROP_ASSOC_FILE_TYPE_KEY, Resource.AssocFileTypeFieldName,
                                                           PropertyDefinition.EDataType.String);
            m_propertyList.Add(pd);

            pd = new PropertyDefinition(0, null, PROP_ASSOC_FILE_LINK_TYPE_KEY,
                                          Resource.AssocFileLinkTypeFieldName, PropertyDefinition.EDataType.String);
            m_propertyList.Add(pd);

            return m_propertyList; 
        }

        /// <summary>
        /// Starts from the base data tip and replaces it only on the link type column of a
        /// composition association with one of the five known link types. Every other cell keeps
        /// the base tip, including blank link types.
        /// </summary>
        public override string GetDataTip(IExplorerObject explorerObject, PropertyDefinition propDef, 
            object currentCellValue, string strCurrentValue)
        {
            string  datatip = base.GetDataTip(explorerObject, propDef, currentCellValue, strCurrentValue);

            FileAssociationExplorerObject fileAssocEO = explorerObject as FileAssociationExplorerObject;
            if (propDef.SystemName == PROP_ASSOC_FILE_LINK_TYPE_KEY)
            {
                if (fileAssocEO.FileAssociation.Type == FileAssociation.AssociationType.Composition)
                {
                    if (fileAssocEO.FileAssociation.FileLinkType == ItemFileLinkType.Primary)
                    {
                        datatip = Resource.IDS_GENERALCONTROL_ASSOCIATEDFILE_PRIMARYFILE;
                    }
                    else if (fileAssocEO.FileAssociation.FileLinkType == ItemFileLinkType.Secondary)
                    {
                        datatip = Resource.IDS_GENERALCONTROL_ASSOCIATEDFILE_SECONDARYFILE;
                    }
                    else if (fileAssocEO.FileAssociation.FileLinkType == ItemFileLinkType.Standard)
                    {
                        datatip = Resource.IDS_GENERALCONTROL_ASSOCIATEDFILE_STANDARD; 
                    }
                    else if (fileAssocEO.FileAssociation.FileLinkType == ItemFileLinkType.PrimarySubcomponent)
                    {
                        datatip = Resource.IDS_GENERALCONTROL_ASSOCIATEDFILE_PRIMARYSUBCOMPFILE;
                    }
                    else if (fileAssocEO.FileAssociation.FileLinkType == ItemFileLinkType.SecondarySubComponent)
                    {
                        datatip = Resource.IDS_GENERALCONTROL_ASSOCIATEDFILE_SECONDARYSUBCOMPFILE;
                    }
                }
            }
            return datatip;
        }
    }

    /// <summary>
    /// Column layout for the associated files grid: icon columns for association type and link type
    /// plus an entity icon column, each mapping cell strings to images.
    /// </summary>
    public class ItemAssociatedFilesGridState : BaseGridState
    {
        public ItemAssociatedFilesGridState()
        {
            // These are the same resource strings GetExplorerObjectProperties writes into cells,
            // so each one is the key that picks that cell's image.
            string composition = Resource.AssocFileTypeComposition;
            string designDoc = Resource.AssocFileTypeDesignDocument;
            string docket = Resource.AssocFileTypePinned;
            string attachment = Resource.AssocFileTypeAttachment;

            string primaryfile = Resource.AssocFileLinkTypePrimary;
            string secondaryfile = Resource.AssocFileLinkTypeSecondary;
            string standardfile = Resource.AssocFileLinkTypeStandard;
            string primarysubcomponent = Resource.AssocFileLinkTypePrimarySubcomponent;
            string secondarysubcomponent = Resource.AssocFileLinkTypeSecondarySubcomponent;
            string blankfilelinkicon = Resource.AssocFileLinkTypeBlank;

            // Fixed width and no grouping, filtering, sorting or moving keep the association type
            // column a plain icon strip.
            ColumnMetaData assocIconColumnData = new ColumnMetaData();
            assocIconColumnData.FixedWidth = (int)ICON_COLUMN_WIDTH;
            assocIconColumnData.CanBeGrouped = false;
            assocIconColumnData.CanBeFiltered = false;
            assocIconColumnData.CanBeSorted = false;
            assocIconColumnData.CanBeMoved = false;

            assocIconColumnData.ExplorerImageList = new ExplorerImageList();
            // Composition and design document share the not assigned image, while pinned and
            // attachment each get their own.
            assocIconColumnData.ExplorerImageList.AddImage(() => FrameworkImages.GetImage(FrameworkImages.ImageIds16.NotAssigned), composition);
            assocIconColumnData.ExplorerImageList.AddImage(() => FrameworkImages.GetImage(FrameworkImages.ImageIds16.NotAssigned), designDoc);
            assocIconColumnData.ExplorerImageList.AddImage(() => FrameworkImages.GetImage(FrameworkImages.ImageIds16.FrozenRevision), docket);
            assocIconColumnData.ExplorerImageList.AddImage(() => FrameworkImages.GetImage(FrameworkImages.ImageIds16.FileHierarchyPosition), attachment);

            ColumnSetupInfo.Add(FileAssociationObjectType.PROP_ASSOC_FILE_TYPE_KEY, assocIconColumnData);

            assocIconColumnData = new ColumnMetaData();
            assocIconColumnData.FixedWidth = (int)ICON_COLUMN_WIDTH;
            assocIconColumnData.CanBeGrouped = false;
            assocIconColumnData.CanBeFiltered = false;
            assocIconColumnData.CanBeSorted = false;
            assocIconColumnData.CanBeMoved = false;

            assocIconColumnData.ExplorerImageList = new ExplorerImageList();
            assocIconColumnData.ExplorerImageList.AddImage(() => FrameworkImages.GetImage(FrameworkImages.ImageIds16.Associations_primary), primaryfile);
            assocIconColumnData.ExplorerImageList.AddImage(() => FrameworkImages.GetImage(FrameworkImages.ImageIds16.Associations_secondary), secondaryfile);
            assocIconColumnData.ExplorerImageList.AddImage(() => FrameworkImages.GetImage(FrameworkImages.ImageIds16.Relationship), standardfile);
            assocIconColumnData.ExplorerImageList.AddImage(() => FrameworkImages.GetImage(FrameworkImages.ImageIds16.Associations_primarysubcomponent), primarysubcomponent);
            assocIconColumnData.ExplorerImageList.AddImage(() => FrameworkImages.GetImage(FrameworkImages.ImageIds16.Associations_secondarysubcomponent), secondarysubcomponent);
            // Covers the blank string written for non-composition associations and unknown link
            // types, so those cells show an empty image.
            assocIconColumnData.ExplorerImageList.AddImage(() => FrameworkImages.GetImage(FrameworkImages.ImageIds16.GridEmpty), blankfilelinkicon);
            
            ColumnSetupInfo.Add(FileAssociationObjectType.PROP_ASSOC_FILE_LINK_TYPE_KEY, assocIconColumnData);

            // Unlike the two columns above, the entity icon column can be grouped and filtered,
            // and its keys are the codes chosen in the ENTITY_ICON case; extension values such as
            // ".ipt" are not added here.
            assocIconColumnData = new ColumnMetaData();
            assocIconColumnData.FixedWidth = 20;
            assocIconColumnData.CanBeGrouped = true;
            assocIconColumnData.CanBeFiltered = true;
            assocIconColumnData.ExplorerImageList = new FileTypeImageList();
            assocIconColumnData.ExplorerImageList.AddImage(() => FrameworkImages.GetImage(FrameworkImages.ImageIds16.Document_2d_n), "CFA");
            assocIconColumnData.ExplorerImageList.AddImage(() => FrameworkImages.GetImage(FrameworkImages.ImageIds16.Document_2d_mtd_n), "CMA");
            assocIconColumnData.ExplorerImageList.AddImage(() => FrameworkImages.GetImage(FrameworkImages.ImageIds16.Document_2d_part_n), "CFP");
            assocIconColumnData.ExplorerImageList.AddImage(() => FrameworkImages.GetImage(FrameworkImages.ImageIds16.Document_2d_mtd_part_n), "CMP");
            assocIconColumnData.ExplorerImageList.AddImage(() => FrameworkImages.GetImage(FrameworkImages.ImageIds16.Document_ndv_n), "DS");
            // Adds the entry or overwrites an existing one, so this layout wins over any entity
            // icon setup already present in ColumnSetupInfo.
            if (!ColumnSetupInfo.ContainsKey(PropertyDefinition.BuiltIn.ENTITY_ICON))
            {
                ColumnSetupInfo.Add(PropertyDefinition.BuiltIn.ENTITY_ICON, assocIconColumnData);
            }
            else
            {
                ColumnSetupInfo[PropertyDefinition.BuiltIn.ENTITY_ICON] = assocIconColumnData;
            }
        }
        /// <summary>
        /// Restores the default layout. After the base reset, the column list is cleared and
        /// replaced with exactly these five columns in this order: association type, link type,
        /// entity icon, file name and version. Default column properties are applied afterwards.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            Columns.Clear();
            Columns.Add(FileAssociationObjectType.PROP_ASSOC_FILE_TYPE_KEY);
            Columns.Add(FileAssociationObjectType.PROP_ASSOC_FILE_LINK_TYPE_KEY);
            Columns.Add(PropertyDefinition.BuiltIn.ENTITY_ICON);
            Columns.Add(PropertyDefinition.BuiltIn.FILEVERSION_CLIENT_FILENAME);
            Columns.Add(PropertyDefinition.BuiltIn.FILEVERSION_VERNUM);

            SetDefaultColumnProperties();
        }
    }
}
