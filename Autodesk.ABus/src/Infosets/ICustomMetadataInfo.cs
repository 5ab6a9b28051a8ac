using Autodesk.ABus.Facets.Search.Properties;
using System.Collections.Generic;

namespace Autodesk.ABus.Infosets
{
    /// <summary>
    /// CustomMetaDataInfo is a facet that allows search engine clients to retrieve custom-metadata from the
    /// search result.
    /// </summary>
    public interface ICustomMetadataInfo
    {
        /// <summary>
        /// Gets the literal strings.
        /// </summary>
        /// <value>
        /// The literal strings.
        /// </value>
        IEnumerable<StringProperty> LiteralStrings { get; }

        /// <summary>
        /// Gets the localizable strings.
        /// </summary>
        /// <value>
        /// The localizable strings.
        /// </value>
        IEnumerable<StringProperty> LocalizableStrings { get; }

        /// <summary>
        /// Gets the doubles.
        /// </summary>
        /// <value>
        /// The doubles.
        /// </value>
        IEnumerable<DoubleProperty> Doubles { get; }

        /// <summary>
        /// Gets the longs.
        /// </summary>
        /// <value>
        /// The longs.
        /// </value>
        IEnumerable<LongProperty> Longs { get; }

        /// <summary>
        /// Gets the booleans.
        /// </summary>
        /// <value>
        /// The booleans.
        /// </value>
        IEnumerable<BooleanProperty> Booleans { get; }

        /// <summary>
        /// Gets the positions.
        /// </summary>
        /// <value>
        /// The positions.
        /// </value>
        IEnumerable<PositionProperty> Positions { get; }

        /// <summary>
        /// Gets the date times.
        /// </summary>
        /// <value>
        /// The date times.
        /// </value>
        IEnumerable<DateTimeProperty> DateTimes { get; }

        /// <summary>
        /// Gets the geo locations.
        /// </summary>
        /// <value>
        /// The geo locations.
        /// </value>
        IEnumerable<GeoLocationProperty> GeoLocations { get; }

        /// <summary>
        /// Gets the text content.
        /// </summary>
        /// <value>
        /// The text content.
        /// </value>
        string TextContent { get; }
    }
}
