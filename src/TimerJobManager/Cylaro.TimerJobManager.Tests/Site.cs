/*
 * Starts the site under test as a child process and opens its pages. The constructor walks up from
 * this assembly's folder to find stubs/serve and picks free loopback ports. It runs the script
 * under bash with PORT set and polls the manage page each second until it answers OK. Output and
 * error lines are gathered so that a failed start can report them; Dispose stops the process with
 * SIGTERM and waits.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Cylaro.TimerJobManager.Tests
{
    // Starts the pages with the README's start command, this assembly deployed as the job assembly.
    public sealed class Site : IDisposable
    {
        private readonly Process serve;
        private readonly StringBuilder output = new StringBuilder();
        private readonly Uri layouts;

        public Site()
        {
            string assembly = new Uri(typeof(TestJob).Assembly.CodeBase).LocalPath;
            string root = Path.GetDirectoryName(assembly);
            // Past the filesystem root GetDirectoryName gives null, and Path.Combine then throws,
            // so a missing script ends the search.
            while (!File.Exists(Path.Combine(root, "stubs", "serve")))
                root = Path.GetDirectoryName(root);

            int port = FreePort();
            layouts = new Uri("http://127.0.0.1:" + port + "/_layouts/Cylaro/");
            ProcessStartInfo start = new ProcessStartInfo("bash",
                "\"" + Path.Combine(root, "stubs", "serve") + "\" \"" + assembly + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            start.EnvironmentVariables["PORT"] = port.ToString();
            serve = Process.Start(start);
            // Handlers run on pool threads, hence the lock; e.Data is null at end of stream and
            // adds an empty line.
            serve.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            serve.ErrorDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            serve.BeginOutputReadLine();
            serve.BeginErrorReadLine();

            Stopwatch waited = Stopwatch.StartNew();
            while (!Answers())
            {
                if (serve.HasExited || waited.Elapsed > TimeSpan.FromMinutes(5))
                {
                    // Stops the process before throwing, since the constructor's failure leaves
                    // nothing else to dispose it.
                    Dispose();
                    lock (output)
                        throw new InvalidOperationException("The pages did not start:\n" + output);
                }
                Thread.Sleep(1000);
            }
        }

        public WebPage Open(string page)
        {
            return new WebPage(new Uri(layouts, page));
        }

        public void Dispose()
        {
            if (!serve.HasExited)
                Process.Start("kill", "-TERM " + serve.Id).WaitForExit();
            serve.WaitForExit();
        }

        private bool Answers()
        {
            try
            {
                // Error statuses arrive as pages; only a refused connection throws a WebException,
                // meaning not yet up.
                return Open("ManageTimerJobs.aspx").Status == HttpStatusCode.OK;
            }
            catch (WebException)
            {
                return false;
            }
        }

        // A loopback port for nginx whose next port, for Mono's FastCGI server, is free too.
        private static int FreePort()
        {
            // Binds port 0 to get a free port, then tries the next one; e.g. 41000 is kept only if
            // 41001 binds too, otherwise another pair is drawn.
            while (true)
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                try
                {
                    TcpListener next = new TcpListener(IPAddress.Loopback, port + 1);
                    next.Start();
                    next.Stop();
                    return port;
                }
                catch (SocketException)
                {
                }
            }
        }
    }
}
