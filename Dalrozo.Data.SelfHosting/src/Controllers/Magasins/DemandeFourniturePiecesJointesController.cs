/*
 * Receives a multipart upload for a DemandeFourniture attachment and stores it in three stages.
 * First, each file part is buffered into an Attachments folder beside the executing assembly, and
 * form fields are copied onto a new PieceJointe by reflection. Next, the first file part is moved
 * into the configured attachments directory under a computed name. The extension comes from the
 * client's NomDuFichier, the Content-Disposition header or the MIME type, in that order of
 * preference. Finally, the PieceJointe is inserted and linked to the DemandeFourniture whose id is
 * in the ObjectId field. When moving or saving fails, the staged or moved file is deleted before
 * the exception propagates.
 */
using Dalrozo.Data.DTOs.Magasins;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.SelfHosting.Controllers.Commun;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Magasins;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Magasins
{
    public class DemandeFourniturePiecesJointesController : PiecesJointesController
    {
        #region Constructors and destructor

        public DemandeFourniturePiecesJointesController(IContext context,
                                                        IPiecesJointesService piecesJointesService,
                                                        IConfigurationApplicationService configurationApplicationService,
                                                        IFilesService filesService, Data.Services.Commun.ITextUtil textUtil)
            : base(context, piecesJointesService, configurationApplicationService, filesService, textUtil)
        {
        }

        #endregion

        [HttpPost]
        [ActionName("Default")]
        public override Task<HttpResponseMessage> PostPieceJointe()
        {
            // Non-multipart bodies are rejected with 415 before any configuration read or disk
            // access.
            if (!Request.Content.IsMimeMultipartContent())
            {
                throw new HttpResponseException(HttpStatusCode.UnsupportedMediaType);
            }

            // Without a configured destination there is nowhere to move the upload, so the request
            // fails with 500 and a localized message before anything is buffered.
            var repertoirePiecesJointes = ConfigurationApplicationService.GetValue<string>(ParametreConfigApplication.RepertoireDesPiecesJointes);
            if (string.IsNullOrWhiteSpace(repertoirePiecesJointes))
            {
                throw new HttpResponseException(new HttpResponseMessage(HttpStatusCode.InternalServerError)
                {
                    Content = new StringContent(Strings.LeRepertoireDesPiecesJointesNestPasDefini)
                });
            }

            // Staging folder created on demand. MultipartFormDataStreamProvider writes each file
            // part here under a generated local file name.
            var attachmentsDirectoryPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Attachments");
            if (!Directory.Exists(attachmentsDirectoryPath))
            {
                Directory.CreateDirectory(attachmentsDirectoryPath);
            }

            var provider = new MultipartFormDataStreamProvider(attachmentsDirectoryPath);

            // Exceptions thrown inside the continuation fault the returned task rather than
            // escaping synchronously from the action.
            return Request.Content.ReadAsMultipartAsync(provider).ContinueWith(t =>
            {
                // A canceled task carries no Exception, hence the plain 500; a faulted one
                // rethrows its AggregateException.
                if (t.IsFaulted || t.IsCanceled)
                {
                    if (t.Exception == null)
                    {
                        throw new HttpResponseException(HttpStatusCode.InternalServerError);
                    }

                    throw t.Exception;
                }

                var multiPartFormDataStreamProvider = t.Result;

                var pieceJointe = new PieceJointe();
                // Each form key that matches a public property name of PieceJointe is converted
                // and assigned; keys without a matching property are ignored.
                foreach (var key in multiPartFormDataStreamProvider.FormData.AllKeys)
                {
                    var propertyInfo = pieceJointe.GetType().GetProperty(key);
                    if (propertyInfo != null)
                    {
                        var data = multiPartFormDataStreamProvider.FormData[key];
                        var fieldType = propertyInfo.PropertyType;
                        Type enumType = null;
                        // Enum properties, nullable or not, are filled through the enum's
                        // underlying type: a field value of "2" becomes the member whose numeric
                        // value is 2.
                        if (fieldType.IsEnum)
                        {
                            enumType = fieldType;
                        }
                        else if (fieldType.IsNullable())
                        {
                            var baseType = Nullable.GetUnderlyingType(fieldType);
                            if (baseType.IsEnum)
                            {
                                enumType = baseType;
                            }
                        }

                        propertyInfo.SetValue(pieceJointe,
                            enumType == null || data == null
                                ? Convert.ChangeType(data, fieldType)
                                : Enum.ToObject(enumType, Convert.ChangeType(data, Enum.GetUnderlyingType(enumType))));
                    }
                }

                // With no client-supplied name, the stored name is the staging file's generated
                // name plus an extension derived below.
                if (string.IsNullOrWhiteSpace(pieceJointe.NomDuFichier))
                {
                    foreach (var file in multiPartFormDataStreamProvider.FileData)
                    {
                        try
                        {
                            string extension;
                            try
                            {
                                // FileNameStar is preferred over FileName, with quotes stripped: a
                                // header filename of "photo.JPG" in quotes yields ".JPG".
                                extension = Path.GetExtension((string.IsNullOrWhiteSpace(file.Headers.ContentDisposition.FileNameStar) ? file.Headers.ContentDisposition.FileName : file.Headers.ContentDisposition.FileNameStar).Replace("\"", ""));
                                if (string.IsNullOrEmpty(extension))
                                {
                                    // When the header gives no extension, the MIME type's
                                    // GetExtension is tried. Failing that, the text after the
                                    // slash is used, so "image/png" gives ".png". A type with no
                                    // slash, such as "pdf", gives ".pdf" because IndexOf returns
                                    // -1 and Substring(0) keeps the whole string.
                                    extension = pieceJointe.MimeType.GetExtension();
                                    if (string.IsNullOrEmpty(extension))
                                    {

                                        extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // Any exception while reading the header, such as a null
                                // Content-Disposition, falls back to the same MIME-type lookup.
                                extension = pieceJointe.MimeType.GetExtension();
                                if (string.IsNullOrEmpty(extension))
                                {
                                    extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                }
                            }
                            pieceJointe.NomDuFichier = string.Format("{0}{1}", Path.GetFileNameWithoutExtension(file.LocalFileName), extension);

                            // Only the first file part is moved; break ends the loop once it
                            // succeeds. A bad name rejected by GetCheminPieceJointe lands in the
                            // catch below.
                            File.Move(file.LocalFileName, GetCheminPieceJointe(repertoirePiecesJointes, pieceJointe.NomDuFichier));
                            break;
                        }
                        catch (Exception) //Si une exception est levée, on supprime le fichier téléchargé.
                        {
                            // Any failure for this part deletes the staged copy, ignoring delete
                            // errors, then rethrows so the whole request fails.
                            try
                            {
                                File.Delete(file.LocalFileName);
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
                    foreach (var file in multiPartFormDataStreamProvider.FileData)
                    {
                        try
                        {
                            string extension;
                            try
                            {
                                extension = string.Empty;
                                // A client name supplies its own extension from the last dot, so
                                // "rapport.v2.pdf" gives ".pdf". The header and MIME type are
                                // consulted only when the name has no dot.
                                if (pieceJointe.NomDuFichier.Contains("."))
                                {
                                    extension = pieceJointe.NomDuFichier.Substring(pieceJointe.NomDuFichier.LastIndexOf('.'));
                                }
                                if (string.IsNullOrEmpty(extension))
                                {
                                    extension = Path.GetExtension((string.IsNullOrWhiteSpace(file.Headers.ContentDisposition.FileNameStar) ? file.Headers.ContentDisposition.FileName : file.Headers.ContentDisposition.FileNameStar).Replace("\"", ""));
                                    if (string.IsNullOrEmpty(extension))
                                    {
                                        extension = pieceJointe.MimeType.GetExtension();
                                        if (string.IsNullOrEmpty(extension))
                                        {

                                            extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                try
                                {
                                    // If the first attempt throws, the lookup is repeated without
                                    // the header step. If that throws too, only the MIME subtype
                                    // is used.
                                    extension = string.Empty;
                                    if (pieceJointe.NomDuFichier.Contains("."))
                                    {
                                        extension = pieceJointe.NomDuFichier.Substring(pieceJointe.NomDuFichier.LastIndexOf('.'));
                                    }
                                    if (string.IsNullOrEmpty(extension))
                                    {
                                        extension = pieceJointe.MimeType.GetExtension();
                                        if (string.IsNullOrEmpty(extension))
                                        {
                                            extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                }
                            }
                            // The client's base name is kept and joined to the chosen extension.
                            // For example, "notes" with a header filename of "a.txt" becomes
                            // "notes.txt", and "rapport.v2.pdf" stays unchanged.
                            pieceJointe.NomDuFichier = string.Format("{0}{1}", Path.GetFileNameWithoutExtension(pieceJointe.NomDuFichier), extension);
                            var cheminPieceJointe = GetCheminPieceJointe(repertoirePiecesJointes, pieceJointe.NomDuFichier);
                            // File.Move does not overwrite. If the target already exists, the
                            // IOException is absorbed and the upload is saved under another name.
                            try
                            {
                                File.Move(file.LocalFileName, cheminPieceJointe);
                            }
                            catch (IOException)
                            {
                                // Any IO failure falls back to the unique buffered name, so
                                // the upload is still saved.
                                if (File.Exists(file.LocalFileName))
                                {
                                    pieceJointe.NomDuFichier = string.Format("{0}{1}", Path.GetFileNameWithoutExtension(file.LocalFileName), extension);
                                    File.Move(file.LocalFileName, GetCheminPieceJointe(repertoirePiecesJointes, pieceJointe.NomDuFichier));
                                }

                            }
                            // As in the branch above, only the first file part is processed.
                            break;
                        }
                        catch (Exception) //Si une exception est levée, on supprime le fichier téléchargé.
                        {
                            try
                            {
                                File.Delete(file.LocalFileName);
                            }
                            catch (Exception)
                            {
                            }

                            throw;
                        }
                    }
                }
                var context = Context;
                try
                {

                    // Insert, link and SaveChanges share one try, so a failure in any of them
                    // triggers the error log and removes the already-moved file.
                    pieceJointe = context.Insert(pieceJointe, true);
                    Service.LinkDemandeFourniture(pieceJointe, GetObjectId(multiPartFormDataStreamProvider.FormData));
                    context.SaveChanges();

                    // On success, a log is written only for requests whose user agent product is
                    // DalrozoMobile. Errors are logged for every client.
                    if (Service is ISupportUtilisateursService svc && Request.Headers.UserAgent?.FirstOrDefault()?.Product.Name == "DalrozoMobile")
                    {
                        AddMobileLog(context, pieceJointe, EntityState.Added, MobileLogStatus.Success, svc.UtilisateursService, nameof(DemandeFourniture));
                    }
                }
                catch (Exception)
                {
                    // Errors are logged for any client, unlike successes. The moved file is then
                    // deleted, leaving no stored file for a row that was not saved.
                    if (Service is ISupportUtilisateursService svc)
                    {
                        AddMobileLog(context, pieceJointe, EntityState.Added, MobileLogStatus.Error, svc.UtilisateursService, nameof(DemandeFourniture));
                    }

                    try
                    {
                        File.Delete(GetCheminPieceJointe(repertoirePiecesJointes, pieceJointe.NomDuFichier));
                    }
                    catch (Exception)
                    {

                    }
                    throw;
                }

                // The response is built from the PieceJointe entity itself, not from a DTO.
                return CreatePostResponse(pieceJointe);
            });
        }

        /// <summary>
        /// Overridable so a subclass can read the owning id differently. int.Parse throws on a
        /// missing or non-numeric ObjectId, and because it is called inside the save try, that
        /// failure is logged and the file deleted.
        /// </summary>
        protected virtual int GetObjectId(NameValueCollection formData)
        {
            return int.Parse(formData["ObjectId"]);
        }

        /// <summary>
        /// Validates the final path. Empty names, "." and "..", and any character from
        /// GetInvalidFileNameChars, such as path separators, are rejected with 400. A name that
        /// passes can only address a file directly inside repertoire.
        /// </summary>
        private static string GetCheminPieceJointe(string repertoire, string nomDuFichier)
        {
            if (string.IsNullOrEmpty(nomDuFichier)
                || nomDuFichier.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
                || nomDuFichier == "."
                || nomDuFichier == "..")
            {
                throw new HttpResponseException(HttpStatusCode.BadRequest);
            }

            return Path.Combine(repertoire, nomDuFichier);
        }
    }
}
