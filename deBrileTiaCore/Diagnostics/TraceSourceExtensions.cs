/*
 * Extension methods on TraceSource that format entry, exit, error and verbose messages and emit
 * each as one TraceEvent with id 0; entry and exit use Verbose and errors use Error, so a listener
 * filtered above Verbose sees only the errors.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace de.BrileTia.Core.Diagnostics
{
    /// <summary>Method entry and exit traces.</summary>
    public static class TraceSourceExtensions
    {
        /// <summary>
        /// When name is omitted, CallerMemberName supplies the calling member's name.
        /// </summary>
        public static void Enter(this TraceSource ts, [CallerMemberName] string name = null)
        {
            ts.TraceEvent(TraceEventType.Verbose, 0, "Enter " + name);
        }

        public static void EnterArg(this TraceSource ts, params object[] args)
        {
            // A null args array logs as "Enter ()" and null items as "null"; e.g. EnterArg(1,
            // null) logs "Enter (1, null)".
            ts.TraceEvent(TraceEventType.Verbose, 0, "Enter (" + string.Join(", ", (args ?? new object[0]).Select(a => a?.ToString() ?? "null")) + ")");
        }

        public static void Exit(this TraceSource ts, [CallerMemberName] string name = null)
        {
            ts.TraceEvent(TraceEventType.Verbose, 0, "Exit " + name);
        }

        public static void ExitReturn(this TraceSource ts, object result, [CallerMemberName] string name = null)
        {
            ts.TraceEvent(TraceEventType.Verbose, 0, "Exit " + name + " = " + (result?.ToString() ?? "null"));
        }

        public static void TraceError(this TraceSource ts, string message)
        {
            ts.TraceEvent(TraceEventType.Error, 0, message);
        }

        public static void TraceError(this TraceSource ts, string message, Exception ex)
        {
            // The exception's ToString appends its type, message and stack trace after the colon.
            ts.TraceEvent(TraceEventType.Error, 0, message + ": " + ex);
        }

        public static void TraceVerbose(this TraceSource ts, string message)
        {
            ts.TraceEvent(TraceEventType.Verbose, 0, message);
        }
    }
}
