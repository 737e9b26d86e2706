using System;
using System.Diagnostics;

namespace de.BrileTia.Core
{
    /// <summary>A trace listener that hands every text written to it to its WriteEvent; lines end in a newline.</summary>
    public class EventTraceListener : TraceListener
    {
        public event EventHandler<string> WriteEvent;

        public override void Write(string message)
        {
            WriteEvent?.Invoke(this, message);
        }

        public override void WriteLine(string message)
        {
            WriteEvent?.Invoke(this, message + Environment.NewLine);
        }
    }
}
