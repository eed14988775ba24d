/*
 * Turns a MIME type into a file extension through a fixed lookup table. GetExtension removes any
 * parameters and surrounding spaces from the type, then looks up the bare type in that table.
 */
using System;
using System.Collections.Generic;

namespace Dalrozo.Data.SelfHosting.Controllers
{
    /// <summary>
    /// File extension of a MIME type, for attachments posted without an extension in their name.
    /// </summary>
    public static class MimeMapping
    {
        /// <summary>
        /// Keys are matched ignoring case, so "Image/PNG" finds ".png". Several types share one
        /// extension (application/zip and application/x-zip-compressed give ".zip", image/jpeg and
        /// image/pjpeg give ".jpg"), so the table only maps from type to extension.
        /// </summary>
        private static readonly IDictionary<string, string> Extensions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "application/msword", ".doc" },
            { "application/octet-stream", ".bin" },
            { "application/pdf", ".pdf" },
            { "application/rtf", ".rtf" },
            { "application/vnd.ms-excel", ".xls" },
            { "application/vnd.ms-powerpoint", ".ppt" },
            { "application/vnd.oasis.opendocument.presentation", ".odp" },
            { "application/vnd.oasis.opendocument.spreadsheet", ".ods" },
            { "application/vnd.oasis.opendocument.text", ".odt" },
            { "application/vnd.openxmlformats-officedocument.presentationml.presentation", ".pptx" },
            { "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ".xlsx" },
            { "application/vnd.openxmlformats-officedocument.wordprocessingml.document", ".docx" },
            { "application/json", ".json" },
            { "application/xml", ".xml" },
            { "application/x-7z-compressed", ".7z" },
            { "application/x-rar-compressed", ".rar" },
            { "application/x-zip-compressed", ".zip" },
            { "application/zip", ".zip" },
            { "audio/aac", ".aac" },
            { "audio/mp4", ".m4a" },
            { "audio/mpeg", ".mp3" },
            { "audio/ogg", ".ogg" },
            { "audio/wav", ".wav" },
            { "audio/x-wav", ".wav" },
            { "image/bmp", ".bmp" },
            { "image/gif", ".gif" },
            { "image/heic", ".heic" },
            { "image/jpeg", ".jpg" },
            { "image/pjpeg", ".jpg" },
            { "image/png", ".png" },
            { "image/svg+xml", ".svg" },
            { "image/tiff", ".tif" },
            { "image/webp", ".webp" },
            { "text/csv", ".csv" },
            { "text/html", ".html" },
            { "text/plain", ".txt" },
            { "text/xml", ".xml" },
            { "video/3gpp", ".3gp" },
            { "video/mp4", ".mp4" },
            { "video/mpeg", ".mpg" },
            { "video/quicktime", ".mov" },
            { "video/x-msvideo", ".avi" },
        };

        /// <summary>
        /// Extension, dot included, of the MIME type (parameters such as "; charset=" ignored);
        /// null for a type not listed.
        /// </summary>
        public static string GetExtension(this string mimeType)
        {
            // A null, empty or whitespace-only type returns null here, before IndexOf would be
            // called on a null string.
            if (string.IsNullOrWhiteSpace(mimeType))
                return null;

            // The parameters start at the first ';'. For example, "text/plain; charset=utf-8" has
            // its ';' at index 10.
            var separator = mimeType.IndexOf(';');
            // Substring(0, 10) keeps "text/plain", and Trim removes spaces around it, so "
            // text/plain ;x" also gives "text/plain".
            var type = (separator < 0 ? mimeType : mimeType.Substring(0, separator)).Trim();

            // A type missing from the table gives null, not the ".bin" listed for
            // application/octet-stream.
            return Extensions.TryGetValue(type, out var extension) ? extension : null;
        }
    }
}
