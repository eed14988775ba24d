/*
 * Wraps the OData message stream in a StreamWriter exposed as Writer, and hands out a CsvWriter
 * bound to this context and the entity type for both single resources and resource sets.
 */
using System.IO;
using Microsoft.OData;
using Microsoft.OData.Edm;

namespace Dalrozo.Data.SelfHosting.Formatters
{
    internal sealed class CsvOutputContext : ODataOutputContext
    {
        private Stream stream;

        public CsvOutputContext(ODataFormat format, ODataMessageWriterSettings settings, ODataMessageInfo messageInfo, bool synchronous)
            : base(format, messageInfo, settings)
        {
            this.stream = messageInfo.MessageStream;
            // A StreamWriter built this way writes UTF-8 without a byte order mark.
            this.Writer = new StreamWriter(this.stream);
        }

        public TextWriter Writer { get; private set; }
        
        public override ODataWriter CreateODataResourceWriter(IEdmNavigationSource navigationSource, IEdmStructuredType entityType)
        {
            return new CsvWriter(this, entityType);
        }

        public override ODataWriter CreateODataResourceSetWriter(IEdmEntitySetBase entitySet, IEdmStructuredType entityType)
        {
            return new CsvWriter(this, entityType);
        }

        public void Flush()
        {
            // Flushes the stream only; text still held in Writer's buffer reaches the stream when
            // Writer is flushed or disposed.
            this.stream.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Writer is disposed before the stream so its buffered text is written out
                    // while the stream is still open; the finally block nulls both, so a second
                    // Dispose skips them.
                    if (this.Writer != null)
                    {
                        this.Writer.Dispose();
                    }

                    if (this.stream != null)
                    {
                        this.stream.Dispose();
                    }
                }
                finally
                {
                    this.Writer = null;
                    this.stream = null;
                }                
            }

            base.Dispose(disposing);
        }
    }
}
