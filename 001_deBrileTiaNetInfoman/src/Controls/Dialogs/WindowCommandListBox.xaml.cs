/*
 * Modal picker over window service entries. The constructor lists only the entries whose
 * CanExecute is true at construction time. Select shows the window and returns the chosen entry
 * when the user confirms, otherwise null. OK is enabled by selection changes only while an item is
 * selected.
 */
using MahApps.Metro.Controls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace de.BrileTia.NetInfoman.Controls.Dialogs
{
    /// <summary>
    /// Logique d'interaction pour WindowCommandListBox.xaml
    /// </summary>
    internal partial class WindowCommandListBox : MetroWindow
    {
        public WindowCommandListBox(IEnumerable<NetInfomanWindowServiceEntry> commands)
        {
            InitializeComponent();

            // Filtered once into a snapshot, so an entry that becomes executable later is not
            // shown. An empty input gives an empty list.
            var cmds = new List<NetInfomanWindowServiceEntry>();
            foreach (var cmd in commands)
            {
                if (cmd.CanExecute())
                    cmds.Add(cmd);
            }
            listBox.ItemsSource = cmds;
        }

        /// <summary>
        /// Null when nothing is selected, because the as cast yields null.
        /// </summary>
        public NetInfomanWindowServiceEntry SelectedItem { get { return listBox.SelectedItem as NetInfomanWindowServiceEntry; } }

        public static NetInfomanWindowServiceEntry Select(IEnumerable<NetInfomanWindowServiceEntry> commands)
        {
            var wcl = new WindowCommandListBox(commands);
            // For example, choosing an entry and pressing OK returns it, while Cancel or closing
            // the window returns null.
            if (wcl.ShowDialog() == true)
                return wcl.SelectedItem;
            else
                return null;
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection disables OK again, so confirming always has an item to
            // return.
            ok.IsEnabled = listBox.SelectedItem != null;
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
