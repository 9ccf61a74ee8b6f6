using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace YAUTLFPSG.Tests
{
    // The highscore protocol through the game's own Highscore class, against stubs/HighscoreServer
    // started as a process; never against the real server. Highscore is static, so these tests run in
    // one collection, one after the other.
    [Collection("Highscore")]
    public class HighscoreTests
    {
        const string UrlVariable = "YAUTLFPSG_HIGHSCORE_URL";

        // Sets what HighScoreQueryScreen sets on "Submit", calls Highscore.Sync() and waits until the sync
        // thread has taken the request (DoSendScore cleared) and finished (ConnectionInProgress false),
        // failed requests included, well before the 10 s watchdog (KillHighscoreThread). The watchdog
        // itself must not fire: it calls GameForm.ScreenManager.AddScreen, GameForm.ScreenManager is null
        // in tests, and the NullReferenceException on its timer thread ends the test host.
        static void Submit(string mode, string nick, int score)
        {
            Highscore.DoSendScore = true;
            Highscore.Nick = nick;
            Highscore.Mode = mode;
            Highscore.Info = "";
            Highscore.Score = score;
            Highscore.Sync();

            var clock = Stopwatch.StartNew();
            while (Highscore.DoSendScore || Highscore.ConnectionInProgress)
            {
                if (clock.Elapsed > TimeSpan.FromSeconds(7))
                {
                    // Free the sync thread and keep the watchdog from firing, then fail.
                    for (int i = 0; i < 5; i++) { Highscore.allDone.Set(); Thread.Sleep(100); }
                    Highscore.ConnectionInProgress = false;
                    Assert.Fail("The highscore sync did not end within 7 s.");
                }
                Thread.Sleep(10);
            }
            // The sync is over: stop its watchdog, which would otherwise fire 10 s later into
            // whatever runs then.
            ((Timer)typeof(Highscore).GetField("HighScoreTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Dispose();
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        // Starts the built stand-in (stubs/HighscoreServer, same configuration as this test) on a free
        // port and returns the process and the base URL it prints as its first line.
        static (Process Server, string Url) StartServer()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "YAUTLFPSG.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar)) ?? throw new InvalidOperationException("YAUTLFPSG.sln not found above " + AppContext.BaseDirectory);
            string configuration = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;
            string dll = Path.Combine(dir, "stubs", "HighscoreServer", "bin", configuration, "net10.0", "HighscoreServer.dll");
            Assert.True(File.Exists(dll), dll + " is missing: build the solution first.");

            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.ArgumentList.Add(dll);
            start.ArgumentList.Add(FreePort().ToString());
            var server = Process.Start(start);
            var firstLine = server.StandardOutput.ReadLineAsync();
            if (!firstLine.Wait(TimeSpan.FromSeconds(10)) || firstLine.Result == null)
            {
                server.Kill();
                Assert.Fail("The highscore stand-in did not start.");
            }
            // Drain its request log so it never blocks on a full pipe.
            _ = server.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
            return (server, firstLine.Result.Trim());
        }

        [Fact]
        public void SubmittedScoresComeBackInTheListBestFirst()
        {
            var (server, url) = StartServer();
            try
            {
                Environment.SetEnvironmentVariable(UrlVariable, url);

                Submit("tc_pc_v1", "alice", 500);
                Assert.False(Highscore.Fail);
                Assert.Equal("alice", Highscore.TiltCat.names[0]);
                Assert.Equal(500, Highscore.TiltCat.scores[0]);
                Assert.Equal("", Highscore.TiltCat.names[1]);
                Assert.Equal("", Highscore.Adventure.names[0]);

                Submit("tc_pc_v1", "bob smith", 900);
                Assert.False(Highscore.Fail);
                Assert.Equal(new[] { "bob smith", "alice", "" }, Highscore.TiltCat.names.Take(3));
                Assert.Equal(new[] { 900, 500, 0 }, Highscore.TiltCat.scores.Take(3));
                Assert.Equal("1", Highscore.TiltCat.ranks[0]);

                Submit("ra_pc_v1", "carol", 42);
                Assert.False(Highscore.Fail);
                Assert.Equal("carol", Highscore.Adventure.names[0]);
                Assert.Equal(42, Highscore.Adventure.scores[0]);
                Assert.Equal("bob smith", Highscore.TiltCat.names[0]);
            }
            finally
            {
                Environment.SetEnvironmentVariable(UrlVariable, null);
                server.Kill();
                server.WaitForExit();
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task StandInIgnoresAScoreWithAWrongHashButAnswers200()
        {
            var (server, url) = StartServer();
            try
            {
                using var http = new HttpClient();
                var submit = await http.PostAsync(url + "newscore.php", new StringContent(
                    "ModeID=tc_pc_v1&Name=eve&Info=&Score=99999&Hash=0000", System.Text.Encoding.UTF8, "application/x-www-form-urlencoded"));
                Assert.Equal(HttpStatusCode.OK, submit.StatusCode);
                var list = await http.PostAsync(url + "requestscores.php", new StringContent(
                    "ModeID=tc_pc_v1&Format=TOP10", System.Text.Encoding.UTF8, "application/x-www-form-urlencoded"));
                Assert.Equal(HttpStatusCode.OK, list.StatusCode);
                Assert.Equal("SERVER_", await list.Content.ReadAsStringAsync());
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
            }
        }

        // Fault 10 (game-data.md §5.11): a failed request must leave Fail true after the sync, so that
        // HighScoreQueryScreen shows "Submit failed, retry?" rather than "Score submitted!". A refused
        // port and a server that answers 500 both end each request at once, not at the watchdog.
        [Fact]
        public void FailStaysTrueWhenTheServerRefusesOrAnswersAnError()
        {
            using var errors = new HttpListener();
            string errorUrl = "http://127.0.0.1:" + FreePort() + "/";
            errors.Prefixes.Add(errorUrl);
            errors.Start();
            _ = System.Threading.Tasks.Task.Run(() =>
            {
                while (errors.IsListening) { var c = errors.GetContext(); c.Response.StatusCode = 500; c.Response.Close(); }
            });
            foreach (string url in new[] { "http://127.0.0.1:" + FreePort() + "/tiltcat/", errorUrl + "tiltcat/" })
            {
                Environment.SetEnvironmentVariable(UrlVariable, url);
                try
                {
                    Submit("tc_pc_v1", "alice", 500);
                    Assert.True(Highscore.Fail);
                    Assert.Null(Highscore.TiltCat);
                    Assert.Null(Highscore.Adventure);
                }
                finally
                {
                    Environment.SetEnvironmentVariable(UrlVariable, null);
                }
            }
        }
    }
}
