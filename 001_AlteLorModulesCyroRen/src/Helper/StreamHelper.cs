/*
 * A MemoryStream that records its length when it is disposed, so GetBuffer can return exactly the
 * written bytes. GetBuffer depends on that recorded length, so it should be called only after
 * disposal; before it, ContentLength is 0 and the result is empty.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace AlteLor.Modules.CyroRen.Helper
{
    [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "If the dispose throws we still CA2202 or CA1031 if we extend the catch range to include ObjectDisposedException")]
    public class StreamHelper : MemoryStream
    {
        private long _length;

        public long ContentLength
        {
            get { return _length; }
        }

        protected override void Dispose(bool disposing)
        {
            // truncate stream - length is off otherwise when writing completed file!
            _length = Length;
            // Length was captured just above because reading it after the base stream is disposed
            // throws ObjectDisposedException.
            base.Dispose(disposing);
        }

        public override byte[] GetBuffer()
        {
            var buffer = base.GetBuffer();
            // Array.Resize copies into a new array of ContentLength bytes, which drops unused
            // capacity. For example, 10 bytes written into a 256-byte buffer come back as 10
            // bytes.
            System.Array.Resize(ref buffer, (int)ContentLength);
            return buffer;
        }
    }
}
