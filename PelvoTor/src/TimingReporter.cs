/*
 * Times one labelled interval at a time, using a static stopwatch and message, so calling Start
 * again before Stop overwrites the first label.
 */
using Autodesk.Revit.DB;
using System;
using System.Diagnostics;

namespace PelvoTor
{
    class TimingReporter
    {
        private static string m_message;
        private static Stopwatch m_timer = new Stopwatch();

        public static void Start(string message)
        {
            m_message = message;
            m_timer.Restart();
        }

        public static void Stop()
        {
            m_timer.Stop();
            // For 1.5 seconds, the line reads "TIMING: label - 00:00:01.5000000 (1.5s)".
            Console.WriteLine("TIMING: " +
                m_message +
                " - " +
                m_timer.Elapsed.ToString() +
                " (" +
                m_timer.Elapsed.TotalSeconds +
                "s)");
        }
    }
}
