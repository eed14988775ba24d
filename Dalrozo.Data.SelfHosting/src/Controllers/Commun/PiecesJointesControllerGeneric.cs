/*
 * Takes a multipart upload that carries an attachment for an entity of type T and stores it. It
 * fills a PieceJointe from the form fields by reflection and moves the first uploaded file into
 * the configured attachments directory under a derived name. It then inserts the record, links it
 * to the object whose id the form gives, and saves. The provider first writes uploaded files to an
 * "Attachments" folder beside the executing assembly. If anything fails after the move, the moved
 * file is deleted and the error rethrown. Every destination path passes through CheminPieceJointe.
 * Derived classes may override GetObjectId.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Configuration;
using System;
using System.Collections.Specialized;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Commun
{
    /// <summary>
    /// T is handed to Service.Link&lt;T&gt;, and its type name labels the mobile log entries.
    /// </summary>
    public abstract class PiecesJointesControllerGeneric<T> : PiecesJointesController where T : BonEntity
    {
        public PiecesJointesControllerGeneric(IContext context, IPiecesJointesService piecesJointesService,
                                              IConfigurationApplicationService configurationApplicationService,
                                              IFilesService filesService, ITextUtil textUtil)
            : base(context, piecesJointesService, configurationApplicationService, filesService, textUtil)
        {
        }

        [HttpPost]
        [ActionName("Default")]
        public override System.Threading.Tasks.Task<HttpResponseMessage> PostPieceJointe()
        {
            // Check if the request contains multipart/form-data.
            if (!Request.Content.IsMimeMultipartContent())
            {
                // Non-multipart requests are rejected before anything is read or written to disk.
                throw new HttpResponseException(HttpStatusCode.UnsupportedMediaType);
            }

            // The final destination comes from application configuration. It is checked before the
            // body is read, so no temporary file is created when it is missing.
            string repertoirePiecesJointes = ConfigurationApplicationService.GetValue<string>(ParametreConfigApplication.RepertoirePiecesJointes);
            if (string.IsNullOrWhiteSpace(repertoirePiecesJointes))
            {
                throw new HttpResponseException(new HttpResponseMessage(HttpStatusCode.InternalServerError) { Content = new StringContent(Strings.LeRepertoireDesPiecesJointesNestPasDefini) });
            }

            // This is only a staging folder. MultipartFormDataStreamProvider writes each file part
            // here under a generated name, and the code below moves the file out.
            var rootDirectory = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Attachments");
            if (!Directory.Exists(rootDirectory))
            {
                Directory.CreateDirectory(rootDirectory);
            }

            var provider = new MultipartFormDataStreamProvider(rootDirectory);

            // The continuation runs once the whole body has been read and every file part has been
            // written to the staging folder.
            return Request.Content.ReadAsMultipartAsync(provider)
                .ContinueWith(t =>
                {
                    // A faulted read rethrows its AggregateException. A cancelled read has no
                    // exception, so it becomes a plain 500.
                    if (t.IsFaulted || t.IsCanceled)
                    {
                        if (t.Exception == null)
                        {
                            throw new HttpResponseException(HttpStatusCode.InternalServerError);
                        }

                        throw t.Exception;
                    }

                    var pJState = t.Result;
                    var pieceJointe = new PieceJointe();
                    // Each form key that matches a public property name of PieceJointe is copied,
                    // and unknown keys are ignored. GetProperty is case-sensitive here, so
                    // "nomdufichier" would not match NomDuFichier.
                    foreach (var key in pJState.FormData.AllKeys)
                    {
                        var pi = pieceJointe.GetType().GetProperty(key);
                        if (pi != null)
                        {
                            string valeurStr = pJState.FormData[key];
                            var propType = pi.PropertyType;
                            Type enumType = null;
                            // Enum properties, including nullable enums, are detected so that
                            // their numeric form values can be converted.
                            if (propType.IsEnum)
                            {
                                enumType = propType;
                            }
                            else if (propType.IsNullable())
                            {
                                var underlyingType = Nullable.GetUnderlyingType(propType);
                                if (underlyingType.IsEnum)
                                {
                                    enumType = underlyingType;
                                }
                            }

                            // Enum values must arrive as numbers. For example, "2" is converted to
                            // the enum's underlying type and then wrapped by Enum.ToObject. Other
                            // values go through Convert.ChangeType, so "12" for an int property
                            // becomes 12. A malformed value throws here and faults the returned
                            // task.
                            pi.SetValue(pieceJointe, enumType != null && valeurStr != null ? Enum.ToObject(enumType, Convert.ChangeType(valeurStr, Enum.GetUnderlyingType(enumType))) : Convert.ChangeType(valeurStr, propType), null);
                        }
                    }

                    // With no client-supplied name, the stored name is built from the staging file
                    // name plus an extension.
                    if (string.IsNullOrWhiteSpace(pieceJointe.NomDuFichier))
                    {
                        foreach (MultipartFileData file in pJState.FileData)
                        {
                            try
                            {
                                string extension;
                                try
                                {
                                    // FileNameStar is preferred over FileName, and quotes are
                                    // stripped, so "\"scan.pdf\"" gives ".pdf". If the header is
                                    // missing and this throws, the catch below applies the same
                                    // MIME-based fallback.
                                    extension = Path.GetExtension((string.IsNullOrWhiteSpace(file.Headers.ContentDisposition.FileNameStar)
                                                                       ? file.Headers.ContentDisposition.FileName
                                                                       : file.Headers.ContentDisposition.FileNameStar)
                                                                      .Replace("\"", ""));
                                    // The fallback order is the MIME mapping, then the MIME
                                    // subtype itself. For example, "image/png" with no mapping
                                    // gives ".png".
                                    if (string.IsNullOrEmpty(extension))
                                    {
                                        //Arrive avec Web handler générique
                                        extension = MimeMapping.GetExtension(pieceJointe.MimeType);
                                        if (string.IsNullOrEmpty(extension))
                                        {
                                            extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    //Arrive avec Web handler générique
                                    extension = MimeMapping.GetExtension(pieceJointe.MimeType);
                                    if (string.IsNullOrEmpty(extension))
                                    {
                                        extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                    }
                                }
                                // For example, a staging file "BodyPart_abc" with ".pdf" becomes
                                // "BodyPart_abc.pdf". Only the staging name's stem is used, never
                                // the client's name.
                                pieceJointe.NomDuFichier = $"{Path.GetFileNameWithoutExtension(file.LocalFileName)}{extension}";

                                // Move the file and rename it.
                                File.Move(file.LocalFileName, CheminPieceJointe(repertoirePiecesJointes, pieceJointe.NomDuFichier));

                                // Only process the first file.
                                break;
                            }
                            catch (Exception)
                            {
                                // Delete the downloaded local file.
                                try
                                {
                                    // Deletion errors are swallowed so that the original exception
                                    // is the one rethrown.
                                    File.Delete(file.LocalFileName);
                                }
                                catch (Exception)
                                {
                                }

                                // Rethrowing faults the task, so no record is inserted.
                                throw;
                            }
                        }
                    }
                    else
                    {
                        // A client-supplied name is kept, and only its extension is ensured.
                        foreach (MultipartFileData file in pJState.FileData)
                        {
                            try
                            {
                                string extension;
                                try
                                {
                                    extension = string.Empty;
                                    if (pieceJointe.NomDuFichier.Contains("."))
                                    {
                                        // The name's own extension comes first: "rapport.v2.pdf"
                                        // gives ".pdf". A trailing dot, as in "a.", yields "." and
                                        // stops the fallbacks.
                                        extension = pieceJointe.NomDuFichier.Substring(pieceJointe.NomDuFichier.LastIndexOf('.'));
                                    }
                                    if (string.IsNullOrEmpty(extension))
                                    {
                                        // Only when the name has no extension are the upload
                                        // headers consulted.
                                        extension = Path.GetExtension((string.IsNullOrWhiteSpace(file.Headers.ContentDisposition.FileNameStar)
                                                                       ? file.Headers.ContentDisposition.FileName
                                                                       : file.Headers.ContentDisposition.FileNameStar)
                                                                      .Replace("\"", ""));
                                    }
                                    // The MIME-based fallback is the last step, as in the unnamed
                                    // branch.
                                    if (string.IsNullOrEmpty(extension))
                                    {
                                        //Arrive avec Web handler générique
                                        extension = MimeMapping.GetExtension(pieceJointe.MimeType);
                                        if (string.IsNullOrEmpty(extension))
                                        {
                                            extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    try
                                    {
                                        // If header access threw, the steps are retried without
                                        // the headers.
                                        extension = string.Empty;
                                        if (pieceJointe.NomDuFichier.Contains("."))
                                        {
                                            extension = pieceJointe.NomDuFichier.Substring(pieceJointe.NomDuFichier.LastIndexOf('.'));
                                        }
                                        if (string.IsNullOrEmpty(extension))
                                        {

                                            //Arrive avec Web handler générique
                                            extension = MimeMapping.GetExtension(pieceJointe.MimeType);
                                            if (string.IsNullOrEmpty(extension))
                                            {
                                                extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // This is the last resort. If MimeType is null, this
                                        // throws too, and the outer catch deletes the staging file
                                        // and rethrows.
                                        extension = "." + pieceJointe.MimeType.Substring(pieceJointe.MimeType.IndexOf('/') + 1);
                                    }
                                }

                                // Path.GetFileNameWithoutExtension also drops any directory part.
                                // For example, "rapport" with ".png" becomes "rapport.png".
                                pieceJointe.NomDuFichier = $"{Path.GetFileNameWithoutExtension(pieceJointe.NomDuFichier)}{extension}";

                                // Move the file and rename it.
                                try
                                {
                                    // CheminPieceJointe's BadRequest is not an IOException, so it
                                    // reaches the outer catch rather than the retry below.
                                    File.Move(file.LocalFileName, CheminPieceJointe(repertoirePiecesJointes, pieceJointe.NomDuFichier));
                                }
                                catch (IOException)
                                {
                                    // IO Exception if file exists
                                    if (File.Exists(file.LocalFileName))
                                    {
                                        // When the destination already exists, the staging stem
                                        // replaces the client's name, so the existing file is left
                                        // in place.
                                        pieceJointe.NomDuFichier = $"{Path.GetFileNameWithoutExtension(file.LocalFileName)}{extension}";
                                        File.Move(file.LocalFileName, CheminPieceJointe(repertoirePiecesJointes, pieceJointe.NomDuFichier));
                                    }
                                }

                                // Only the first file part is stored. Later parts stay in the
                                // staging folder.
                                break;
                            }
                            catch (Exception)
                            {
                                // Delete the downloaded local file.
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

                    var context = this.Context;

                    try
                    {
                        // The record is inserted first. Link then attaches it to the target
                        // object, and a single SaveChanges persists both.
                        pieceJointe = context.Insert(pieceJointe, true);
                        // GetObjectId throws on a missing or non-numeric id. That lands in the
                        // catch below, which removes the stored file.
                        this.Service.Link<T>(pieceJointe, this.GetObjectId(pJState.FormData));
                        context.SaveChanges();
                        // The success log is written only for services that track users and for
                        // requests whose User-Agent product is "DalrozoMobile".
                        if (Service is ISupportUtilisateursService sUU && Request.Headers.UserAgent?.FirstOrDefault()?.Product?.Name == "DalrozoMobile")
                        {
                            this.AddMobileLog(context, pieceJointe, EntityState.Added, MobileLogStatus.OK, sUU.UtilisateursService, typeof(T).Name);
                        }
                    }
                    catch (Exception)
                    {
                        // The error log, unlike the success log, does not check the User-Agent.
                        if (Service is ISupportUtilisateursService sUU)
                        {
                            this.AddMobileLog(context, pieceJointe, EntityState.Added, MobileLogStatus.Error, sUU.UtilisateursService, typeof(T).Name);
                        }
                        try
                        {
                            // This removes the already-moved file so that no file remains without
                            // a database record. Deletion errors are ignored and the original
                            // error is rethrown.
                            File.Delete(CheminPieceJointe(repertoirePiecesJointes, pieceJointe.NomDuFichier));
                        }
                        catch (Exception) { }
                        throw;
                    }

                    // This runs only when the insert, the link and the save all succeeded.
                    return this.CreatePostResponse(pieceJointe);
                });
        }

        /// <summary>
        /// By default the id is read from the "ObjectId" form field. int.Parse throws on a null or
        /// non-numeric value.
        /// </summary>
        protected virtual int GetObjectId(NameValueCollection formData)
        {
            return int.Parse(formData["ObjectId"]);
        }

        /// <summary>
        /// Every destination path is validated here before use.
        /// </summary>
        private static string CheminPieceJointe(string repertoire, string nomDuFichier)
        {
            // This rejects empty names, names with invalid file-name characters, names carrying
            // any directory part (such as "..\\x.pdf", where GetFileName differs), and names made
            // only of dots, such as "..".
            if (string.IsNullOrEmpty(nomDuFichier)
                || nomDuFichier.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
                || Path.GetFileName(nomDuFichier) != nomDuFichier
                || nomDuFichier.Trim('.').Length == 0)
            {
                // A rejected name gives 400 and fails the upload.
                throw new HttpResponseException(HttpStatusCode.BadRequest);
            }

            return Path.Combine(repertoire, nomDuFichier);
        }
    }
}
