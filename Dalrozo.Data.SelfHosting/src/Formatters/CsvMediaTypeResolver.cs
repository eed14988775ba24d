/*
 * Single shared resolver that puts a text/csv format, backed by one CsvFormat, in front of the
 * standard formats for single resources and resource sets. The private constructor forces callers,
 * MixResolver among them, through GetInstance.
 */
using System.Linq;
using System.Collections.Generic;
using Microsoft.OData;

namespace Dalrozo.Data.SelfHosting.Formatters
{
    public class CsvMediaTypeResolver : ODataMediaTypeResolver
    {
        private static readonly CsvMediaTypeResolver instance = new CsvMediaTypeResolver();

        private readonly ODataMediaTypeFormat[] mediaTypeFormats = new ODataMediaTypeFormat[]
        {
            new ODataMediaTypeFormat(new ODataMediaType("text", "csv"), format: new CsvFormat())
        };

        private CsvMediaTypeResolver()
        {
        }

        public static CsvMediaTypeResolver GetInstance()
        {
            return CsvMediaTypeResolver.instance;
        }

        public override IEnumerable<ODataMediaTypeFormat> GetMediaTypeFormats(ODataPayloadKind payloadKind)
        {
            if (payloadKind == ODataPayloadKind.Resource || payloadKind == ODataPayloadKind.ResourceSet)
            {
                // CSV comes first in the sequence; other payload kinds, such as the metadata
                // document, get only the base formats.
                return this.mediaTypeFormats.Concat(base.GetMediaTypeFormats(payloadKind));
            }

            return base.GetMediaTypeFormats(payloadKind);
        }
    }
}
