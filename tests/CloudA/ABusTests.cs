/*
 * Checks the ABus resource-name and facet types through their public APIs: ResourceName parsing,
 * printing and equality, FacetWriter and FacetReader round trips through memory, FacetReadStream
 * feeding a FacetReader directly, and IndexingInfo conversion to and from JSON. The RoundTrip
 * helper writes a facet sequence, rewinds the same MemoryStream and reads every facet back, so
 * each facet test compares what went in with what came out. The facet tests call
 * FacetFactory.RegisterFacetsInAssembly before reading, then expect the reader to hand back the
 * concrete facet classes such as ChildrenFacet, ErrorFacet, TagsFacet and CustomMetadataFacet.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.ABus;
using Autodesk.ABus.Facets;
using Autodesk.ABus.Facets.Core;
using Autodesk.ABus.Facets.Core.Error;
using Autodesk.ABus.Facets.Core.Link;
using Autodesk.ABus.Facets.Search;
using Autodesk.ABus.Facets.Search.Properties;
using Autodesk.ABus.Infosets;
using Xunit;

namespace Tests.CloudA
{
    public class ABusTests
    {
        [Fact]
        public void ResourceName_ParsesPrintsAndComparesRegardlessOfQueryOrder()
        {
            // Upper-case scheme, service and type, plus a repeated org key, test normalization:
            // service id and resource type come back lower-cased while the resource id keeps its
            // case.
            var a = ResourceName.FromString("URN:Glue:FS.File:Id-1?version=3&org=1&org=2");
            Assert.Equal("glue", a.ServiceId);
            Assert.Equal("fs.file", a.ResourceType);
            Assert.Equal("Id-1", a.ResourceId);
            Assert.Equal("3", a.Version);
            // The printed form must parse back to a name equal to the first one.
            Assert.Equal(a, ResourceName.FromString(a.ToString()));

            // The same name in lower case, with the query pairs reordered and the two org values
            // swapped, must still be equal, hash alike and collapse to one HashSet entry.
            var b = ResourceName.FromString("urn:glue:fs.file:Id-1?org=2&org=1&version=3");
            Assert.True(a.Equals(b));
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.Single(new HashSet<ResourceName> { a, b });

            // Only the version value differs here, so version takes part in the comparison.
            Assert.NotEqual(a, ResourceName.FromString("urn:glue:fs.file:Id-1?version=4&org=1&org=2"));
            // A URN that stops after the resource type, with no resource id, is refused.
            Assert.Throws<MalformedURNException>(() => ResourceName.FromString("urn:glue:fs.file"));
        }

        /// <summary>
        /// The writer's using block ends before the stream is rewound, so anything it holds back
        /// reaches the stream; ToList reads all facets before the reader is disposed.
        /// </summary>
        static List<Facet> RoundTrip(IEnumerable<Facet> facets)
        {
            var stream = new MemoryStream();
            using (var writer = new FacetWriter(stream))
            {
                writer.Write(facets);
            }

            stream.Position = 0;
            using (var reader = new FacetReader(stream))
            {
                return reader.ToList();
            }
        }

        /// <summary>
        /// Each row gives a child count and the batch sizes the writer must split it into: 30
        /// children give 15 and 15, 40 give 15, 15 and 10.
        /// </summary>
        [Theory]
        [InlineData(30, new[] { 15, 15 })]
        [InlineData(40, new[] { 15, 15, 10 })]
        public void FacetWriter_SplitsChildrenIntoBatches_AndReaderGivesTypedFacets(int count, int[] batches)
        {
            FacetFactory.RegisterFacetsInAssembly();
            var about = ResourceName.FromString("urn:glue:fs.folder:root");
            var children = new ChildrenFacet(about, "fs")
            {
                Children = Enumerable.Range(0, count).Select(i => ResourceName.FromString("urn:glue:fs.file:c" + i)).ToList()
            };
            // An ErrorFacet written after the children checks that the facet following the split
            // batches still reads back last with its ErrorId and About.
            var error = new ABusException("down").ToErrorFacet(about, "fs");

            var read = RoundTrip(new Facet[] { children, error });

            var batchesRead = read.OfType<ChildrenFacet>().ToList();
            // Both the batch sizes and the concatenated children are compared, so the split must
            // keep the order and lose no child.
            Assert.Equal(batches, batchesRead.Select(f => f.Children.Count));
            Assert.Equal(children.Children, batchesRead.SelectMany(f => f.Children));
            var errorRead = Assert.IsType<ErrorFacet>(read.Last());
            Assert.Equal(error.ErrorId, errorRead.ErrorId);
            Assert.Equal(about, errorRead.About);
        }

        [Fact]
        public void FacetReadStream_WritesUtf8ThatFacetReaderReadsBack()
        {
            FacetFactory.RegisterFacetsInAssembly();
            var about = ResourceName.FromString("urn:glue:fs.file:plan");
            var tags = new TagsFacet(about, "fs", new[] { "Größe", "日本" });

            // No writer is involved here: the FacetReader reads the bytes FacetReadStream
            // produces, and the non-ASCII tags must survive that encoding.
            using (var stream = new FacetReadStream(new Facet[] { tags, tags }))
            using (var reader = new FacetReader(stream))
            {
                var read = reader.ToList();
                Assert.Equal(2, read.Count);
                Assert.Equal(new[] { "Größe", "日本" }, Assert.IsType<TagsFacet>(read[0]).Tags);
            }
        }
    
        [Fact]
        public void IndexingInfo_KeepsScopesAccessAndTypedProperties_ThroughJson()
        {
            var info = new IndexingInfo { RelativePath = "plans/a.dwg", ContentHandling = ContentHandling.None };
            var scope = new Scope("glue", "project", "p1");
            info.AddScope(scope);
            // The same scope is added a second time after a trip through its own JSON, yet Scopes
            // ends up with a single entry.
            info.AddScope(Scope.FromString(scope.ToJson()));
            info.AddAccessInfo(new AccessDef("glue", "oxygen", "user", "u1"));
            // The JSON lists the keys in a different order from the constructor arguments and
            // describes the same access entry, so AccessInfos still holds one item.
            info.AddAccessInfo(AccessDef.FromJson("{\"id\":\"u1\",\"type\":\"user\",\"idProvider\":\"oxygen\",\"accessProvider\":\"glue\"}"));
            info.AddDoubles(new DoubleProperty("model", "area", new[] { 1.5, 2.5 }));

            var back = IndexingInfo.FromJson(info.ToJson());
            Assert.Equal(info, back);
            Assert.Equal(scope, back.Scopes.Single());
            Assert.Equal("u1", back.AccessInfos.Single().Id);
            Assert.Equal(new[] { 1.5, 2.5 }, back.Doubles.Single().Value);
            // With only a user entry in the access list, the info is not public.
            Assert.False(back.IsPublic);
            // A property name that is only whitespace is refused with PropertyParsingException.
            Assert.Throws<PropertyParsingException>(() => info.AddLongs(new LongProperty("model", " ", new[] { 1L })));
            // Truncated JSON surfaces as AccessDefParsingException rather than a raw JSON error.
            Assert.Throws<AccessDefParsingException>(() => AccessDef.FromJson("{id"));
        }

        [Fact]
        public void CustomMetadataFacet_TypedPropertiesSurviveWriterAndReader()
        {
            FacetFactory.RegisterFacetsInAssembly();
            var facet = new CustomMetadataFacet(ResourceName.FromString("urn:glue:fs.file:plan"), "fs");
            facet.AddLiteralStrings(new StringProperty("model", "discipline", new[] { "structural" }));
            facet.AddLongs(new LongProperty("model", "floors", new[] { 3L, 4L }));

            // The facet goes through the writer and reader, and both the literal-string and the
            // long properties must keep their names and value arrays.
            var read = Assert.IsType<CustomMetadataFacet>(RoundTrip(new Facet[] { facet }).Single());
            Assert.Equal(new[] { "structural" }, read.LiteralStrings.Single().Value);
            Assert.Equal("floors", read.Longs.Single().Name);
            Assert.Equal(new[] { 3L, 4L }, read.Longs.Single().Value);
        }
    }
}
