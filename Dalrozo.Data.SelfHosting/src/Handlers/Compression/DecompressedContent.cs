namespace Dalrozo.Data.SelfHosting.Handlers.Compression
{
    using System.IO;
    using System.Net.Http;
    using System.Net.Http.Headers;
    

    /// <summary>
    /// Represents a <see cref="HttpContent"/> that decompress specified content.
    /// </summary>
    public class DecompressedContent : BaseContent
    {     
        /// <summary>
        /// Initializes a new instance of <see cref="Dalrozo.Data.SelfHosting.Handlers.Compression.DecompressedContent"/>.
        /// </summary>
        /// <param name="content">
        /// The <see cref="HttpContent"/> that has to be decompressed.
        /// </param>
        /// <param name="compressor">
        /// The decompressor.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// When <paramref name="content"/> is null.
        /// When <paramref name="compressor"/> is null.
        /// </exception>
        public DecompressedContent(HttpContent content, ICompressor compressor) : base(content, compressor)
        {            
        }

        /// <summary>
        /// Creates a <see cref="Stream"/> wrapping the specified one.
        /// </summary>
        /// <param name="stream">
        /// The stream to wrap.
        /// </param>
        /// <returns>
        /// A <see cref="Stream"/> wrapping the specified one.
        /// </returns>
        protected override Stream CreateStream(Stream stream)
        {
            // The stream passed in is the transport stream this content is being serialized to.
            // The decompression stream wraps it with leaveOpen, so disposing the wrapper
            // afterwards leaves that stream open.
            return this.Compressor.CreateDecompressionStream(stream);
        }
    }
}
