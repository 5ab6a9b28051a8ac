/*
 * Writes facets incrementally to a stream as one JSON array. It writes '[' before the first facet
 * and writes ']' on Dispose. A children-link facet with more than CHILDREN_BATCH_SIZE children is
 * split, before writing, into several facets that each hold a run of its children in order. Write
 * may be called several times. Dispose must come last, and any Write or Dispose after it throws
 * ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Autodesk.ABus.Facets.Core.Link;
using Autodesk.ABus.IO;

namespace Autodesk.ABus.Facets
{
    public class FacetWriter : IDisposable
    {
        private const int CHILDREN_BATCH_SIZE = 15;

        private readonly StreamWriter streamWriter;
        /// <summary>
        /// Chooses between the opening bracket and a separating comma, and decides whether Dispose
        /// writes the closing bracket.
        /// </summary>
        private bool writtenAny;

        private bool completed;

        public FacetWriter(Stream stream, Encoding encoding)
        {
            streamWriter = new StreamWriter(new UnclosableStream(stream), encoding);
        }

        public FacetWriter(Stream stream)
            : this(stream, new UTF8Encoding(false))
        {
        }

        public void Write(IEnumerable<Facet> facets)
        {
            WriteNested(facets, true);
        }

        /// <summary>
        /// checkChildrenFacets is false for the batches built below, so they are written as they
        /// are and never split again.
        /// </summary>
        private void WriteNested(IEnumerable<Facet> facets, bool checkChildrenFacets)
        {
            if (completed)
            {
                throw new ObjectDisposedException("FacetWriter has already completed writing.");
            }

            foreach (var facet in facets)
            {
                // A children facet is written whole when batching declines it, which happens when
                // it has CHILDREN_BATCH_SIZE or fewer children.
                if (!checkChildrenFacets || !FacetConstants.ACORE_LINK_CHILDREN.Equals(facet.FacetName) || !WriteBatchedChildrenFacet(facet))
                {
                    if (writtenAny)
                    {
                        streamWriter.Write(',');
                    }
                    else
                    {
                        streamWriter.Write('[');
                        writtenAny = true;
                    }

                    streamWriter.Write(facet.ToJson());
                }
            }
        }

        private bool WriteBatchedChildrenFacet(Facet facet)
        {
            var childrenFacet = new ChildrenFacet(facet.JsonObject);
            // For example, 40 children give batches of 15, 15 and 10; an exact multiple such as 30
            // gives 15 and 15.
            if (childrenFacet.Children.Count > CHILDREN_BATCH_SIZE)
            {
                var batch = new List<ResourceName>();
                var batchedChildrenFacets = new List<Facet>();
                foreach (var childId in childrenFacet.Children)
                {
                    batch.Add(childId);
                    if (batch.Count >= CHILDREN_BATCH_SIZE)
                    {
                        // Each batch is built from the original facet's JSON, so its other fields
                        // carry over and only Children is replaced.
                        var nestedFacet = new ChildrenFacet(facet.JsonObject)
                        {
                            Children = new List<ResourceName>(batch)
                        };

                        batchedChildrenFacets.Add(nestedFacet);
                        batch.Clear();
                    }
                }

                if (batch.Count > 0)
                {
                    var finalFacet = new ChildrenFacet(facet.JsonObject)
                    {
                        Children = new List<ResourceName>(batch)
                    };

                    batchedChildrenFacets.Add(finalFacet);
                }

                WriteNested(batchedChildrenFacets, false);
                return true;
            }

            return false;
        }

        public void Dispose()
        {
            if (completed)
            {
                throw new ObjectDisposedException("FacetWriter has already completed writing.");
            }

            completed = true;

            // If no facets were written, nothing at all reaches the stream, not even "[]".
            if (writtenAny)
            {
                streamWriter.Write(']');
            }

            streamWriter.Flush();
        }

        /// <summary>
        /// Pushes buffered text to the stream without closing the array.
        /// </summary>
        public void Flush()
        {
            streamWriter.Flush();
        }
    }
}
