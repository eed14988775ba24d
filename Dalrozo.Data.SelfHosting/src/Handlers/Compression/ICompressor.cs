/*
 * Describes one content encoding: its name plus factories that wrap a stream for compression or
 * decompression.
 */
using System.IO;

namespace Dalrozo.Data.SelfHosting.Handlers.Compression
{
    public interface ICompressor
    {
        string EncodingType { get; }

        Stream CreateCompressionStream(Stream output);

        Stream CreateDecompressionStream(Stream input);
    }
}
