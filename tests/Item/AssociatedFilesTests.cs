/*
 * Tests the associated-files provider of an item. Rows are built from file versions in the freshly
 * reset server store. The provider is asked for association type, link type, icon key and file
 * name for each row. The test then checks that the persisted "Item Files" grid state has an image
 * for each value used as an icon key.
 */
using System.Linq;
using Connectivity.Explorer.Document;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services;
using Connectivity.Services.Document;
using Connectivity.Services.Item;
using Xunit;

namespace Tests.Item
{
    /// <summary>J10: the associated-files grid of an item: association and link type columns whose values are their icons' keys.</summary>
    [Collection("Item")]
    public class AssociatedFilesTests
    {
        /// <summary>
        /// Single throws unless exactly one file version has the iteration id; its name and version
        /// number are copied into the association.
        /// </summary>
        static FileAssociationExplorerObject Row(long fileIterationId, FileAssociation.AssociationType type, ItemFileLinkType linkType)
        {
            var version = DocServices.Instance.GetFileVersionsByIterationIds(null, new[] { fileIterationId }).Single();
            var association = new FileAssociation { FileIterationID = fileIterationId, Type = type, FileLinkType = linkType, FileName = version.Name, FileVersion = version.VersionNumber };
            return new FileAssociationExplorerObject(association, new FileVersionExplorerObject(version));
        }

        [Fact]
        public void AssociatedFiles_RowsCarryTypeLinkAndIconKeys_ThatTheGridStateHasImagesFor()
        {
            ServerStore.Reset();
            var primary = Row(132, FileAssociation.AssociationType.Composition, ItemFileLinkType.Primary);
            var attachment = Row(142, FileAssociation.AssociationType.Reference, ItemFileLinkType.Attachment);
            // Two rows differing only in association type are not equal, so row equality takes the
            // type into account.
            Assert.NotEqual(primary, Row(132, FileAssociation.AssociationType.DesignDocument, ItemFileLinkType.Primary));

            var provider = new FileAssociationObjectType("Item Files");
            var defs = provider.InitPropertyList();
            var args = new PropertyProvider.PropertyRetrievalArguments(new IExplorerObject[] { primary, attachment },
                new[] { FileAssociationObjectType.PROP_ASSOC_FILE_TYPE_KEY, FileAssociationObjectType.PROP_ASSOC_FILE_LINK_TYPE_KEY, PropertyDefinition.BuiltIn.ENTITY_ICON, PropertyDefinition.BuiltIn.FILEVERSION_CLIENT_FILENAME }.Select(k => defs[k] ?? new PropertyDefinition(0, k, k)));
            var values = provider.GetPropertyValues(null, args);

            Assert.Equal("Composition", values.GetValue(primary, FileAssociationObjectType.PROP_ASSOC_FILE_TYPE_KEY));
            Assert.Equal("Primary", values.GetValue(primary, FileAssociationObjectType.PROP_ASSOC_FILE_LINK_TYPE_KEY));
            Assert.Equal(".iam", values.GetValue(primary, PropertyDefinition.BuiltIn.ENTITY_ICON));
            Assert.Equal("Gearbox.iam", values.GetValue(primary, PropertyDefinition.BuiltIn.FILEVERSION_CLIENT_FILENAME));
            // The attachment row was built as a Reference with link type Attachment, yet its type
            // reads "Attachment" and its link "None": the values are not simply the fields set on
            // the association.
            Assert.Equal("Attachment", values.GetValue(attachment, FileAssociationObjectType.PROP_ASSOC_FILE_TYPE_KEY));
            Assert.Equal("None", values.GetValue(attachment, FileAssociationObjectType.PROP_ASSOC_FILE_LINK_TYPE_KEY));
            // The data tip for the link-type column gives a readable text for the raw value.
            Assert.Equal("Primary file", provider.GetDataTip(primary, defs[FileAssociationObjectType.PROP_ASSOC_FILE_LINK_TYPE_KEY], "Primary", "Primary"));

            // The cast assumes the acquired persistence object is a GridState. Column 0 is the
            // association type and column 4 the version number.
            var state = (GridState)ExplorerApp.Application.PersistenceObjMgr.Acquire("Item Files", provider.GetPersistentGridStateType("Item Files"));
            Assert.Equal(FileAssociationObjectType.PROP_ASSOC_FILE_TYPE_KEY, state.Columns[0].PropertyKey);
            Assert.Equal(PropertyDefinition.BuiltIn.FILEVERSION_VERNUM, state.Columns[4].PropertyKey);
            // Each shown value is used as a key into that column's image list, so every value must
            // have a matching image.
            foreach (var row in new[] { primary, attachment })
                foreach (var key in new[] { FileAssociationObjectType.PROP_ASSOC_FILE_TYPE_KEY, FileAssociationObjectType.PROP_ASSOC_FILE_LINK_TYPE_KEY, PropertyDefinition.BuiltIn.ENTITY_ICON })
                    Assert.NotNull(((BaseGridState.ColumnMetaData)state.ColumnSetupInfo[key]).ExplorerImageList.GetImage((string)values.GetValue(row, key)));
        }
    }
}
