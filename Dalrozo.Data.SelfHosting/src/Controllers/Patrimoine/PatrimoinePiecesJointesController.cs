/*
 * Receives a multipart upload of an attachment for a patrimoine record. The parts are written to a
 * temporary folder, and the form fields fill a new PieceJointe by reflection. The first file part
 * is moved into the configured attachments directory, under a name with a worked-out extension.
 * The PieceJointe is then inserted, linked to the record named by ObjectId and saved. If the file
 * cannot be moved, the temporary file is deleted; if the save fails, the moved file is deleted.
 * Either way the exception is rethrown.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Controllers.Commun;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Configuration;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
    public class PatrimoinePiecesJointesController : Commun.PiecesJointesController
    {
        public PatrimoinePiecesJointesController(IContext context, IPiecesJointesService piecesJointesService, IConfigurationApplicationService configurationApplicationService, IFilesService filesService, ITextUtil textUtil)
            : base(context, piecesJointesService, configurationApplicationService, filesService, textUtil)
        { }

        [HttpPost]
        [ActionName(DefaultAction)]
        public override Task<HttpResponseMessage> PostPieceJointe()
        {
            // Anything other than a multipart body is refused with 415 before any file is written.
            if (!Request.Content.IsMimeMultipartContent())
            {
                throw new HttpResponseException(HttpStatusCode.UnsupportedMediaType);
            }

            // The final directory comes from application configuration. When it is empty or blank,
            // the request fails with a 500 carrying a localized message.
            var repertoirePiecesJointes = ConfigurationApplicationService.GetValue<String>(ParametreConfigApplication.RepertoirePiecesJointes);

            if (String.IsNullOrWhiteSpace(repertoirePiecesJointes))
            {
                throw new HttpResponseException(
                    new HttpResponseMessage(HttpStatusCode.InternalServerError)
                    {
                        Content = new StringContent(Strings.LeRepertoireDesPiecesJointesNestPasDefini)
                    }
                );
            }

            // MultipartFormDataStreamProvider first writes the uploaded parts to an Attachments
            // folder next to the executing assembly, which is created when missing.
            var repertoirePiecesJointesTemporaire = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Attachments");

            if (!Directory.Exists(repertoirePiecesJointesTemporaire)) { Directory.CreateDirectory(repertoirePiecesJointesTemporaire); }

            var provider = new MultipartFormDataStreamProvider(repertoirePiecesJointesTemporaire);

            return Request.Content.ReadAsMultipartAsync(provider).ContinueWith<HttpResponseMessage>(task =>
            {
                // A cancelled read has no Exception, so it becomes a plain 500; a faulted read
                // rethrows its AggregateException.
                if (task.IsFaulted || task.IsCanceled)
                {
                    if (task.Exception == null)
                    {
                        throw new HttpResponseException(HttpStatusCode.InternalServerError);
                    }

                    throw task.Exception;
                }

                var multipartFormDataStreamProvider = task.Result;
                var pieceJointe = new PieceJointe();

                // Each form field whose name exactly matches a public property of PieceJointe is
                // converted and assigned; other fields are ignored here.
                foreach (var key in multipartFormDataStreamProvider.FormData.AllKeys)
                {
                    var prop = pieceJointe.GetType().GetProperty(key);

                    if (prop != null)
                    {
                        var val = multipartFormDataStreamProvider.FormData[key];
                        var propertyType = prop.PropertyType;
                        Type genericType = null;

                        // For an enum or nullable enum property, the enum type is kept aside so
                        // the value can be converted through the enum's underlying integer type.
                        if (propertyType.IsEnum)
                        {
                            genericType = propertyType;
                        }
                        else if (propertyType.IsNullable())
                        {
                            var underlyingType = Nullable.GetUnderlyingType(propertyType);

                            if (underlyingType.IsEnum)
                            {
                                genericType = underlyingType;
                            }
                        }

                        // Example: an enum field sent as "2" becomes the underlying integer 2, and
                        // Enum.ToObject turns that into the enum member. A non-enum field or a
                        // null value goes straight through Convert.ChangeType to the property
                        // type.
                        prop.SetValue(pieceJointe, genericType == null || val == null ? Convert.ChangeType(val, propertyType) : Enum.ToObject(genericType, Convert.ChangeType(val, Enum.GetUnderlyingType(genericType))));
                    }
                }


                // Without a client-supplied NomDuFichier, the stored name is built from the
                // provider's local file name plus an extension taken from the upload headers or
                // the MIME type.
                if (string.IsNullOrWhiteSpace(pieceJointe.NomDuFichier))
                {
                    foreach (var file in multipartFormDataStreamProvider.FileData)
                    {
                        try
                        {
                            string extension;

                            try
                            {
                                // FileNameStar is preferred over FileName, and quote characters
                                // are stripped before the extension is taken: a quoted photo.jpg
                                // gives ".jpg".
                                extension = Path.GetExtension((string.IsNullOrWhiteSpace(file.Headers.ContentDisposition.FileNameStar) ? file.Headers.ContentDisposition.FileName : file.Headers.ContentDisposition.FileNameStar).Replace("\"", ""));
                                // When the header name has no extension, MimeMapping.GetExtension
                                // is tried on MimeType. Failing that, the text after '/' is used:
                                // "image/png" gives ".png", and a MimeType with no '/' is used
                                // whole, so "pdf" gives ".pdf".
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
                                // Any error while reading the headers, such as a missing
                                // Content-Disposition, falls back to the MIME-type steps alone.
                                extension = MimeMapping.GetExtension(pieceJointe.MimeType);
                                if (string.IsNullOrEmpty(extension))
                                {
                                    extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                }
                            }

                            // The temporary file's base name is reused, so the stored name follows
                            // the provider's generated name rather than anything from the client.
                            pieceJointe.NomDuFichier = string.Format("{0}{1}", Path.GetFileNameWithoutExtension(file.LocalFileName), extension);
                            File.Move(file.LocalFileName, Path.Combine(repertoirePiecesJointes, pieceJointe.NomDuFichier));
                            // Only the first file part is handled; the loop ends once it has been
                            // moved.
                            break;
                        }
                        catch (Exception)
                        {
                            // If naming or moving fails, the temporary file is deleted, ignoring
                            // any error from the delete, and the original exception is rethrown.
                            try
                            {
                                File.Delete(file.LocalFileName);
                            }
                            catch (Exception) { }

                            throw;
                        }
                    }
                }
                else
                {
                    foreach (var file in multipartFormDataStreamProvider.FileData)
                    {
                        try
                        {
                            string extension;

                            try
                            {
                                // The client's name decides the extension first, taking everything
                                // from its last dot: "rapport.v2.pdf" gives ".pdf". Only a name
                                // without a dot falls back to the headers and then to the MIME
                                // type.
                                extension = string.Empty;
                                if (pieceJointe.NomDuFichier.Contains(".")) { extension = pieceJointe.NomDuFichier.Substring(pieceJointe.NomDuFichier.LastIndexOf('.')); }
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
                                // If reading the headers throws, the same steps are retried
                                // without them. A further error leaves only the text after '/' in
                                // MimeType.
                                try
                                {
                                    extension = string.Empty;
                                    if (pieceJointe.NomDuFichier.Contains(".")) { extension = pieceJointe.NomDuFichier.Substring(pieceJointe.NomDuFichier.LastIndexOf('.')); }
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
                                    extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                }
                            }

                            // GetFileNameWithoutExtension also drops any directory part of the
                            // client's name, so "docs/rapport.pdf" is stored as "rapport.pdf"
                            // inside the attachments directory.
                            pieceJointe.NomDuFichier = string.Format("{0}{1}", Path.GetFileNameWithoutExtension(pieceJointe.NomDuFichier), extension);
                            try
                            {
                                // If the move throws an IOException and the temporary file is
                                // still present, it is moved again under its generated base name
                                // plus the extension. If the file is gone, nothing more is done
                                // and the name stays as set.
                                File.Move(file.LocalFileName, Path.Combine(repertoirePiecesJointes, pieceJointe.NomDuFichier));
                            }
                            catch (IOException)
                            {
                                if (File.Exists(file.LocalFileName))
                                {
                                    pieceJointe.NomDuFichier = string.Format("{0}{1}", Path.GetFileNameWithoutExtension(file.LocalFileName), extension);
                                    File.Move(file.LocalFileName, Path.Combine(repertoirePiecesJointes, pieceJointe.NomDuFichier));
                                }
                            }

                            break;
                        }
                        catch (Exception)
                        {
                            try
                            {
                                File.Delete(file.LocalFileName);
                            }
                            catch (Exception) { }

                            throw;
                        }
                    }
                }

                var context = Context;

                try
                {
                    pieceJointe = context.Insert(pieceJointe, true);
                    // The link uses the inserted entity and the integer from the ObjectId form
                    // field, and one SaveChanges stores both.
                    Service.LinkPatrimoine(pieceJointe, GetObjectId(multipartFormDataStreamProvider.FormData));
                    context.SaveChanges();

                    // A success entry is logged only when the service exposes a users service and
                    // the first User-Agent product is named DalrozoMobile. The error path below
                    // checks only the service.
                    if (Service is ISupportUtilisateursService && Request.Headers.UserAgent?.FirstOrDefault()?.Product.Name == "DalrozoMobile")
                        this.AddMobileLog(context, pieceJointe, EntityState.Added, MobileLogStatus.Success, ((ISupportUtilisateursService)Service).UtilisateursService, nameof(Models.Patrimoine.Patrimoine));
                }
                catch (Exception)
                {
                    var safe = Service as ISupportUtilisateursService;
                    if (safe != null)
                        this.AddMobileLog(context, pieceJointe, EntityState.Added, MobileLogStatus.Error, ((ISupportUtilisateursService)Service).UtilisateursService, nameof(Models.Patrimoine.Patrimoine));

                    // The moved file is deleted by its bare file name within the attachments
                    // directory. Any error from this delete is swallowed, so the original
                    // exception is the one rethrown.
                    try { File.Delete(Path.Combine(repertoirePiecesJointes, Path.GetFileName(pieceJointe.NomDuFichier))); }
                    catch (Exception) { }

                    throw;
                }

                return CreatePostResponse(pieceJointe);
            }
            );
        }

        /// <summary>
        /// Reads the owner id from the ObjectId form field. int.Parse throws when the field is
        /// missing or not an integer, and the catch around the call then deletes the moved file.
        /// Because it is virtual, a derived controller can take the id from elsewhere.
        /// </summary>
        protected virtual Int32 GetObjectId(NameValueCollection formData)
        {
            return int.Parse(formData["ObjectId"]);
        }
    }

}
