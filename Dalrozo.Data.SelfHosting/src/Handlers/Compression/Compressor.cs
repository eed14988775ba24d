namespace Dalrozo.Data.SelfHosting.Handlers.Compression
{    
    using System.IO;

    /// <summary>
    /// Base implementation of <see cref="Dalrozo.Data.SelfHosting.Handlers.Compression.ICompressor"/>
    /// </summary>
    public abstract class Compressor : ICompressor
    {
        /// <summary>
        /// Gets the encoding type used to identify content encoding.
        /// </summary>
        /// <value>
        /// The encoding type used to identify content encoding.
        /// </value>
        public abstract string EncodingType { get; }
        

        /// <summary>
        /// Creates a <see cref="Stream"/> that compress content using the specified underlying output.
        /// </summary>
        /// <param name="output">
        /// The underlying output of the compression.
        /// </param>
        /// <returns>
        /// The created compression <see cref="Stream"/>.
        /// </returns>
        public abstract Stream CreateCompressionStream(Stream output);

        /// <summary>
        /// Creates a <see cref="Stream"/> that decompress content using the specified underlying input.
        /// </summary>
        /// <param name="input">
        /// The underlying input of the decompression.
        /// </param>
        /// <returns>
        /// The created decompression <see cref="Stream"/>.
        /// </returns>
        public abstract Stream CreateDecompressionStream(Stream input);
    }
}
