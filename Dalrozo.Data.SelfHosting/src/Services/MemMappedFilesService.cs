namespace Dalrozo.Data.SelfHosting.Services
{
    using System;
    using System.IO;
    using System.IO.MemoryMappedFiles;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Security.Cryptography;
	using System.Linq;
    using System.Text;
    using System.Web;
    using System.Web.Http;
    using System.Web.Http.Controllers;
    using Dalrozo.Data.SelfHosting.Controllers.Commun;

    /// <summary>
    /// Expose des méthodes pour le transfert de fichiers basée sur un recouvrement de fichiers.
    /// </summary>
    public class MemMappedFilesService : IFilesService, Dalrozo.Data.Services.IService
    {
        /// <summary>
        /// Map names share this prefix so that every request for the same path reaches one named
        /// mapping.
        /// </summary>
        private const string MapNamePrefix = "FileServerMap";

        /// <summary>
        /// Construit les informations du <see cref="ContentInfo">contenu</see>.
        /// </summary>
        /// <param name="request">La <see cref="HttpRequestMessage">requête</see>.</param>
        /// <param name="entityLength">La longueur du contenu de la réponse.</param>
        /// <returns>Retourne les informations de <see cref="ContentInfo">contenu</see>.</returns>
        private MemMappedFilesService.ContentInfo GetContentInfoFromRequest(HttpRequestMessage request, long entityLength)
        {
            // Default covers the whole file: for a 1000-byte file, From 0, To 999, Length 1000.
            var contentInfo = new ContentInfo { From = 0, To = entityLength - 1, IsPartial = false, Length = entityLength };

            var rangeHeader = request.Headers.Range;
            if (rangeHeader != null && rangeHeader.Ranges.Count != 0)
            {
                // Only a single range is served; a request with two or more gets 416.
                if (rangeHeader.Ranges.Count > 1)
                {
                    //  Multiple ranges are not supported.
                    throw new HttpResponseException(HttpStatusCode.RequestedRangeNotSatisfiable);
                }

                var range = rangeHeader.Ranges.First();
                // A To beyond the last byte is rejected rather than clipped: for 1000 bytes, To
                // 1000 gives 416.
                if ((range.From.HasValue && range.From < 0) || (range.To.HasValue && range.To > entityLength - 1))
                {
                    //  Byte range not satisfying request.
                    throw new HttpResponseException(HttpStatusCode.RequestedRangeNotSatisfiable);
                }

                // A range with no From asks for the last To bytes: "-500" on 1000 bytes is 500 to 999.
                contentInfo.From = range.From ?? (entityLength - range.To.Value);
                contentInfo.To = range.From != null && range.To != null ? range.To.Value : (entityLength - 1);
                contentInfo.IsPartial = true;
                contentInfo.Length = entityLength;

                // Length is the number of bytes sent: From 200 To 499 gives 300; From 200 alone on
                // 1000 bytes gives 800; the last 500 give 500.
                if (range.From != null && range.To != null)
                {
                    contentInfo.Length = range.To.Value - range.From.Value + 1;
                }
                else if (range.From != null)
                {
                    contentInfo.Length = entityLength - range.From.Value;
                }
                else if (range.To != null)
                {
                    contentInfo.Length = range.To.Value;
                }
            }

            return contentInfo;
        }

        /// <summary>
        /// Initialise les <see cref="System.Net.Http.HttpResponseMessage.Headers">en-têtes de réponse</see>.
        /// </summary>
        /// <param name="response">La réponse de la requête.</param>
        /// <param name="contentInfo">Les informations sur le contenu de la réponse.</param>
        /// <param name="fileName">Le nom du fichier demandé.</param>
        private void SetResponseHeaders(HttpResponseMessage response, ContentInfo contentInfo, string fileName)
        {
            response.Headers.AcceptRanges.Add("bytes");
            response.StatusCode = contentInfo.IsPartial ? HttpStatusCode.PartialContent : HttpStatusCode.OK;

            var contentHeaders = response.Content.Headers;
            contentHeaders.ContentDisposition = new ContentDispositionHeaderValue("attachment");
            contentHeaders.ContentDisposition.FileName = Path.GetFileName(fileName);
            contentHeaders.ContentType = new MediaTypeHeaderValue(MimeMapping.GetMimeMapping(fileName));
            contentHeaders.ContentLength = contentInfo.Length;

            if (contentInfo.IsPartial)
            {
                contentHeaders.ContentRange = new ContentRangeHeaderValue(contentInfo.From, contentInfo.To, new FileInfo(fileName).Length);
            }
        }

        /// <summary>
        /// Récupère les informations sur le contenu du fichier demandé.
        /// </summary>
        /// <param name="request">La requête.</param>
        /// <param name="fileName">Le nom du fichier.</param>
        /// <returns>Retourne les informations sur le contenu du fichier.</returns>
        /// <exception cref="HttpResponseException"></exception>
        private ContentInfo GetContentInfo(HttpRequestMessage request, string fileName)
        {
            // A blank or missing path answers 404 before any mapping is tried.
            if (string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName))
            {
                throw new HttpResponseException(HttpStatusCode.NotFound);
            }

            return GetContentInfoFromRequest(request, new FileInfo(fileName).Length);
        }

        /// <summary>
        /// Recupérer les informations d'un fichier volumineux.
        /// </summary>
        /// <param name="request">La requête client.</param>
        /// <param name="fileName">Le chemin d'accès au fichier à récuperer.</param>
        /// <returns>Retourne la réponse à la requête.</returns>
        public HttpResponseMessage Head(HttpRequestMessage request, string fileName)
        {
            var contentInfo = GetContentInfo(request, fileName);
            var response = new HttpResponseMessage();
            // A HEAD response carries headers only, so an empty body is attached to hold the
            // content headers.
            response.Content = new ByteArrayContent(new byte[0]);
            SetResponseHeaders(response, contentInfo, fileName);
            return response;
        }

        /// <summary>
        /// Permet de transfèrer un fichier volumineux.
        /// </summary>
        /// <param name="request">La requête client.</param>
        /// <param name="fileName">Le chemin d'accès au fichier à récuperer.</param>
        /// <returns>Retourne la réponse à la requête.</returns>
        public HttpResponseMessage Get(HttpRequestMessage request, string fileName)
        {
            var contentInfo = GetContentInfo(request, fileName);
            string mapName = GenerateMapNameFromName(fileName);
            MemoryMappedFile mappedFile = null;
            try
            {
                // A mapping under the same name may already be open; it is reused when found.
                mappedFile = MemoryMappedFile.OpenExisting(mapName, MemoryMappedFileRights.Read);
            }
            catch (Exception e)
            {
                if (e is DirectoryNotFoundException || e is FileNotFoundException)
                {
                    // Only a missing mapping causes a new one; other errors are rethrown. The map
                    // is named so later requests can open it while it lives.
                    mappedFile = MemoryMappedFile.CreateFromFile(File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read), mapName, 0, MemoryMappedFileAccess.Read, null, HandleInheritability.None, false);
                }
                else
                {
                    throw;
                }
            }

            // The mapping is disposed when leaving this block, while the view stream handed to the
            // response is read later.
            using (mappedFile)
            {
                // The view starts at From for a partial request, otherwise at 0, and spans exactly
                // Length bytes.
                var mappedStream = contentInfo.IsPartial ? mappedFile.CreateViewStream(contentInfo.From, contentInfo.Length, MemoryMappedFileAccess.Read) : mappedFile.CreateViewStream(0, contentInfo.Length, MemoryMappedFileAccess.Read);

                var response = new HttpResponseMessage();
                response.Content = new StreamContent(mappedStream);
                SetResponseHeaders(response, contentInfo, fileName);
                return response;
            }
        }

        /// <summary>
        /// Permet de récupérer la base de données DALROZO Mobile sur le serveur.
        /// </summary>
        /// <param name="request">La requête client.</param>
        /// <param name="fileName">Le chemin d'accès au fichier à récupérer.</param>
        /// <returns>Retourne la réponse à la requête.</returns>
        public HttpResponseMessage GetDalrozoDb(HttpRequestMessage request, string fileName, Guid downloadId)
        {
            var contentInfo = GetContentInfo(request, fileName);
            string mapName = GenerateMapNameFromName(fileName);
            MemoryMappedFile mappedFile = null;
            try
            {
                mappedFile = MemoryMappedFile.OpenExisting(mapName, MemoryMappedFileRights.Read);
            }
            catch (Exception e)
            {
                if (e is DirectoryNotFoundException || e is FileNotFoundException)
                {
                    mappedFile = MemoryMappedFile.CreateFromFile(File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read), mapName, 0, MemoryMappedFileAccess.Read, null, HandleInheritability.None, false);
                }
                else
                {
                    throw;
                }
            }

            // The hash is computed over the whole file on disk, even for a partial request.
            var checksum = this.GetMD5HashHexString(fileName);

            using (mappedFile)
            {
                var mappedStream = contentInfo.IsPartial ? mappedFile.CreateViewStream(contentInfo.From, contentInfo.Length, MemoryMappedFileAccess.Read) : mappedFile.CreateViewStream(0, contentInfo.Length, MemoryMappedFileAccess.Read);

                var response = new HttpResponseMessage { Content = new StreamContent(mappedStream) };
                SetResponseHeaders(response, contentInfo, fileName);
                // The mobile database is served as SQLite whatever the extension.
                response.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-sqlite3");

                // Ajout des en-têtes pour la vérification d'intégrité des fichiers de base de données.
                response.Headers.Add("x-md5hex", checksum);
                // The client can compare the received byte count and the MD5 against these headers
                // to detect a truncated or corrupt file.
                response.Headers.Add("x-ataldbsize", contentInfo.Length.ToString());
                response.Headers.Add("x-downloadid", downloadId.ToString());

                return response;
            }
        }

        private string GetMD5HashHexString(string filename)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                using (var stream = File.OpenRead(filename))
                {
                    var hash = md5.ComputeHash(stream);
                    var builder = new System.Text.StringBuilder();
                    for (var i = 0; i < hash.Length; i++)
                    {
                        // Two lowercase hex digits per byte give a 32-character string for the
                        // 16-byte MD5.
                        builder.Append(hash[i].ToString("x2"));
                    }

                    return builder.ToString();
                }
            }
        }

        /// <summary>
        /// Génère le nom de map à partir du chemin d'accès d'un fichier.
        /// </summary>
        /// <param name="fileName">Le nom du fichier.</param>
        /// <returns>Retourn le nom de la genrée.</returns>
        private string GenerateMapNameFromName(string fileName)
        {
            // The path is escaped so separators and colons do not appear in the kernel object
            // name: "C:\db" becomes "FileServerMap_C%3A%5Cdb".
            return string.Format("{0}_{1}", MapNamePrefix, Uri.EscapeDataString(fileName));
        }

        /// <summary>
        /// Contient les informations sur le contenu du fichier réponse, contenu partiel ou complet.
        /// </summary>
        public class ContentInfo
        {
            /// <summary>
            /// L'emplacement dans le fichier à partir duquel commencer à lire.
            /// </summary>
            public long From;

            /// <summary>
            /// L'emplacement dans le fichier à partir duquel s'arréter la lecture.
            /// </summary>
            public long To;

            /// <summary>
            /// Vrai si le document doit être partiellement transmis; faux dans le cas contraire.
            /// </summary>
            public bool IsPartial;

            /// <summary>
            /// La longeur du contenu.
            /// </summary>
            public long Length;
        }
    }
}
