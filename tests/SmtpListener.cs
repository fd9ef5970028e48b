/*
 * Records the mail the site sends by speaking just enough SMTP for a client to finish. The
 * constructor binds an ephemeral loopback port and starts a background accept loop that gives each
 * connection its own thread. Each connection greets the client, answers EHLO, and gathers the text
 * after DATA, up to a lone "." line, into the shared list. It replies 250 to other commands until
 * QUIT. Readers get copies of that list under the same lock, and Dispose stops the listener, which
 * ends the accept loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// A small SMTP server on 127.0.0.1 that keeps every message it receives, for the mail the
    /// site sends during the tests.
    /// </summary>
    public class SmtpListener : IDisposable
    {
        private readonly TcpListener listener;
        /// <summary>
        /// Written by connection threads and read by Messages, always under a lock on itself.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        public int Port { get; private set; }

        public SmtpListener()
        {
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Background threads do not keep the test process alive.
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The raw messages (headers and body) received so far.
        /// </summary>
        public List<string> Messages
        {
            // Returns a copy so callers can search it while other threads keep adding.
            get { lock (messages) return messages.ToList(); }
        }

        /// <summary>
        /// Waits up to ten seconds for a message containing the text.
        /// </summary>
        public string WaitFor(string text)
        {
            // 100 tries 100 ms apart give about ten seconds; the result is null if nothing
            // matched.
            for (int i = 0; i < 100; i++)
            {
                var found = Messages.FirstOrDefault(m => m.Contains(text));
                if (found != null) return found;
                Thread.Sleep(100);
            }
            return null;
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                writer.WriteLine("220 localhost SMTP test listener");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Commands are told apart by their first four characters, upper-cased. For
                    // example, "mail FROM:<x>" becomes "MAIL" and gets the default 250.
                    string command = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    // The embedded CRLF makes two reply lines, and the dash in "250-" marks the
                    // first as continued.
                    if (command == "EHLO") writer.WriteLine("250-localhost\r\n250 OK");
                    else if (command == "DATA")
                    {
                        writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                        var data = new StringBuilder();
                        while ((line = reader.ReadLine()) != null && line != ".") data.AppendLine(line);
                        lock (messages) messages.Add(data.ToString());
                        writer.WriteLine("250 OK");
                    }
                    else if (command == "QUIT") { writer.WriteLine("221 Bye"); break; }
                    else writer.WriteLine("250 OK");
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
