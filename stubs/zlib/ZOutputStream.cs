// Stand-in for zlib.NET's zlib.ZOutputStream as its callers use it: created over an output
// stream, it takes zlib-compressed bytes through Write and writes them inflated to that stream
// (SharpZipLib's zlib inflater does the work). Closing it closes the output stream.
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression;

namespace zlib
{
    public class ZOutputStream : Stream
    {
        private readonly Stream output;
        private readonly Inflater inflater = new Inflater();
        private readonly byte[] buffer = new byte[4096];
        private bool closed;

        public ZOutputStream(Stream output)
        {
            this.output = output;
        }

        public override void Write(byte[] data, int offset, int count)
        {
            inflater.SetInput(data, offset, count);
            int n;
            while ((n = inflater.Inflate(buffer)) > 0)
            {
                output.Write(buffer, 0, n);
            }
            if (inflater.IsNeedingDictionary)
            {
                throw new IOException("zlib: dictionary needed");
            }
        }

        public override void Flush()
        {
            output.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !closed)
            {
                closed = true;
                output.Flush();
                output.Close();
            }
            base.Dispose(disposing);
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override int Read(byte[] data, int offset, int count) { throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }
}
