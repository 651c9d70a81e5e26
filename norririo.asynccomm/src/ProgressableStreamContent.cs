/*
 * Streams an inner HttpContent in chunks of a fixed buffer size and calls a progress callback
 * after each chunk with the bytes sent so far and the total. The constructor copies the inner
 * headers, so the wrapper carries the same content type and length. TryComputeLength reads the
 * total from the inner Content-Length, and disposing the wrapper disposes the inner content.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace norririo.asynccomm
{
    /// <summary>
    /// Wraps an HttpContent and reports (sent, total) bytes to the callback while it is written.
    /// </summary>
    public class ProgressableStreamContent : HttpContent
    {
        private readonly HttpContent _content;
        private readonly int _bufferSize;
        private readonly Action<long, long> _progress;

        public ProgressableStreamContent(HttpContent content, int bufferSize, Action<long, long> progress)
        {
            _content = content ?? throw new ArgumentNullException(nameof(content));
            // A zero or negative size falls back to 4096 bytes, so the read loop never gets an
            // empty buffer.
            _bufferSize = bufferSize > 0 ? bufferSize : 4096;
            _progress = progress;
            foreach (var h in content.Headers)
                Headers.TryAddWithoutValidation(h.Key, h.Value);
        }

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            var buffer = new byte[_bufferSize];
            // The return value is ignored: without an inner Content-Length the total is -1, and
            // every callback then gets -1 as its total.
            TryComputeLength(out var total);
            long sent = 0;
            using (var source = await _content.ReadAsStreamAsync())
            {
                int read;
                while ((read = await source.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    await stream.WriteAsync(buffer, 0, read);
                    sent += read;
                    // Called once per chunk after the write completes, so the last call has sent
                    // equal to the full length written.
                    _progress?.Invoke(sent, total);
                }
            }
        }

        protected override bool TryComputeLength(out long length)
        {
            var l = _content.Headers.ContentLength;
            length = l ?? -1;
            return l.HasValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _content.Dispose();
            base.Dispose(disposing);
        }
    }
}
