using System.IO;

namespace Autodesk.ABus.IO
{
    /// <summary>
    /// Passes every call on to the wrapped stream, except that closing or disposing it only
    /// flushes, so a writer around it can be dropped while the caller keeps the stream open.
    /// </summary>
    public class UnclosableStream : Stream
    {
        private readonly Stream inner;

        public UnclosableStream(Stream inner)
        {
            this.inner = inner;
        }

        public override bool CanRead => inner.CanRead;

        public override bool CanSeek => inner.CanSeek;

        public override bool CanWrite => inner.CanWrite;

        public override long Length => inner.Length;

        public override long Position
        {
            get => inner.Position;
            set => inner.Position = value;
        }

        public override void Flush() => inner.Flush();

        public override int Read(byte[] buffer, int offset, int count) => inner.Read(buffer, offset, count);

        public override long Seek(long offset, SeekOrigin origin) => inner.Seek(offset, origin);

        public override void SetLength(long value) => inner.SetLength(value);

        public override void Write(byte[] buffer, int offset, int count) => inner.Write(buffer, offset, count);

        protected override void Dispose(bool disposing)
        {
            if (disposing && inner.CanWrite)
            {
                inner.Flush();
            }
        }
    }
}
