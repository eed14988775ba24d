/*
 * Declares the file-serving calls that the attachment controllers delegate to: HEAD and GET for a
 * file path, plus a download-id variant.
 */
using System;
using System.Net.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Commun
{
    public interface IFilesService : Data.Services.IService
    {
        HttpResponseMessage Head(HttpRequestMessage request, string fileName);

        HttpResponseMessage Get(HttpRequestMessage request, string fileName);

        HttpResponseMessage GetDalrozoDb(HttpRequestMessage request, string fileName, Guid downloadId);
    }
}
