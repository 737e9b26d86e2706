/*
 * Checks two NetInfoman helpers with no server involved. One is a service entry that upper-cases
 * its name and wraps a can-execute delegate and an action. The other is a trace listener that
 * raises WriteEvent with each text written to it, whether it is written directly or through a
 * TraceSource.
 */
using System.Diagnostics;
using de.BrileTia.Core;
using de.BrileTia.NetInfoman.Controls;
using Xunit;

namespace deBrileTia.Tests
{
    public class NetInfomanTests
    {
        [Fact]
        public void WindowServiceEntry()
        {
            var allowed = false;
            var asked = 0;
            var ran = 0;
            var entry = new NetInfomanWindowServiceEntry("drucken", "Druckt", () => { asked++; return allowed; }, () => ran++);
            Assert.Equal("DRUCKEN", entry.Name);
            Assert.Equal("Druckt", entry.Description);
            Assert.False(entry.CanExecute());
            allowed = true;
            Assert.True(entry.CanExecute());
            // CanExecute calls the delegate again on every call rather than keeping the first
            // answer, so two calls give asked == 2 and the second call sees the changed flag.
            Assert.Equal(2, asked);
            entry.Execute();
            Assert.Equal(1, ran);
            // When only the action is given, CanExecute returns true.
            Assert.True(new NetInfomanWindowServiceEntry("x", "y", () => { }).CanExecute());
        }

        [Fact]
        public void EventTraceListenerHandsOnEveryText()
        {
            var text = "";
            var listener = new EventTraceListener();
            listener.WriteEvent += (s, e) => text += e;
            var source = new TraceSource("test", SourceLevels.All);
            source.Listeners.Clear();
            source.Listeners.Add(listener);
            listener.Write("a");
            listener.WriteLine("b");
            source.TraceEvent(TraceEventType.Error, 3, "c");
            // Write and WriteLine arrive together as "ab\n". TraceEvent writes a header before the
            // message "c", so only the start and the end of the text are fixed.
            Assert.StartsWith("ab\n", text);
            Assert.EndsWith("c\n", text);
        }
    }
}
