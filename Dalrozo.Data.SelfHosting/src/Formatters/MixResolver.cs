/*
 * For single resources and resource sets it returns the shared CsvMediaTypeResolver's list,
 * text/csv first and then the standard formats; every other payload kind gets the base resolver's
 * formats.
 */
using Microsoft.OData;
using System.Collections.Generic;

namespace Dalrozo.Data.SelfHosting.Formatters
{
    public class MixResolver : ODataMediaTypeResolver
    {
            public override IEnumerable<ODataMediaTypeFormat> GetMediaTypeFormats(ODataPayloadKind payloadKind)
            {
                if (payloadKind == ODataPayloadKind.Resource || payloadKind == ODataPayloadKind.ResourceSet)
                {
                    return CsvMediaTypeResolver.GetInstance().GetMediaTypeFormats(payloadKind);
                }

                return base.GetMediaTypeFormats(payloadKind);
            }
    }
}
