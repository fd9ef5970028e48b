/*
 * Builds one private instance of the site for the test collection and tears it down afterward. The
 * constructor copies the site's source tree into a fresh temp folder and rebuilds the database
 * from its SQL script. It then points the mail port setting at an in-process SmtpListener, starts
 * the site through start.sh on a free port, and polls the logon page until it answers. Sql, Script
 * and the database build all go through Run, which passes the web root, the run folder and a port
 * to every child process in environment variables.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the built site once for the test run: a copy of the web root with a fresh database,
    /// on a free port, through the README's start script; stops it at the end.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        /// <summary>
        /// Found by walking up from the test binaries' folder to the first folder that holds
        /// start.sh. When none does, Parent eventually yields null and the lookup throws.
        /// </summary>
        public static readonly string RepoRoot = FindRepoRoot();
        /// <summary>
        /// The copied web root; stored site-relative URLs starting with "/" are appended to it to
        /// reach files on disk.
        /// </summary>
        public readonly string WebRoot;
        public readonly string BaseUrl;
        private readonly string runDir;
        /// <summary>
        /// Receives the site's mail: the fresh database's mail server settings point at it.
        /// </summary>
        public readonly SmtpListener Mail = new SmtpListener();

        public SiteFixture()
        {
            // A new Guid-named folder per run keeps runs from sharing files.
            string work = Path.Combine(Path.GetTempPath(), "site-tests-" + Guid.NewGuid().ToString("N"));
            WebRoot = Path.Combine(work, "web");
            runDir = Path.Combine(work, "run");
            CopyTree(Path.Combine(RepoRoot, "src", "MVC", "NET"), WebRoot);
            string db = Path.Combine(WebRoot, "App_Data", "VDCCMS4.db");
            // The copied database is removed so sqlite3 builds a fresh one from the SQL script;
            // File.Delete does nothing if the file is absent.
            File.Delete(db);
            // Goes through sh because the script reaches sqlite3 by input redirection.
            Run("sh", "-c \"sqlite3 '" + db + "' < '" + Path.Combine(WebRoot, "App_Data", "VDCCMS4.sql") + "'\"");
            // Mail is created by its field initializer before this body runs, so its port is
            // already known.
            Sql("UPDATE Sys_Setting SET Value = '" + Mail.Port + "' WHERE Name = 'MailPort'");

            int port = FreePort();
            BaseUrl = "http://127.0.0.1:" + port;
            Script(port.ToString());
            // The first request compiles the views; wait for the site to answer.
            var deadline = DateTime.UtcNow.AddMinutes(3);
            // Loops until the logon page answers 200. WebException is caught only before the
            // deadline; after three minutes it propagates and the fixture fails to start.
            while (true)
            {
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(BaseUrl + "/Account/LogOn");
                    request.Timeout = 60000;
                    using (var response = (HttpWebResponse)request.GetResponse())
                        if (response.StatusCode == HttpStatusCode.OK) break;
                }
                catch (WebException) when (DateTime.UtcNow < deadline)
                {
                    Thread.Sleep(1000);
                }
            }
        }

        public void Dispose()
        {
            // Stops the site through the same script before closing the mail listener.
            Script("stop");
            Mail.Dispose();
        }

        /// <summary>
        /// Runs SQL on the site's database, as the sqlite3 command line prints its answer.
        /// </summary>
        public string Sql(string sql)
        {
            // Double quotes in the statement are escaped so it stays one argument. sqlite3 prints
            // one row per line with columns split by "|", and Run trims the ends.
            return Run("sqlite3", "'" + Path.Combine(WebRoot, "App_Data", "VDCCMS4.db") + "' \"" + sql.Replace("\"", "\\\"") + "\"");
        }

        private void Script(string argument)
        {
            Run("bash", "\"" + Path.Combine(RepoRoot, "start.sh") + "\" " + argument);
        }

        private string Run(string file, string arguments)
        {
            // Only standard output is captured. The environment below is set for every call,
            // including plain sqlite3 ones, and FCGI_PORT gets a new free port each time.
            var start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["SITE_ROOT"] = WebRoot;
            start.EnvironmentVariables["RUN_DIR"] = runDir;
            start.EnvironmentVariables["FCGI_PORT"] = FreePort().ToString();
            using (var process = Process.Start(start))
            {
                // Reading all output before WaitForExit keeps a full output pipe from blocking the
                // child.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Trim();
            }
        }

        public static int FreePort()
        {
            // Binding port 0 lets the system choose an unused port, which is read back and
            // released.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string FindRepoRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "start.sh"))) dir = dir.Parent;
            return dir.FullName;
        }

        private static void CopyTree(string from, string to)
        {
            Directory.CreateDirectory(to);
            // The target folder is fresh, so File.Copy does not meet an existing file.
            foreach (var file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (var dir in Directory.GetDirectories(from))
                if (Path.GetFileName(dir) != "obj") CopyTree(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }

    /// <summary>
    /// Marker for xUnit: test classes marked [Collection("site")] share one SiteFixture and run one
    /// after another.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }
}
