using Dalrozo.Data.SelfHosting.Handlers.Compression;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Dalrozo.Data.SelfHosting.Handlers
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// A client-side handler. It chooses decompression from the outgoing request's Accept-Encoding,
    /// and applies it only when the response's Content-Encoding names the same encoding.
    /// </summary>
    public class DecompressionHandler : HttpClientHandler
    {
        /// <summary>
        /// A public mutable field. Callers may add compressors, and the first name match wins.
        /// </summary>
        public Collection<ICompressor> Compressors;
        public DecompressionHandler()
        {
            this.Compressors = new Collection<ICompressor>();
            this.Compressors.Add(new GZipCompressor());
            this.Compressors.Add(new DeflateCompressor());
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
        {
            // No continuation options are given, so a failed send surfaces as an
            // AggregateException when Result is read.
            return base.SendAsync(request, cancellationToken)
                .ContinueWith(responseToCompleteTask =>
                {
                    HttpResponseMessage response = responseToCompleteTask.Result;
                    // Finish building up the full response message asynchronously.
                    if (request.Headers.AcceptEncoding != null)
                    {
                        // Using the client’s Accept-Encoding header, choose the preferred encoding for the response.
                        StringWithQualityHeaderValue encoding = request.Headers.AcceptEncoding.FirstOrDefault();
                        // Only the first Accept-Encoding entry is considered, with quality values
                        // ignored.
                        if (encoding != null)
                        {
                            // See whether this DecompressionHandler instance has any compressors that match the preferred encoding.
                            ICompressor compressor = this.Compressors.FirstOrDefault(c => c.EncodingType.Equals(encoding.Value, StringComparison.InvariantCultureIgnoreCase));
                            // When no compressor matches, the content is returned as received.
                            if (compressor != null && response.Content != null
                                && response.Content.Headers.ContentEncoding.Any(e => e.Equals(compressor.EncodingType, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                // Apply the appropriate decompression to the HTTP response.
                                response.Content = new DecompressedContent(response.Content, compressor);
                            }
                        }
                    }

                    return response;
                });
        }
    }
}
