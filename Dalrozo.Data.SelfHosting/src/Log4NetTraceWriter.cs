/*
 * Forwards Web API trace records to the log4net logger "DalrozoWeb.Trace", reached through the Log
 * inherited from LogManager. Trace checks the level against the logger, lets the caller fill a
 * TraceRecord, turns it into one line with Format and writes that line at the matching level with
 * the record's exception.
 */
using Dalrozo.Data.Services;
using System;
using System.Net.Http;
using System.Text;
using System.Web.Http.Tracing;

namespace Dalrozo.Data.SelfHosting
{
    /// <summary>
    /// Écrit les traces de Web API dans log4net, sous le logger "DalrozoWeb.Trace" : sa
    /// configuration (niveau, appenders) décide de ce qui est écrit.
    /// </summary>
    public class Log4NetTraceWriter : LogManager, IDalrozoWebTraceWriter
    {
        public Log4NetTraceWriter()
            : base("DalrozoWeb.Trace")
        {
        }

        public void Trace(HttpRequestMessage request, string category, TraceLevel level, Action<TraceRecord> traceAction)
        {
            // The record is filled only when log4net writes that level, since Web API traces
            // every step of every request.
            if (traceAction == null || !IsEnabled(level))
                return;

            TraceRecord record = new TraceRecord(request, category, level);
            // The callback fills Kind, Operator, Operation, Status, Message and Exception, so
            // Format must run after it.
            traceAction(record);

            string message = Format(record);
            // TraceLevel.Off is not a case here, and IsEnabled returns false for it, so it never
            // reaches this switch.
            switch (level)
            {
                case TraceLevel.Debug:
                    Log.Debug(message, record.Exception);
                    break;
                case TraceLevel.Info:
                    Log.Info(message, record.Exception);
                    break;
                case TraceLevel.Warn:
                    Log.Warn(message, record.Exception);
                    break;
                case TraceLevel.Error:
                    Log.Error(message, record.Exception);
                    break;
                case TraceLevel.Fatal:
                    Log.Fatal(message, record.Exception);
                    break;
            }
        }

        private bool IsEnabled(TraceLevel level)
        {
            // This switch must list the same levels as the one in Trace: a level missing here is
            // never written, and a level missing there is filled but dropped.
            switch (level)
            {
                case TraceLevel.Debug: return Log.IsDebugEnabled;
                case TraceLevel.Info: return Log.IsInfoEnabled;
                case TraceLevel.Warn: return Log.IsWarnEnabled;
                case TraceLevel.Error: return Log.IsErrorEnabled;
                case TraceLevel.Fatal: return Log.IsFatalEnabled;
                default: return false;
            }
        }

        /// <summary>
        /// For example "[End] GET http://localhost:8081/api/Licence/GetLicence System.Web.Http.Action
        /// LicenceController.GetLicence 200 OK: ...".
        /// </summary>
        private static string Format(TraceRecord record)
        {
            StringBuilder message = new StringBuilder();
            message.Append('[').Append(record.Kind).Append(']');
            // Traces without a request leave out the method and the URI.
            if (record.Request != null)
                message.Append(' ').Append(record.Request.Method).Append(' ').Append(record.Request.RequestUri);
            message.Append(' ').Append(record.Category);
            if (!String.IsNullOrEmpty(record.Operator))
                message.Append(' ').Append(record.Operator).Append('.').Append(record.Operation);
            // Only End records with a status get it, as a number and as a name; for example, 404
            // gives " 404 NotFound".
            if (record.Kind == TraceKind.End && record.Status != 0)
                message.Append(' ').Append((int)record.Status).Append(' ').Append(record.Status);
            if (!String.IsNullOrEmpty(record.Message))
                message.Append(": ").Append(record.Message);
            return message.ToString();
        }
    }
}
