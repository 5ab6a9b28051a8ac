// Stand-in for the explorer program's file grid infrastructure as the item extension's associated-files grid
// uses it (Connectivity.Explorer.Framework: column setup with image lists, the base grid state, the file
// property provider's hooks; Connectivity.Common.Utils.Path; the file class of a version).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Connectivity.Explorer.Framework;
using Connectivity.Request.Foundation.Currency;
using Connectivity.Services.Document;

namespace Autodesk.Connectivity.WebServices
{
    public enum FileClassification { None, ConfigurationFactory, ConfigurationMember, DesignVisualization }
}

namespace Connectivity.Common.Utils
{
    public static partial class Path
    {
        /// <summary>True for an assembly file (.iam).</summary>
        public static bool IsAssembly(string fileName) { return fileName != null && fileName.EndsWith(".iam", StringComparison.OrdinalIgnoreCase); }
    }
}

namespace Connectivity.Services.Document
{
    public partial class FileVersion
    {
        /// <summary>What kind of file it is; a .dwf is a design visualization.</summary>
        public Autodesk.Connectivity.WebServices.FileClassification FileClass
        {
            get { return Name != null && Name.EndsWith(".dwf", StringComparison.OrdinalIgnoreCase) ? Autodesk.Connectivity.WebServices.FileClassification.DesignVisualization : Autodesk.Connectivity.WebServices.FileClassification.None; }
        }
    }

    public partial class DocServices
    {
        /// <summary>The file versions of the given iteration ids, as explorer objects.</summary>
        public List<Connectivity.Explorer.Document.FileVersionExplorerObject> GetFilesByIds(object connection, long[] iterationIds)
        {
            return GetFileVersionsByIterationIds(connection, iterationIds).Select(v => new Connectivity.Explorer.Document.FileVersionExplorerObject(v)).ToList();
        }
    }
}

namespace Connectivity.Explorer.Document
{
    public partial class FileVersionExplorerObject
    {
        public long EntityIterationId { get { return FileVersion.VersionId; } }
        public string Name { get { return FileVersion.Name; } }
    }

    public partial class FileObjectTypePropertyProvider
    {
        /// <summary>The definitions the file grids offer; a derived provider adds its own after these.</summary>
        protected PropertyDefinitionDictionary m_propertyList = new PropertyDefinitionDictionary();

        public virtual PropertyDefinitionDictionary InitPropertyList()
        {
            m_propertyList = new PropertyDefinitionDictionary();
            foreach (var d in Definitions.Values) m_propertyList.Add(d);
            return m_propertyList;
        }

        public virtual PropertyRetrievalValues GetPropertyValues(Dictionary<FileVersion, IExplorerObject> idToExplorerObjectDict, PropertyRetrievalArguments args)
        {
            return GetPropertyValues(args);
        }

        public virtual void GetExplorerObjectProperties(Dictionary<FileVersion, IExplorerObject> fvToExplorerObjectDict, IEnumerable explorerObjects, IEnumerable properties, Hashtable results)
        {
            GetExplorerObjectProperties(explorerObjects, properties, results);
        }

        /// <summary>The tooltip of a cell: its text.</summary>
        public virtual string GetDataTip(IExplorerObject explorerObject, PropertyDefinition propDef, object currentCellValue, string strCurrentValue)
        {
            return strCurrentValue;
        }
    }
}

namespace Connectivity.Request.Foundation.Currency
{
    public partial class PropertyDefinition
    {
        public PropertyDefinition(long id, object owner, string systemName, string displayName, EDataType dataType) : this(id, systemName, displayName, dataType) { }

        /// <summary>System names of the built-in columns.</summary>
        public static partial class BuiltIn
        {
            public const string ENTITY_ICON = "EntityIcon";
            public const string FILEVERSION_CLIENT_FILENAME = "ClientFileName";
            public const string FILEVERSION_VERNUM = "VersionNumber";
        }
    }
}

namespace Connectivity.Explorer.Framework
{
    public partial class PropertyProvider
    {
        public partial class PropertyRetrievalArguments
        {
            public List<IExplorerObject> RetrievalObjects { get { return ExplorerObjects; } }
            public List<PropertyDefinition> Definitions { get { return Properties; } }
        }

        public partial class PropertyRetrievalValues
        {
            /// <summary>Values as a table of explorer object to a table of system name to value.</summary>
            public static PropertyRetrievalValues FromHashtable(Hashtable results) { return new PropertyRetrievalValues(results.Keys.Cast<IExplorerObject>(), results); }
        }
    }

    /// <summary>Images of a grid column, by the cell value they stand for.</summary>
    public partial class ExplorerImageList
    {
        readonly Dictionary<string, Func<Image>> m_images = new Dictionary<string, Func<Image>>();
        public void AddImage(Func<Image> image, string key) { m_images[key] = image; }
        public IEnumerable<string> Keys { get { return m_images.Keys; } }
        /// <summary>The image of a cell value; null when the list has none for it.</summary>
        public virtual Image GetImage(string key) { Func<Image> image; return key != null && m_images.TryGetValue(key, out image) ? image() : null; }
    }

    /// <summary>File-type icons: the fixed keys, else the icon of the file extension (".ipt").</summary>
    public partial class FileTypeImageList : ExplorerImageList
    {
        public override Image GetImage(string key)
        {
            return base.GetImage(key) ?? (key != null && key.StartsWith(".") ? FrameworkImages.GetImage(FrameworkImages.ImageIds16.iCad) : null);
        }
    }

    public partial class GridState
    {
        public partial class ColumnMetaData
        {
            public int FixedWidth { get; set; }
            public bool CanBeGrouped { get; set; } = true;
            public bool CanBeFiltered { get; set; } = true;
            public bool CanBeSorted { get; set; } = true;
            public bool CanBeMoved { get; set; } = true;
        }

        public partial class GridColumnData
        {
            /// <summary>A column by its property's system name, in the order it is added.</summary>
            public static implicit operator GridColumnData(string propertyKey) { return new GridColumnData(propertyKey, -1); }
        }
    }

    /// <summary>The base of the saved grid layouts: Reset gives the default columns.</summary>
    public partial class BaseGridState : GridState
    {
        /// <summary>Width of an icon-only column.</summary>
        public const double ICON_COLUMN_WIDTH = 24;

        /// <summary>Column setup whose images are keyed by cell value; the framework's own setup sees an image list.</summary>
        public new partial class ColumnMetaData : GridState.ColumnMetaData
        {
            ExplorerImageList m_images;
            public new ExplorerImageList ExplorerImageList
            {
                get { return m_images; }
                set { m_images = value; base.ExplorerImageList = value == null ? null : new System.Windows.Forms.ImageList(); }
            }
        }

        /// <summary>A layout never saved gets the default columns.</summary>
        public override void Load(string context)
        {
            base.Load(context);
            if (Columns.Count == 0) Reset();
        }

        public virtual void Reset() { Columns.Clear(); }

        /// <summary>Numbers the columns in their order and gives icon columns their fixed width.</summary>
        protected void SetDefaultColumnProperties()
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                Columns[i].Index = i;
                var meta = ColumnSetupInfo[Columns[i].PropertyKey] as ColumnMetaData;
                if (meta != null && meta.FixedWidth > 0) Columns[i].Width = meta.FixedWidth;
            }
        }
    }
}
