/*
 * Sends one authenticated request to the URL given as the first argument and reports the outcome
 * through the process exit code: 0 when a response arrives, 1 when no URL is given, 2 on any
 * exception. Failures are written to the Windows Application event log.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;

namespace RestServiceCall
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            if (!args.Any())
            {
                OnError(new ArgumentNullException("Url").Message);
                Environment.Exit(1);
            }
            try
            {
                var uri = new Uri(args[0]);
                var request = WebRequest.Create(uri);
                // -1 is an infinite timeout, so a stalled server blocks the process indefinitely.
                request.Timeout = -1;
                // Basic auth encodes "user:password" as UTF-8 then Base64; the second and third
                // arguments override the built-in user and password.
                request.Headers.Add("Authorization", $"Basic {Convert.ToBase64String(Encoding.UTF8.GetBytes($"{(args.Length > 1 ? args[1] : "ServiceUser")}:{(args.Length > 2 ? args[2] : "<password>")}"))}");
                var proxy = WebRequest.GetSystemWebProxy();
                if (proxy != null && !proxy.IsBypassed(uri))
                {
                    var systemProxy = proxy.GetProxy(uri);
                    // GetProxy returns the target itself when no proxy applies, so only a distinct
                    // proxy address is set.
                    if (systemProxy != null && !systemProxy.Equals(uri))
                    {
                        var webProxy = new WebProxy(systemProxy);
                        webProxy.UseDefaultCredentials = true;
                        request.Proxy = webProxy;
                    }
                }
                // The body is never read; an error status makes GetResponse throw, leading to exit
                // code 2.
                request.GetResponse();
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                OnError(ex.GetBaseException().Message);
                Environment.Exit(2);
            }
        }

        private static void OnError(string message)
        {
            try
            {
                if (!EventLog.SourceExists("RestServiceCall"))
                {
                    // The source is registered on first use, which needs administrative rights.
                    EventLog.CreateEventSource("RestServiceCall", "Application");
                }
                EventLog.WriteEntry("RestServiceCall", message, EventLogEntryType.Error);
            }
            catch (SecurityException)
            {
            }
        }
    }
}
