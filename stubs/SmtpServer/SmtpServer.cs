// Stand-in for the SMTP server to which Dalrozo sends its alert mails (digests, observer alerts, export error mails),
// which is not here. A minimal SMTP conversation (EHLO/HELO, MAIL FROM, RCPT TO, DATA, RSET, NOOP, QUIT)
// on 127.0.0.1, on a port chosen by the caller (0: any free port), recording each message received.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Dalrozo.Stubs
{
    /// <summary>A message as received: envelope sender, recipients, and the DATA text (headers and body).</summary>
    public class SmtpMessage
    {
        public string From { get; internal set; }
        public List<string> To { get; } = new List<string>();
        public string Data { get; internal set; }
    }

    public sealed class SmtpServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly List<SmtpMessage> messages = new List<SmtpMessage>();

        public SmtpServer(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public int Port { get; }

        public IReadOnlyList<SmtpMessage> Messages { get { lock (messages) return messages.ToList(); } }

        /// <summary>Waits until a received message matches, or the time is up (then null).</summary>
        public SmtpMessage WaitFor(Func<SmtpMessage, bool> match, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            lock (messages)
                while (true)
                {
                    var found = messages.FirstOrDefault(match);
                    var left = end - DateTime.UtcNow;
                    if (found != null || left <= TimeSpan.Zero)
                        return found;
                    Monitor.Wait(messages, left);
                }
        }

        public void Dispose() => listener.Stop();

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; } // stopped
                var session = Task.Run(() => Converse(client));
            }
        }

        private void Converse(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, new UTF8Encoding(false)))
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true })
            {
                try
                {
                    writer.WriteLine("220 localhost SMTP stand-in");
                    var message = new SmtpMessage();
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var command = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                        switch (command)
                        {
                            case "EHLO":
                                // EHLO advertises only 8BITMIME, with no SIZE, STARTTLS or AUTH,
                                // so a client set to require TLS or to log in cannot finish here
                                // as it would against a real server.
                                writer.WriteLine("250-localhost");
                                writer.WriteLine("250 8BITMIME");
                                break;
                            case "HELO":
                                writer.WriteLine("250 localhost");
                                break;
                            case "MAIL":
                                message = new SmtpMessage { From = Address(line) };
                                writer.WriteLine("250 OK");
                                break;
                            case "RCPT":
                                // RCPT is accepted even before MAIL FROM, whereas an RFC 5321
                                // server answers 503 for that bad sequence.
                                message.To.Add(Address(line));
                                writer.WriteLine("250 OK");
                                break;
                            // DATA is accepted with no sender or recipients and the message is
                            // recorded anyway, whereas an RFC 5321 server rejects DATA without a
                            // valid recipient.
                            case "DATA":
                                writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                                var data = new StringBuilder();
                                while ((line = reader.ReadLine()) != null && line != ".")
                                    data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                                message.Data = data.ToString();
                                lock (messages)
                                {
                                    messages.Add(message);
                                    Monitor.PulseAll(messages);
                                }
                                message = new SmtpMessage();
                                writer.WriteLine("250 OK: queued");
                                break;
                            case "RSET":
                                message = new SmtpMessage();
                                writer.WriteLine("250 OK");
                                break;
                            case "NOOP":
                                writer.WriteLine("250 OK");
                                break;
                            case "QUIT":
                                writer.WriteLine("221 Bye");
                                return;
                            default:
                                writer.WriteLine("502 Command not implemented");
                                break;
                        }
                    }
                }
                catch (IOException)
                {
                    // the client went away
                }
            }
        }

        // "MAIL FROM:<a@b>" or "RCPT TO:<a@b> ..." gives a@b.
        private static string Address(string line)
        {
            int start = line.IndexOf('<'), end = line.IndexOf('>', start + 1);
            return start >= 0 && end > start ? line.Substring(start + 1, end - start - 1) : line.Substring(line.IndexOf(':') + 1).Trim();
        }
    }
}
