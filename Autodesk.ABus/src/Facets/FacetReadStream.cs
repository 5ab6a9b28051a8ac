/*
 * Exposes a sequence of facets as a forward-only, read-only byte stream that forms one JSON array.
 * Each facet is encoded only when the reader asks for more bytes. Read works as a state machine:
 * it writes the opening bracket once, then any unfinished rest of a facet, then further facets
 * separated by commas, and finally the closing bracket. A partly copied facet stays in
 * currentFacet, and position marks where the next call resumes. Seeking, writing and length are
 * not supported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Autodesk.ABus.Facets
{
    public class FacetReadStream : Stream
    {
        /// <summary>
        /// Both brackets are encoded up front with the chosen encoding, so they can be copied the
        /// same way as facet bytes.
        /// </summary>
        private readonly byte[] startBytes;
        private bool wroteStart;

        private readonly byte[] endBytes;
        private bool wroteEnd;
        /// <summary>
        /// Set after the first facet, so each later facet is prefixed with a comma.
        /// </summary>
        private bool wroteFacet;

        private readonly Encoding encoding;
        private readonly IEnumerator<Facet> facets;

        /// <summary>
        /// Holds the encoded bytes of the facet being copied. A nonzero position means part of it
        /// is still pending from an earlier Read.
        /// </summary>
        private byte[] currentFacet;
        private int position;
        private bool isDisposed;

        /// <summary>
        /// UTF-8 without a byte order mark, as FacetWriter writes.
        /// </summary>
        public FacetReadStream(IEnumerable<Facet> facets)
            : this(facets, new UTF8Encoding(false))
        {
        }

        public FacetReadStream(IEnumerable<Facet> facets, Encoding encoding)
        {
            this.facets = facets.GetEnumerator();
            this.encoding = encoding;
            endBytes = encoding.GetBytes("]");
            startBytes = encoding.GetBytes("[");
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Once the closing bracket has been written, every call returns 0, which callers treat
            // as end of stream.
            if (wroteEnd)
            {
                return 0;
            }

            var totalWritten = 0;
            var remaining = count;

            if (!wroteStart)
            {
                // A bracket is never split across calls. If the buffer cannot hold it, nothing is
                // written and the call returns what has been written so far.
                if (startBytes.Length > remaining)
                {
                    return totalWritten;
                }

                Buffer.BlockCopy(startBytes, 0, buffer, offset + totalWritten, startBytes.Length);
                totalWritten += startBytes.Length;
                remaining -= startBytes.Length;
                wroteStart = true;
            }

            if (remaining <= 0)
            {
                return totalWritten;
            }

            // The pending facet is finished first. Example with a 10-byte facet and count 4: the
            // first call writes '[' plus 3 bytes (position 3), the next writes 4 bytes (position
            // 7), and the third writes the last 3 bytes, leaving 1 byte of room for the next
            // facet.
            if (position != 0)
            {
                if (remaining >= currentFacet.Length - position)
                {
                    Buffer.BlockCopy(currentFacet, position, buffer, offset + totalWritten, currentFacet.Length - position);
                    totalWritten += currentFacet.Length - position;
                    remaining -= currentFacet.Length - position;
                    position = 0;
                }
                else
                {
                    Buffer.BlockCopy(currentFacet, position, buffer, offset + totalWritten, remaining);
                    position += remaining;
                    totalWritten += remaining;
                    return totalWritten;
                }
            }

            while (remaining > 0 && facets.MoveNext())
            {
                string facetJson;
                try
                {
                    // Serialization errors are wrapped, so the caller sees an ABusException with
                    // the original error as its inner exception.
                    facetJson = facets.Current.ToJson();
                }
                catch (Exception ex)
                {
                    throw new ABusException("Could not get json of facet for operation body.", ex);
                }

                if (wroteFacet)
                {
                    facetJson = "," + facetJson;
                }
                else
                {
                    wroteFacet = true;
                }

                currentFacet = encoding.GetBytes(facetJson);
                position = 0;

                if (remaining >= currentFacet.Length)
                {
                    Buffer.BlockCopy(currentFacet, 0, buffer, offset + totalWritten, currentFacet.Length);
                    totalWritten += currentFacet.Length;
                    remaining -= currentFacet.Length;
                }
                else
                {
                    // Only the part that fits is copied. position records the split so the next
                    // Read resumes at that byte.
                    Buffer.BlockCopy(currentFacet, 0, buffer, offset + totalWritten, remaining);
                    position = remaining;
                    totalWritten += remaining;
                    return totalWritten;
                }
            }

            // Reached when the enumerator is exhausted or the buffer is full. A full buffer defers
            // the bracket to a later call. An empty sequence produces just "[]".
            if (!wroteEnd)
            {
                if (endBytes.Length > remaining)
                {
                    return totalWritten;
                }

                Buffer.BlockCopy(endBytes, 0, buffer, offset + totalWritten, endBytes.Length);
                totalWritten += endBytes.Length;
                remaining -= endBytes.Length;
                wroteEnd = true;
            }

            return totalWritten;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => false;

        public override long Length => throw new NotSupportedException();

        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        /// <summary>
        /// The facet enumerator is disposed only once, even if Close is called repeatedly.
        /// </summary>
        public override void Close()
        {
            if (!isDisposed)
            {
                base.Close();
                facets.Dispose();
                isDisposed = true;
            }
        }
    }
}
