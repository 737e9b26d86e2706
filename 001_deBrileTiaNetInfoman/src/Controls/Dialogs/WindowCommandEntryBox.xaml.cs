/*
 * Modal prompt for a single masked text entry. GetText shows it and returns the entered Password
 * only when the dialog is confirmed, otherwise null. Confirmation comes from OK or Return, and
 * Return counts only while OK is enabled. Cancel or Escape closes it with a false result.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace de.BrileTia.NetInfoman.Controls.Dialogs
{
    /// <summary>
    /// Logique d'interaction pour WindowCommandEntryBox.xaml
    /// </summary>
    internal partial class WindowCommandEntryBox : MetroWindow
    {
        private WindowCommandEntryBox()
        {
            InitializeComponent();
        }

        public static string GetText()
        {
            var wcl = new WindowCommandEntryBox();
            // ShowDialog returns true only after OK or Return set DialogResult to true. False or
            // null, such as closing the window, yields null.
            if (wcl.ShowDialog() == true)
                return wcl.textBox.Password;
            else
                return null;
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    // Checking ok.IsEnabled keeps Return from confirming when the OK button itself
                    // could not be clicked.
                    if (ok.IsEnabled)
                        this.DialogResult = true;
                    break;
                case Key.Escape:
                    this.DialogResult = false;
                    break;
            }
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Both logical and keyboard focus are set so typing goes into the box as soon as the
            // window appears.
            textBox.Focus();
            Keyboard.Focus(textBox);
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
