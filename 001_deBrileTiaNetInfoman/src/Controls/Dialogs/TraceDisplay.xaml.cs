/*
 * A single trace viewer window that, while open, receives text from both Trace.Listeners and the
 * WPF data-binding trace source and appends it to a text box. ShowTrace creates the window or
 * activates the existing one, and the Closed handler clears the static reference. The constructor
 * saves the binding source's level, then widens it to include errors. OnClosing restores that
 * level and removes both listeners. WriteNotifyBaseIfOpen traces a property's current value only
 * while the window is open.
 */
using de.BrileTia.Core;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.NetInfoman.Controls.Dialogs
{
    /// <summary>
    /// Logique d'interaction pour TraceDisplay.xaml
    /// </summary>
    public partial class TraceDisplay : MetroWindow
    {
        /// <summary>
        /// Null whenever no trace window is open. ShowTrace and IsOpen rely on this.
        /// </summary>
        private static TraceDisplay instance;

        /// <summary>
        /// Saved before the level is widened so OnClosing can put it back.
        /// </summary>
        private SourceLevels defaultTraceSourceLevel;
        private EventTraceListener presentationTraceSourcesListener;
        private EventTraceListener traceListener;

        private TraceDisplay()
        {
            InitializeComponent();

            presentationTraceSourcesListener = new EventTraceListener();
            presentationTraceSourcesListener.WriteEvent += TraceListener_WriteEvent;

            // Refresh reloads the trace sources from configuration, so the saved level is the
            // configured one.
            PresentationTraceSources.Refresh();
            defaultTraceSourceLevel = PresentationTraceSources.DataBindingSource.Switch.Level;
            // |= adds the Error flags while keeping any levels already enabled.
            PresentationTraceSources.DataBindingSource.Switch.Level |= SourceLevels.Error;
            PresentationTraceSources.DataBindingSource.Listeners.Add(presentationTraceSourcesListener);

            traceListener = new EventTraceListener();
            traceListener.WriteEvent += TraceListener_WriteEvent;
            Trace.Listeners.Add(traceListener);
        }

        public static bool IsOpen { get { return instance != null; } }

        public static void ShowTrace()
        {
            if (instance == null)
            {
                instance = new TraceDisplay();
                // Resetting to null lets the next ShowTrace build a fresh window with new
                // listeners.
                instance.Closed += (s, e) => instance = null;
                instance.Show();
            }
            else
                instance.Activate();
        }

        public static void WriteNotifyBaseIfOpen(object obj, string property)
        {
            if (IsOpen)
            {
                // Non-public instance properties are found too. A missing property writes "{N/A}"
                // and a null value writes "{NULL}", e.g. "Foo.Bar = 5".
                var prop = obj.GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                string valueStr = "{N/A}";
                if (prop != null)
                    valueStr = prop.GetValue(obj)?.ToString() ?? "{NULL}";
                Trace.WriteLine($"{obj.GetType().Name}.{property} = {valueStr}");
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Without this removal, the listener would stay registered and keep writing into the
            // closed window.
            Trace.Listeners.Remove(traceListener);

            PresentationTraceSources.Refresh();
            PresentationTraceSources.DataBindingSource.Switch.Level = defaultTraceSourceLevel;
            PresentationTraceSources.DataBindingSource.Listeners.Remove(presentationTraceSourcesListener);
        }

        private void TraceListener_WriteEvent(object sender, string e)
        {
            Action a = () =>
            {
                this.textBox.Text += e;
                this.scrollViewer.ScrollToEnd();
            };

            // Trace writes can arrive on any thread. The update runs directly on the UI thread, or
            // is marshalled there synchronously otherwise.
            if (Dispatcher.CheckAccess())
                a();
            else
                Dispatcher.Invoke(a);
        }
    }
}
