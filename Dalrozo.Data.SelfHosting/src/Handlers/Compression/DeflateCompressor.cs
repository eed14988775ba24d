namespace Dalrozo.Data.SelfHosting.Handlers.Compression
{
    using System.IO;
    using System.IO.Compression;    

    /// <summary>
    /// <see cref="Dalrozo.Data.SelfHosting.Handlers.Compression.ICompressor"/> implementation using deflate algorithm.
    /// </summary>
    public class DeflateCompressor : Compressor
    {
        /// <summary>
        /// The type of encoding for this compressor.
        /// </summary>
        const string DeflateEncoding = "deflate";

        /// <summary>
        /// Gets the encoding type used to identify content encoding.
        /// </summary>
        /// <value>
        /// The encoding type used to identify content encoding.
        /// </value>
        public override string EncodingType { get { return DeflateEncoding; } }
        

        /// <summary>
        /// Creates a <see cref="Stream"/> that compress content using the specified underlying output.
        /// </summary>
        /// <param name="output">
        /// The underlying output of the compression.
        /// </param>
        /// <returns>
        /// The created compression <see cref="Stream"/>.
        /// </returns>
        public override Stream CreateCompressionStream(Stream output)
        {
            // leaveOpen keeps the output open when BaseContent disposes this wrapper. Disposing it
            // still writes the final deflate block into the output, so the wrapper must be
            // disposed before the output is used.
            return new DeflateStream(output, CompressionMode.Compress, leaveOpen: true);
        }

        /// <summary>
        /// Creates a <see cref="Stream"/> that decompress content using the specified underlying input.
        /// </summary>
        /// <param name="input">
        /// The underlying input of the decompression.
        /// </param>
        /// <returns>
        /// The created decompression <see cref="Stream"/>.
        /// </returns>
        public override Stream CreateDecompressionStream(Stream input)
        {
            // leaveOpen means disposing the decompression stream does not close input. The caller
            // stays responsible for input.
            return new DeflateStream(input, CompressionMode.Decompress, leaveOpen: true);
        }
    }
}
