/*
 * Loading window with an Abbrechen button that closes it with a false dialog result.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Core.Utils;
using de.BrileTia.Metro;
using de.BrileTia.Metro.Dialogs;
using System.Windows;

namespace de.BrileTia.Registrierung.Metro
{
    internal partial class RegistrierungLaden : WindowBase
    {

        public RegistrierungLaden()
        {
            InitializeComponent();
        }

        private void Abbrechen_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }

}
