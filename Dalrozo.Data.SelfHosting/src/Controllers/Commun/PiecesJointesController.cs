/*
 * Serves and receives attachment files over HTTP. HEAD and GET turn an attachment id into a disk
 * path and hand that path to IFilesService. A stored absolute name is used as is; a relative one
 * is joined to the configured attachments directory. POST reads a multipart body into a temporary
 * folder beside the assembly, copies form fields onto a new PieceJointe by property name, and
 * works out a file name and extension. It then moves the first file into the configured directory,
 * inserts the record and saves. If saving fails, the moved file is deleted and the exception
 * rethrown; mobile logs are written when the service supports users.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Services;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Configuration;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Commun
{
    public class PiecesJointesController : DalrozoApiController<IPiecesJointesService>
    {
        public PiecesJointesController(IContext context, IPiecesJointesService piecesJointesService, IConfigurationApplicationService configurationApplicationService, IFilesService filesService, ITextUtil textUtil) : base(context, piecesJointesService)
        {
            ConfigurationApplicationService = configurationApplicationService;
            FilesService = filesService;
            TextUtil = textUtil;
        }

        protected IConfigurationApplicationService ConfigurationApplicationService { get; private set; }

        private IFilesService FilesService { get; set; }
        private ITextUtil TextUtil { get; set; }

        /// <summary>
        /// Throws 404 for a missing record, an empty name or a web link, since none of these has a
        /// local file to serve.
        /// </summary>
        private string GetPieceJointeFilename(int pieceJointeId)
        {
            var pieceJointe = Service.GetById(pieceJointeId);
            if (pieceJointe == null || string.IsNullOrEmpty(pieceJointe.NomDuFichier) || TextUtil.IsWebLink(pieceJointe.NomDuFichier))
            {
                throw new HttpResponseException(HttpStatusCode.NotFound);
            }
            else if (Path.IsPathRooted(pieceJointe.NomDuFichier))
            {
                return pieceJointe.NomDuFichier;
            }
            else
            {
                // Example: with directory D and stored name "a.pdf", Path.Combine gives D\a.pdf.
                return Path.Combine(ConfigurationApplicationService.GetValue<string>(ParametreConfigApplication.RepertoirePiecesJointes), pieceJointe.NomDuFichier);
            }
        }

        /// <summary>
        /// Rejects an empty name, ".", "..", and any character from Path.GetInvalidFileNameChars,
        /// path separators among them, so the result is a direct child of repertoire. Anything else
        /// gets 400.
        /// </summary>
        private static string GetCheminPieceJointe(string repertoire, string nomDuFichier)
        {
            if (string.IsNullOrEmpty(nomDuFichier) || nomDuFichier == "." || nomDuFichier == ".." || nomDuFichier.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new HttpResponseException(HttpStatusCode.BadRequest);
            }
            return Path.Combine(repertoire, nomDuFichier);
        }

        [HttpHead]
        [AcceptVerbs("HEAD")]
        [ActionName("Download")]
        public HttpResponseMessage Head(int id)
        {
            // An unusable id fails here with 404 before FilesService is called.
            string fileName = GetPieceJointeFilename(id);

            return FilesService.Head(Request, fileName);
        }

        [HttpGet]
        [ActionName("Download")]
        public HttpResponseMessage Get(int id)
        {
            string fileName = GetPieceJointeFilename(id);

            return FilesService.Get(Request, fileName);

        }

        [HttpPost]
        [ActionName("Default")]
        public virtual Task<HttpResponseMessage> PostPieceJointe()
        {
            // A body that is not multipart is refused with 415 before anything is written to disk.
            if (!Request.Content.IsMimeMultipartContent())
                throw new HttpResponseException(HttpStatusCode.UnsupportedMediaType);

            // The target directory is checked before the body is read, so no temporary file is
            // created when it is not configured.
            var repertoirePiecesJointes = ConfigurationApplicationService.GetValue<string>(ParametreConfigApplication.RepertoirePiecesJointes);
            if (string.IsNullOrWhiteSpace(repertoirePiecesJointes))
            {
                throw new HttpResponseException(new HttpResponseMessage(HttpStatusCode.InternalServerError) { Content = new StringContent(Strings.LeRepertoireDesPiecesJointesNestPasDefini) });
            }

            // Parts are first buffered in an "Attachments" folder next to the executing assembly,
            // created on demand. The provider writes each file part there under a name it
            // generates.
            var assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var root = Path.Combine(assemblyPath, "Attachments");
            if (!Directory.Exists(root))
            {
                Directory.CreateDirectory(root);
            }
            var provider = new MultipartFormDataStreamProvider(root);

            // The continuation runs once the whole body has been read; any exception thrown inside
            // it faults the returned task.
            return Request.Content.ReadAsMultipartAsync(provider).ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                    // A cancelled read has no exception to rethrow, so it becomes a plain 500; a
                    // faulted read rethrows its AggregateException.
                    if (t.Exception == null)
                    {
                        throw new HttpResponseException(HttpStatusCode.InternalServerError);
                    }
                    else
                    {
                        throw t.Exception;
                    }
                }

                var multipartFileStreamProvider = t.Result;

                var pieceJointe = new PieceJointe();
                // Form keys are matched against public PieceJointe property names with
                // GetProperty's case-sensitive default; keys with no matching property are
                // ignored.
                foreach (var key in multipartFileStreamProvider.FormData.AllKeys)
                {
                    var propertyInfo = pieceJointe.GetType().GetProperty(key);
                    if (propertyInfo != null)
                    {
                        var value = multipartFileStreamProvider.FormData[key];

                        var propertyType = propertyInfo.PropertyType;
                        Type _enum = null;
                        if (propertyType.IsEnum)
                        {
                            _enum = propertyType;
                        }
                        else if (propertyType.IsNullable())
                        {
                            var underlyingType = Nullable.GetUnderlyingType(propertyType);
                            if (underlyingType.IsEnum)
                            {
                                _enum = underlyingType;
                            }
                        }

                            // Enum properties, nullable ones included, get Enum.ToObject of the
                            // text converted to the enum's underlying integer type. For example,
                            // form value "2" becomes the member whose value is 2. Every other
                            // property gets Convert.ChangeType of the raw string.
                            propertyInfo.SetValue(pieceJointe, _enum == null || value == null ? Convert.ChangeType(value, propertyType) : Enum.ToObject(_enum, Convert.ChangeType(value, Enum.GetUnderlyingType(_enum))));
                    }
                }

                // When the client gave no file name, the provider's generated name becomes the
                // base. Otherwise the client's name is kept and only its extension is resolved.
                if (string.IsNullOrWhiteSpace(pieceJointe.NomDuFichier))
                {
                    // Each branch leaves its loop after the first file is moved, so one request
                    // attaches one file.
                    foreach (var file in multipartFileStreamProvider.FileData)
                    {
                        try
                        {
                            var extension = string.Empty;
                            try
                            {
                                // The extension is tried in this order: the encoded FileNameStar,
                                // else FileName, with quotes stripped; then MimeMapping for the
                                // MIME type; then the MIME subtype. Any exception here, such as a
                                // missing Content-Disposition, falls through to the MIME fallbacks
                                // in the catch.
                                extension = Path.GetExtension((string.IsNullOrWhiteSpace(file.Headers.ContentDisposition.FileNameStar) ? file.Headers.ContentDisposition.FileName : file.Headers.ContentDisposition.FileNameStar).Replace("\"", ""));
                                if (string.IsNullOrEmpty(extension))
                                {
                                    extension = MimeMapping.GetExtension(pieceJointe.MimeType);

                                    if (string.IsNullOrEmpty(extension))
                                    {
                                        // Example: "image/x-foo" gives IndexOf 5, so the extension
                                        // is ".x-foo". A value without '/' gives IndexOf -1, then
                                        // 0, so "png" becomes ".png".
                                        extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                extension = MimeMapping.GetExtension(pieceJointe.MimeType);

                                if (string.IsNullOrEmpty(extension))
                                {
                                    extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                }
                            }

                            // The stored name is the provider's generated base name plus the
                            // resolved extension, which keeps it distinct from other uploads.
                            pieceJointe.NomDuFichier = string.Format("{0}{1}", Path.GetFileNameWithoutExtension(file.LocalFileName), extension);
                            // Moving the file out of the temporary folder goes through
                            // GetCheminPieceJointe, so a name it rejects aborts the upload with
                            // 400.
                            System.IO.File.Move(file.LocalFileName, GetCheminPieceJointe(repertoirePiecesJointes, pieceJointe.NomDuFichier));
                            break;
                        }
                        catch (Exception)
                        {
                            // On any failure the temporary file is deleted on a best-effort basis,
                            // and the original exception is rethrown so that the task faults.
                            try
                            {
                                System.IO.File.Delete(file.LocalFileName);
                            }
                            catch (Exception)
                            {
                            }
                            throw;
                        }
                    }
                }
                else
                {
                    foreach (var file in multipartFileStreamProvider.FileData)
                    {
                        try
                        {
                            string extension;
                            try
                            {
                                extension = string.Empty;
                                // The client name's own extension wins and is cut at the last dot:
                                // "rapport.v2.pdf" gives ".pdf".
                                if (pieceJointe.NomDuFichier.Contains("."))
                                {
                                    extension = pieceJointe.NomDuFichier.Substring(pieceJointe.NomDuFichier.LastIndexOf('.'));
                                }
                                if (string.IsNullOrEmpty(extension))
                                {
                                    extension = Path.GetExtension((string.IsNullOrWhiteSpace(file.Headers.ContentDisposition.FileNameStar) ? file.Headers.ContentDisposition.FileName : file.Headers.ContentDisposition.FileNameStar).Replace("\"", ""));
                                    if (string.IsNullOrEmpty(extension))
                                    {
                                        extension = MimeMapping.GetExtension(pieceJointe.MimeType);

                                        if (string.IsNullOrEmpty(extension))
                                        {
                                            extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // This fallback skips the Content-Disposition headers and tries
                                // only the client name and then the MIME type.
                                try
                                {
                                    extension = string.Empty;
                                    if (pieceJointe.NomDuFichier.Contains("."))
                                    {
                                        extension = pieceJointe.NomDuFichier.Substring(pieceJointe.NomDuFichier.LastIndexOf('.'));
                                    }
                                    if (string.IsNullOrEmpty(extension))
                                    {
                                        extension = MimeMapping.GetExtension(pieceJointe.MimeType);

                                        if (string.IsNullOrEmpty(extension))
                                        {
                                            extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    // This is the last resort when even the name-based path
                                    // throws; it relies only on MimeType.
                                    extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                }
                            }

                            // GetFileNameWithoutExtension also drops any directory part, so a
                            // client name such as "C:\x\rapport.pdf" is stored as "rapport.pdf".
                            pieceJointe.NomDuFichier = string.Format("{0}{1}", Path.GetFileNameWithoutExtension(pieceJointe.NomDuFichier), extension);
                            try
                            {
                                // File.Move throws IOException when the destination already
                                // exists. In that case the record is renamed to the generated base
                                // name with the same extension, and the move is retried.
                                System.IO.File.Move(file.LocalFileName, GetCheminPieceJointe(repertoirePiecesJointes, pieceJointe.NomDuFichier));
                            }
                            catch (System.IO.IOException)
                            {
                                if (System.IO.File.Exists(file.LocalFileName))
                                {

                                    pieceJointe.NomDuFichier = string.Format("{0}{1}", Path.GetFileNameWithoutExtension(file.LocalFileName), extension);
                                    System.IO.File.Move(file.LocalFileName, GetCheminPieceJointe(repertoirePiecesJointes, pieceJointe.NomDuFichier));
                                }
                            }
                            break;
                        }
                        catch (Exception)
                        {
                            try
                            {
                                System.IO.File.Delete(file.LocalFileName);
                            }
                            catch (Exception)
                            {
                            }
                            throw;
                        }
                    }
                }

                // Insert and SaveChanges both run on the shared context, so the record exists only
                // once both succeed.
                var context = Context;
#pragma warning disable CA1031 // On ne doit pas intercepter les types d'exception généraux
                try
                {
                    pieceJointe = context.Insert(pieceJointe, true);
                    context.SaveChanges();

                    // A success log is written only when the service implements
                    // ISupportUtilisateursService and the first User-Agent product is named
                    // "DalrozoMobile".
                    if (Service is Dalrozo.Data.Services.Configuration.ISupportUtilisateursService serviceUtilisateur && Request.Headers.UserAgent?.FirstOrDefault()?.Product?.Name == "DalrozoMobile")
                    {
                        AddMobileLog(context, pieceJointe, EntityState.Added, MobileLogStatus.Success, serviceUtilisateur.UtilisateursService, typeof(PieceJointe).Name);
                    }
                }
                catch (Exception)
                {
                    // The error log needs only the service capability; unlike the success log, it
                    // does not check the User-Agent.
                    if (Service is Dalrozo.Data.Services.Configuration.ISupportUtilisateursService serviceUtilisateur)
                    {
                        AddMobileLog(context, pieceJointe, EntityState.Added, MobileLogStatus.Error, serviceUtilisateur.UtilisateursService, typeof(PieceJointe).Name);
                    }
                    try
                    {
                        // The file already moved into the directory is removed so that no file is
                        // left without a record. Delete errors are swallowed so the save exception
                        // is the one rethrown.
                        System.IO.File.Delete(GetCheminPieceJointe(repertoirePiecesJointes, pieceJointe.NomDuFichier));
                    }
                    catch (Exception)
                    {
                    }
                    throw;
                }
                // The response is built from the entity returned by Insert, not from the instance
                // filled in from the form.
                return CreatePostResponse(pieceJointe);
            });
        }
    }
}
