namespace Dalrozo.Data.SelfHosting.Handlers.Compression
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents a <see cref="HttpContent"/> that compress or decompress specified content.
    /// </summary>
    public abstract class BaseContent : HttpContent
    {
        /// <summary>
        /// Gets or sets the <see cref="HttpContent"/> that has to be compressed or decompressed.
        /// </summary>
        /// <value>
        /// The original content.
        /// </value>
        HttpContent OriginalContent { get; set; }

        /// <summary>
        /// Gets the compressor.
        /// </summary>
        /// <value>
        /// The compressor.
        /// </value>
        protected ICompressor Compressor { get; private set; }

        /// <summary>
        /// Initializes a new instance of <see cref="Dalrozo.Data.SelfHosting.Handlers.Compression.BaseContent"/>.
        /// </summary>
        /// <param name="content">
        /// The <see cref="HttpContent"/> that has to be compressed or decompressed.
        /// </param>
        /// <param name="compressor">
        /// The compressor or decompressor.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// When <paramref name="content"/> is null.
        /// When <paramref name="compressor"/> is null.
        /// </exception>
        public BaseContent(HttpContent content, ICompressor compressor)
        {
            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }

            if(compressor == null)
            {
                throw new ArgumentNullException(nameof(compressor));
            }

            this.OriginalContent = content;
            this.Compressor = compressor;

            // Copies the original headers so Content-Type and the rest survive.
            // TryAddWithoutValidation accepts values the typed setters would reject.
            foreach (var header in this.OriginalContent.Headers)
            {
                this.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            // Added after the copy, so the compressor's token follows any encoding the original
            // content already listed.
            this.Headers.ContentEncoding.Add(compressor.EncodingType);
        }

        /// <summary>
        /// Determines whether the HTTP content has a valid length in bytes.
        /// </summary>
        /// <param name="length">
        /// Length of the content in bytes.
        /// </param>
        /// <returns>
        /// True if <paramref name="length"/> is a valid length; otherwise, false because impossible to know the length compressed for the moment.
        /// </returns>
        protected override bool TryComputeLength(out long length)
        {
            // With false, no Content-Length is set, because the size is only known once writing is
            // done.
            length = -1;
            return false;
        }
        
        /// <summary>
        /// When implemented in a derived class, crate a <see cref="Stream"/> wrapping the specified one.
        /// </summary>
        /// <param name="stream">
        /// The stream to wrap.
        /// </param>
        /// <returns>
        /// A <see cref="Stream"/> wrapping the specified one.
        /// </returns>
        protected abstract Stream CreateStream(Stream stream);

        /// <summary>
        /// Asynchronously serializes the HTTP content to a stream that is used as a transport stream.
        /// </summary>
        /// <param name="stream">
        /// The <see cref="Stream"/> to write.
        /// </param>
        /// <param name="context">
        /// The <see cref="TransportContext"/>.
        /// </param>
        /// <returns>
        /// A <see cref="Task"/>.
        /// </returns>
        protected override Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            // A new wrapper is created on each serialization. Both compressors here open it with
            // leaveOpen, so disposing it leaves the transport stream open.
            var compressedStream = this.CreateStream(stream);

            // The wrapper is disposed whether the copy succeeds, faults or is cancelled. Disposing
            // a GZip or Deflate compression stream writes its final block, so the body is
            // incomplete until then.
            return this.OriginalContent.CopyToAsync(compressedStream).ContinueWith(tsk =>
            {
                if (compressedStream != null)
                {
                    compressedStream.Dispose();
                }
            });
        }
    }
}
