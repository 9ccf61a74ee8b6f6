/*
 * Keeps high scores in step with a web server from a background thread. Sync arms a ten-second
 * watchdog timer and starts a thread that runs SyncHighscore, which posts a pending score if one
 * is flagged and then fetches two top-ten tables. Each request goes through webPost, which chains
 * the asynchronous callbacks ReadCallback, RespCallback and ReadCallBack and blocks on the shared
 * event allDone between stages. Results and status pass through static fields (Fail,
 * ConnectionInProgress, responseString, _postString), so the code depends on only one request
 * running at a time.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Security.Cryptography;

namespace YAUTLFPSG
{
    /// <summary>
    /// Four parallel arrays, where index i describes row i of a ten-row table.
    /// </summary>
    public class highscoreTable
    {
        public string[] ranks = new string[10];
        public string[] names = new string[10];
        public string[] infos = new string[10];
        public int[] scores = new int[10];

        /// <summary>
        /// The arrays passed in replace the field initializers, so the length comes from the
        /// caller; parseToHighscoreTable always passes ten.
        /// </summary>
        public highscoreTable(string[] ranks, string[] names, string[] infos, int[] scores)
        {
            this.ranks = ranks;
            this.names = names;
            this.infos = infos;
            this.scores = scores;
        }
    }

    public static class Highscore
    {
        /// <summary>
        /// Per-request state, handed to each callback as its AsyncState.
        /// </summary>
        public class RequestState
        {
            /// <summary>
            /// Size of one read chunk into bufferRead.
            /// </summary>
            private const int BUFFER_SIZE = 1024;
            public StringBuilder requestData;
            public byte[] bufferRead;
            public WebRequest request;
            public WebResponse response;
            public Stream responseStream;
            public Decoder decoder;

            public RequestState()
            {
                bufferRead = new byte[BUFFER_SIZE];
                // Keeps the bytes of a character that a read splits until the next read.
                decoder = Encoding.UTF8.GetDecoder();
                // Collects the decoded response text across every read.
                requestData = new StringBuilder("");
                request = null;
                responseStream = null;
            }
        }

        /// <summary>
        /// Count passed to each BeginRead; it matches RequestState's buffer size, so a read never
        /// runs past bufferRead.
        /// </summary>
        private const int BUFFER_SIZE = 1024;

        /// <summary>
        /// Both tables are set to null when a sync starts and stay null if the fetch or the parse
        /// fails, so a reader sees null while a sync is running.
        /// </summary>
        public static highscoreTable TiltCat = null;
        public static highscoreTable Adventure = null;

        /// <summary>
        /// True while SyncHighscore runs; the query screen and the watchdog both read it.
        /// </summary>
        public static bool ConnectionInProgress = false;
        /// <summary>
        /// Pending submission, filled in by the query screen before it calls Sync; SyncHighscore
        /// clears the flag before sending, so one flag causes at most one send.
        /// </summary>
        public static bool DoSendScore = false;
        public static string Mode = "";
        public static string Nick = "";
        public static string Info = "";
        public static int Score = 0;
        public static bool Fail = false;

        private static Thread HighScoreThread;
        private static Timer HighScoreTimer;

        /// <summary>
        /// Request body for ReadCallback, which only receives the RequestState and so has to read
        /// the body from here.
        /// </summary>
        public static string _postString = "";
        // Server base address; the environment variable YAUTLFPSG_HIGHSCORE_URL points it elsewhere (e.g. http://127.0.0.1:8080/tiltcat/)
        private static string BaseUri => Environment.GetEnvironmentVariable("YAUTLFPSG_HIGHSCORE_URL") ?? "http://www.syvorio.com/tiltcat/";
        /// <summary>
        /// The score is sent before the tables are fetched, so a newly accepted score can show up
        /// in them. A failed request sets Fail but does not stop the later ones.
        /// </summary>
        private static void SyncHighscore()
        {
            ConnectionInProgress = true;
            Fail = false; // set to true by webPost and its callbacks when a request fails
            TiltCat = null;
            Adventure = null;

            if (DoSendScore)
            {
                DoSendScore = false;
                sendScore(Mode, Nick, Info, Score);
            }
            TiltCat = getScores("tc_pc_v1", "TOP10");
            Adventure = getScores("ra_pc_v1", "TOP10");

            ConnectionInProgress = false;
        }
        /// <summary>
        /// Watchdog callback that runs ten seconds after Sync. The four Set calls, spaced 100 ms
        /// apart, each release whatever WaitOne in webPost is blocking at that moment, so a stalled
        /// sync can move on through its remaining stages. This does not stop the thread.
        /// </summary>
        public static void KillHighscoreThread(Object stateInfo)
        {
            // A sync whose requests failed before this fired shows the message too.
            if (ConnectionInProgress || Fail)
            {
                allDone.Set();
                Thread.Sleep(100);
                allDone.Set();
                Thread.Sleep(100);
                allDone.Set();
                Thread.Sleep(100);
                allDone.Set();
                Thread.Sleep(100);
                ConnectionInProgress = false;
                Fail = true;
                GameForm.ScreenManager.AddScreen(new YAUTLFPSG.Screen.MessageBoxScreen("Could not connect to the highscore-server!\nHighscores might not get submitted!"));
            }
        }

        /// <summary>
        /// Starts unsignaled. Every request and all its callbacks share this one event.
        /// </summary>
        public static ManualResetEvent allDone = new ManualResetEvent(false);
        /// <summary>
        /// Cleared at the start of each webPost and filled only once a body has been read
        /// completely, so a failed request returns "".
        /// </summary>
        public static string responseString = "";
        /// <summary>
        /// Blocking POST: it waits first for the body to be written, then for the whole response to
        /// be read. It returns the response text, or "" on failure.
        /// </summary>
        private static string webPost(string URI, string postString)
        {
            _postString = postString;
            responseString = "";
            try
            {
                // Clears any Set left over from an earlier request, so the first wait cannot
                // return early.
                allDone.Reset();

                WebRequest req = WebRequest.Create(URI);
                RequestState rs = new RequestState();
                rs.request = req;
                req.ContentType = "application/x-www-form-urlencoded";
                rs.request.Method = "POST";

                req.BeginGetRequestStream(new AsyncCallback(ReadCallback), rs);

                allDone.WaitOne();
                // Without this reset the second WaitOne would return straight away, because the
                // event is still signaled from the body stage.
                allDone.Reset();

                req.BeginGetResponse(new AsyncCallback(RespCallback), rs);

                // On success this wait is released by ReadCallBack at end of stream. If the
                // response stage failed, rs.response is still null, and the Close call below lands
                // in the catch.
                allDone.WaitOne();
                rs.response.Close();
            }
            catch (Exception e)
            {
                Fail = true;
                Logger.Log("error.log", e.ToString());
            }
            
            return responseString;
        }

        /// <summary>
        /// Runs on a thread-pool thread. It writes _postString as UTF-8, then signals webPost.
        /// </summary>
        private static void ReadCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                RequestState rs = (RequestState)asynchronousResult.AsyncState;
                WebRequest req = rs.request;

                Stream postStream = req.EndGetRequestStream(asynchronousResult);

                byte[] byteArray = Encoding.UTF8.GetBytes(_postString);

                //Write the post data to the request stream
                postStream.Write(byteArray, 0, byteArray.Length);
                // Closing completes the request body, which the response stage needs.
                postStream.Close();

                allDone.Set();
            }
            catch (Exception e)
            {
                Fail = true;
                Logger.Log("error.log", e.ToString());
                // Signals even on failure, so webPost does not block forever.
                allDone.Set();
            }
        }

        /// <summary>
        /// Stores the response and its stream in rs for ReadCallBack and starts the first read. On
        /// success it does not signal allDone; ReadCallBack does that.
        /// </summary>
        private static void RespCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                RequestState rs = (RequestState)asynchronousResult.AsyncState;
                WebRequest req = rs.request;

                rs.response = req.EndGetResponse(asynchronousResult);
                Stream responseStream = rs.response.GetResponseStream();
                rs.responseStream = responseStream;
                responseStream.BeginRead(
                    rs.bufferRead,
                    0,
                    BUFFER_SIZE,
                    new AsyncCallback(ReadCallBack),
                    rs);
            }
            catch (Exception e)
            {
                Fail = true;
                Logger.Log("error.log", e.ToString());
                // An error status comes with its response, which holds the connection until closed.
                if (e is WebException && ((WebException)e).Response != null)
                    ((WebException)e).Response.Close();
                allDone.Set();
            }
        }

        /// <summary>
        /// Read loop: each completed read decodes its bytes and starts the next read, until a read
        /// returns 0, which means end of stream.
        /// </summary>
        private static void ReadCallBack(IAsyncResult asyncResult)
        {
            try
            {
                RequestState rs = (RequestState)asyncResult.AsyncState;
                Stream responseStream = rs.responseStream;
                int read = responseStream.EndRead(asyncResult);
                if (read > 0)
                {
                    // Sizes the char array before decoding; the count includes any bytes the
                    // decoder kept from the previous chunk.
                    char[] chars = new char[rs.decoder.GetCharCount(rs.bufferRead, 0, read)];
                    rs.decoder.GetChars(rs.bufferRead, 0, read, chars, 0);
                    rs.requestData.Append(chars);
                    responseStream.BeginRead(rs.bufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), rs);
                }
                else
                {
                    // A body of one character or less leaves responseString as "". For example, a
                    // body of "1" returns "".
                    if (rs.requestData.Length > 1)
                    {
                        responseString = rs.requestData.ToString();
                        Console.WriteLine(responseString);
                    }
                    responseStream.Close();
                    // Set only after the stream is closed, which ends webPost's second wait.
                    allDone.Set();
                }
            }
            catch (Exception e)
            {
                Fail = true;
                Logger.Log("error.log", e.ToString());
                allDone.Set();
            }
        }

        /// <summary>
        /// The form body for ("tc_pc_v1", "TOP10") is ModeID=tc_pc_v1&amp;Format=TOP10. A failed
        /// request gives "", which the parser turns into null.
        /// </summary>
        public static highscoreTable getScores(String modeid, String format)
        {
            string POST = "ModeID=" + Uri.EscapeDataString(modeid)
                    + "&Format=" + Uri.EscapeDataString(format);

            return parseToHighscoreTable(webPost(BaseUri + "requestscores.php", POST));

        }
        /// <summary>
        /// Expects "SERVER_" followed by rows split on "_ROW_", each with four "_COL_" fields:
        /// name, info, score, rank. For example, "SERVER_Ann_COL_x_COL_120_COL_1" gives row 0 with
        /// name Ann, info x, score 120 and rank "1". Rows beyond ten are ignored.
        /// </summary>
        private static highscoreTable parseToHighscoreTable(string tableString)
        {

            if (tableString.Trim().Length < "SERVER_".Length || !tableString.Trim().Substring(0, "SERVER_".Length).Equals("SERVER_"))
            {
                return null;
            }

            string _tableString = tableString.Trim().Substring("SERVER_".Length);
            string[] ranks = new string[10];
            string[] names = new string[10];
            string[] infos = new string[10];
            int[] scores = new int[10];
            // The separators contain no regex metacharacters, so Regex.Split acts as a plain
            // string split here.
            string[] split = System.Text.RegularExpressions.Regex.Split(_tableString,"_ROW_");

            for (int i = 0; i < 10; i++)
            {
                // Missing or blank rows are filled with "" and 0. A row whose field count is not
                // four keeps the array defaults: null strings and score 0.
                if (split.Length > i && split[i].Trim() != "")
                {
                    string[] split2 = System.Text.RegularExpressions.Regex.Split(split[i],"_COL_");
                    if (split2.Length == 4)
                    {
                        names[i] = split2[0].Trim();
                        infos[i] = split2[1].Trim();
                        scores[i] = int.Parse(split2[2]);
                        ranks[i] = split2[3];
                    }
                }
                else
                {
                    names[i] = "";
                    infos[i] = "";
                    scores[i] = 0;
                    ranks[i] = "";
                }
            }
            return (new highscoreTable(ranks, names, infos, scores));
        }

        /// <summary>
        /// SHA-1 of the UTF-8 bytes, returned as 40 lowercase hex digits, two per byte.
        /// </summary>
        private static string hashString(string _value)
        {

            SHA1Managed sha1 = new SHA1Managed();
            byte[] hash = Encoding.UTF8.GetBytes(_value);
            hash = sha1.ComputeHash(hash);
            string hashstr = "";
            for (int i = 0; i < hash.Length; i++)
            {
                hashstr += hash[i].ToString("x2").ToLower();
            }
            return (hashstr);
        }
        private static string sendScore(String modeid, String name, String info, int score)
        {
            // The fields are joined with no separator, so name "Ann", info "x" and score 120 hash
            // "Annx120" followed by the fixed suffix.
            string xx = name + info + score + "YOUR_SCORE_HASH_SALT";
            string POST = "ModeID=" + Uri.EscapeDataString(modeid)
                    + "&Name=" + Uri.EscapeDataString(name)
                    + "&Info=" + Uri.EscapeDataString(info)
                    + "&Score=" + score
                    + "&Hash=" + hashString(xx);

            string returnStr = null;
            returnStr = webPost(BaseUri + "newscore.php", POST);

            // webPost returns "" rather than null on failure, so Trim is reached either way.
            // SyncHighscore ignores this return value.
            return returnStr.Trim();
        }
        public static void Sync()
        {
            
            // The previous sync's watchdog must not fire into this one.
            if (HighScoreTimer != null)
                HighScoreTimer.Dispose();
            // The first call fires after ten seconds and then repeats every 24 hours until the
            // next Sync disposes it.
            TimerCallback timerCB = new TimerCallback(KillHighscoreThread);
            HighScoreTimer = new Timer(timerCB, null, TimeSpan.FromSeconds(10), TimeSpan.FromHours(24));

            // Each call starts a new thread. The query screen only calls Sync when
            // ConnectionInProgress is false, which keeps two syncs from sharing the static fields.
            HighScoreThread = new Thread(SyncHighscore);
            HighScoreThread.Start();
        }
    }
}
