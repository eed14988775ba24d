/*
 * OData format that can only write, and only synchronously: CreateOutputContext returns a
 * CsvOutputContext over the message stream, which supplies CsvWriter instances for resources and
 * resource sets. Every reading, payload-detection and asynchronous entry point throws
 * NotSupportedException, so a request body or an async write routed to this format fails.
 * CsvMediaTypeResolver pairs it with the text/csv media type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.OData;
using Microsoft.OData.Edm;

namespace Dalrozo.Data.SelfHosting.Formatters
{
    public class CsvFormat: ODataFormat
    {
        public override ODataOutputContext CreateOutputContext(ODataMessageInfo messageInfo, ODataMessageWriterSettings messageWriterSettings)
        {
            return new CsvOutputContext(this, messageWriterSettings, messageInfo, synchronous: true);
        }

        public override ODataInputContext CreateInputContext(ODataMessageInfo messageInfo, ODataMessageReaderSettings messageReaderSettings)
        {
            throw new System.NotSupportedException();
        }

        public override Task<ODataInputContext> CreateInputContextAsync(ODataMessageInfo messageInfo, ODataMessageReaderSettings messageReaderSettings)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Async writing is refused too; only the synchronous CreateOutputContext path produces
        /// output.
        /// </summary>
        public override Task<ODataOutputContext> CreateOutputContextAsync(ODataMessageInfo messageInfo, ODataMessageWriterSettings messageWriterSettings)
        {
            throw new System.NotSupportedException();
        }

        public override IEnumerable<ODataPayloadKind> DetectPayloadKind(ODataMessageInfo messageInfo, ODataMessageReaderSettings settings)
        {
            throw new System.NotSupportedException();
        }

        public override Task<IEnumerable<ODataPayloadKind>> DetectPayloadKindAsync(ODataMessageInfo messageInfo, ODataMessageReaderSettings settings)
        {
            throw new System.NotSupportedException();
        }
    }
}
