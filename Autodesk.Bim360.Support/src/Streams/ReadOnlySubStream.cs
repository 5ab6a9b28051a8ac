using System;
using System.IO;

namespace Autodesk.Bim360.Support.Streams
{
    /// <summary>
    /// Reads at most <c>length</c> bytes of the inner stream, from its current position on.
    /// The inner stream is closed with this one only when <c>ownsStream</c> is true.
    /// </summary>
    public class ReadOnlySubStream : Stream
    {
        private readonly Stream inner;
        private readonly long length;
        private readonly bool ownsStream;
        /// <summary>
        /// Counts only the bytes read through this stream, starting at 0. The inner stream's own
        /// position is never consulted.
        /// </summary>
        private long position;

        public ReadOnlySubStream(Stream inner, long length, bool ownsStream)
        {
            this.inner = inner;
            this.length = length;
            this.ownsStream = ownsStream;
        }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => false;

        public override long Length => length;

        public override long Position
        {
            get => position;
            set => throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Asks for no more than what is left. With length 10 and position 8, a count of 4096
            // reads at most 2. At the end 0 is asked for and 0 comes back, which ends reading.
            var read = inner.Read(buffer, offset, (int)Math.Min(count, length - position));
            position += read;
            return read;
        }

        /// <summary>
        /// Nothing is ever written, so there is nothing to flush.
        /// </summary>
        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing && ownsStream)
            {
                inner.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
