/*
 * Edits the LSSafeGuard client's XML configuration and drives the client executable's service
 * commands. The window keeps one LSSafeGuardConfig in loadedConfig: configToDialog copies it into
 * the controls, and saveConfig_Click copies the controls back and writes it to the path in the
 * file box. Every service button calls serviceCommand, which saves first and then runs
 * LSSafeGuardClient.exe with the command and a temp file path. A background task waits for the
 * process to exit, shows the text left in that temp file, and re-enables the window.
 * NotifyFilterItem wraps one NotifyFilters flag as a checkable list entry.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.WPF;
using de.BrileTia.LSSafeGuardClient;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;

namespace ConfigCreator
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Stays null only while the constructor runs; after it, every handler reads and writes
        /// through it without a null check.
        /// </summary>
        LSSafeGuardConfig loadedConfig = null;

        /// <summary>
        /// GetTempFileName already returns a full path, so Combine yields that path; it is handed
        /// to the client as "file=" and read back for the command's output.
        /// </summary>
        string tmpFileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetTempFileName());

        public MainWindow()
        {
            InitializeComponent();

            // Adds one checkable entry per NotifyFilters value, so the list always covers the
            // whole enum, whatever the config holds.
            foreach (NotifyFilters f in Enum.GetValues(typeof(NotifyFilters)))
                notifyFilterList.Items.Add(new NotifyFilterItem(f));

            file.Text = "LSSafeGuardConfig.xml";

            // Calling the load handler directly reuses its error message, but on failure it leaves
            // loadedConfig null, which the next check catches.
            if (File.Exists("LSSafeGuardConfig.xml"))
                loadConfig_Click(this, null);
            // Falls back to a default config so that later saves always have an object to fill.
            if (loadedConfig == null) // no file, or it can not be read
            {
                loadedConfig = new LSSafeGuardConfig();
                configToDialog();
            }
        }

        private void addBlacklistFile_Click(object sender, RoutedEventArgs e)
        {
            TextEingabe dialog = new TextEingabe();
            if (dialog.ShowDialog() == true)
                blacklist.Items.Add(dialog.Text);
        }

        private void addTimedSyncFile_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            if (Directory.Exists(watchPath.Text))
                dialog.InitialDirectory = watchPath.Text;
            if (dialog.ShowDialog() == true)
                timedSyncFiles.Items.Add(dialog.FileName);
        }

        private void changeAccessToken_Click(object sender, RoutedEventArgs e)
        {
            string accesstoken = SelectAccessToken.Select();
            if (accesstoken != null)
                this.accesstoken.Text = accesstoken;
        }

        private void changeConfigFile_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = "XML|*.xml";
            if (dialog.ShowDialog() == true)
                file.Text = dialog.FileName;
        }

        private void changeWatchPath_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                watchPath.Text = dialog.SelectedPath;
        }

        private void configToDialog()
        {
            watchPath.Text = loadedConfig.WatchPath;
            accesstoken.Text = loadedConfig.AccessToken;
            advancedlogging.IsChecked = loadedConfig.AdvancedLogging;
            fullsync.IsChecked = loadedConfig.InitialCompare;

            // Clearing the lists before filling them keeps a reload from appending to entries left
            // over from the previous config.
            timedSyncFiles.Items.Clear();
            if (loadedConfig.TimedUploads != null)
            {
                timedSyncFilter.Text = loadedConfig.TimedUploads.TimeFilter;

                foreach (string timedFile in loadedConfig.TimedUploads.Files)
                    timedSyncFiles.Items.Add(timedFile);
            }

            // An empty time filter, whether missing in the file or blank, is shown as "* *".
            if (timedSyncFilter.Text.IsNullOrWhiteSpace())
                timedSyncFilter.Text = "* *";

            blacklist.Items.Clear();
            if (loadedConfig.FileBlacklist != null)
            {
                foreach (string blacklisted in loadedConfig.FileBlacklist)
                    blacklist.Items.Add(blacklisted);
            }

            // A flag is checked when its bit is set in the mask, e.g. NotifyFilter = FileName |
            // LastWrite checks exactly those two entries.
            foreach (NotifyFilterItem nfi in notifyFilterList.Items)
                nfi.Checked = ((loadedConfig.NotifyFilter & nfi.Filter) > 0);
        }

        private void installService_Click(object sender, RoutedEventArgs e)
        {
            serviceCommand("install");
        }

        private void loadConfig_Click(object sender, RoutedEventArgs e)
        {
            var config = LSSafeGuardConfig.ReadConfig(file.Text);
            if (config == null)
            {
                // the config loaded before stays
                MessageBox.Show("Fehler beim laden!", "Fehler!");
                return;
            }
            // Replaced only after a successful read.
            loadedConfig = config;
            configToDialog();
        }

        private void removeBlacklistFile_Click(object sender, RoutedEventArgs e)
        {
            if (blacklist.SelectedItem != null)
                blacklist.Items.Remove(blacklist.SelectedItem);
        }

        private void removeService_Click(object sender, RoutedEventArgs e)
        {
            serviceCommand("remove");
        }

        private void removeTimedSyncFile_Click(object sender, RoutedEventArgs e)
        {
            if (timedSyncFiles.SelectedItem != null)
                timedSyncFiles.Items.Remove(timedSyncFiles.SelectedItem);
        }

        private void saveConfig_Click(object sender, RoutedEventArgs e)
        {
            loadedConfig.WatchPath = watchPath.Text;
            loadedConfig.AccessToken = accesstoken.Text;
            loadedConfig.AdvancedLogging = advancedlogging.IsChecked ?? false;
            loadedConfig.InitialCompare = fullsync.IsChecked ?? false;

            // The mask is rebuilt from zero by OR-ing every checked flag, so unchecking an entry
            // really removes its bit.
            loadedConfig.NotifyFilter = 0;
            foreach (NotifyFilterItem nfi in notifyFilterList.Items)
            {
                if (nfi.Checked)
                    loadedConfig.NotifyFilter |= nfi.Filter;
            }

            // Timed uploads are stored only when at least one file is listed; otherwise the
            // section is set to null together with its time filter.
            if (timedSyncFiles.Items.Count > 0)
            {
                loadedConfig.TimedUploads = new LSTimedUpload();
                loadedConfig.TimedUploads.TimeFilter = timedSyncFilter.Text;

                foreach (string timedFile in timedSyncFiles.Items)
                    loadedConfig.TimedUploads.Files.Add(timedFile);
            }
            else
                loadedConfig.TimedUploads = null;

            // A fresh list replaces the old one, so removed blacklist entries do not survive the
            // save.
            loadedConfig.FileBlacklist = new List<string>();
            foreach (string blacklisted in blacklist.Items)
                loadedConfig.FileBlacklist.Add(blacklisted);

            if (!LSSafeGuardConfig.WriteConfig(loadedConfig, file.Text))
                MessageBox.Show("Fehler beim speichern!", "Fehler!");
        }

        private void serviceCommand(string command)
        {
            // Saving first lets the client see the values currently shown in the dialog.
            saveConfig_Click(this, null);

            // The window stays disabled until the background task has finished; it is re-enabled
            // either there or in the catch below.
            IsEnabled = false;
            try
            {
                Process proc = new Process();
                proc.StartInfo.FileName = "LSSafeGuardClient.exe";
                proc.StartInfo.Arguments = command + " \"file=" + tmpFileName + "\"";
                proc.Start();

                // Polls every 100 ms on a worker thread so the UI thread is not blocked while the
                // client runs.
                new Task(() =>
                {
                    while (!proc.HasExited)
                        Task.Delay(100).Wait();
                    proc.Dispose();

                    string output = "";
                    try
                    {
                        output = File.ReadAllText(tmpFileName);
                    }
                    catch (Exception ex) { output = ex.ToString(); }

                    MessageBox.Show(output);

                    // The task is not on the UI thread, so touching the window has to go through
                    // the dispatcher.
                    Application.Current.Dispatcher.Invoke(() =>
                        {
                            Application.Current.MainWindow.IsEnabled = true;
                        });

                    File.Delete(tmpFileName);
                }).Start();
            }
            catch (Exception ex)
            {
                // Reached when the process cannot be started, so no task will re-enable the window
                // and this handler does it.
                MessageBox.Show(ex.Message, "Fehler!");
                IsEnabled = true;
            }
        }

        private void startService_Click(object sender, RoutedEventArgs e)
        {
            serviceCommand("start");
        }

        private void stopService_Click(object sender, RoutedEventArgs e)
        {
            serviceCommand("stop");
        }
    }

    class NotifyFilterItem : NotifyBase
    {
        private bool _Checked = false;
        private NotifyFilters _Filter;

        public NotifyFilterItem(NotifyFilters f)
        {
            _Filter = f;
        }

        /// <summary>
        /// Raising Checked lets the bound checkbox update when configToDialog sets it from code.
        /// </summary>
        public bool Checked { get { return _Checked; } set { _Checked = value; RaisePropertyChanged("Checked"); } }

        public NotifyFilters Filter { get { return _Filter; } }

        public string Name { get { return _Filter.ToString(); } }
    }
}
