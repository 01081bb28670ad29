using System.Collections.Generic;
using System.Diagnostics;

namespace Dravenex.Diagnostics
{
    /// <summary>
    /// Trace output with named stop watches: a start indents the following lines, the report writes
    /// the time elapsed since the start of the same key and takes the indent back.
    /// </summary>
    public static class Trace
    {
        private static readonly Dictionary<string, Stopwatch> watches = new Dictionary<string, Stopwatch>();

        public static void WriteLine(string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
        }

        public static void StopWatchStartIndent(string key)
        {
            lock (watches)
            {
                watches[key] = Stopwatch.StartNew();
            }
            System.Diagnostics.Trace.WriteLine(key);
            System.Diagnostics.Trace.Indent();
        }

        public static void StopWatchReportIndent(string key, string message)
        {
            Stopwatch watch;
            lock (watches)
            {
                if (watches.TryGetValue(key, out watch))
                    watches.Remove(key);
            }
            if (watch == null)
            {
                System.Diagnostics.Trace.WriteLine(key + ": " + message);
                return;
            }
            System.Diagnostics.Trace.Unindent();
            System.Diagnostics.Trace.WriteLine(string.Format("{0}: {1} ({2} ms)", key, message, watch.ElapsedMilliseconds));
        }
    }
}
