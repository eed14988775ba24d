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
    /// Handler qui traite la compression
    /// </summary>
    public class CompressionHandler : DelegatingHandler
    {
        /// <summary>
        ///  Gets the <see cref="ICompressor"/> instances used by this handler to compress HTTP 
        /// response contents.
        /// </summary>
        /// <value>The supported <see cref="ICompressor"/> instances.</value>
        public Collection<ICompressor> Compressors { get; private set; }

        /// <summary>
        /// Constructeur de compression pour la compression gzip
        /// </summary>
        public CompressionHandler()
        {
            // Lookup is by encoding name with the first match winning, so this order only matters
            // if two compressors report the same name.
            this.Compressors = new Collection<ICompressor>();
            this.Compressors.Add(new GZipCompressor());
            this.Compressors.Add(new DeflateCompressor());
        }

        /// <summary>
        /// Envoi l'information HTTP
        /// </summary>
        /// <param name="request">Message HTTP</param>
        /// <param name="cancellationToken">Demande d'annulation</param>
        /// <returns></returns>
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
        {
            // With OnlyOnRanToCompletion, a faulted or cancelled inner pipeline leaves the
            // returned task cancelled, without the inner exception.
            return base.SendAsync(request, cancellationToken)
                .ContinueWith(responseToCompleteTask =>
                {
                    // The continuation runs only after success, so Result does not block or throw
                    // here.
                    HttpResponseMessage response = responseToCompleteTask.Result;
                    // Finish building up the full response message asynchronously.
                    if (response.Content != null && request.Headers.AcceptEncoding != null)
                    {
                        // Using the client’s Accept-Encoding header, choose the preferred encoding for the response.
                        StringWithQualityHeaderValue encoding = request.Headers.AcceptEncoding.FirstOrDefault();
                        // Only the first Accept-Encoding entry is tried and quality values are
                        // ignored. "deflate, gzip" uses deflate, while "br, gzip" gets no
                        // compression.
                        if (encoding != null)
                        {
                            // See whether this CompressionHandler instance has any compressors that match the preferred encoding.
                            ICompressor compressor = this.Compressors.FirstOrDefault(c => c.EncodingType.Equals(encoding.Value, StringComparison.InvariantCultureIgnoreCase));
                            // An encoding with no matching compressor leaves the response
                            // unchanged.
                            if (compressor != null)
                            {
                                // Apply the appropriate compression to the HTTP response.
                                response.Content = new CompressedContent(response.Content, compressor);
                            }
                        }
                    }

                    return response;
                }, TaskContinuationOptions.OnlyOnRanToCompletion);
        }
    }
}
