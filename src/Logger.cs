/*
 * Appends timestamped lines to a named text file, creating the file when it is absent; the static
 * _doLog switch turns all logging off.
 */
using System.IO;
using System;

namespace YAUTLFPSG
{
    // Datei-Logger
    public class Logger
    {
        public static bool _doLog = true;

        /// <summary>
        /// Each line is DateTime.Now in current-culture format, then " : ", then the message; the
        /// file is opened and closed on every call.
        /// </summary>
        public static void Log(string filename, string Message)
        {
            if (!_doLog) return;

            if (File.Exists(filename))
            {
                using (StreamWriter w = File.AppendText(filename))
                {
                    w.WriteLine(String.Format("{0} : {1}", DateTime.Now, Message));
                    w.Close();
                }
            }
            else
            {
                using (StreamWriter w = File.CreateText(filename))
                {
                    w.WriteLine(String.Format("{0} : {1}", DateTime.Now, Message));
                    w.Close();
                }
            }
        }
    }
}
