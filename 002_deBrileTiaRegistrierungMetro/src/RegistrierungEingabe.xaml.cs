/*
 * Dialog that collects registration data for the software named by the passed form, then writes
 * and checks a new registration when OK is pressed. The constructor copies the source form into
 * the view model and starts a background lookup of an existing registration. When the view model
 * reports loaded address data, focus moves to standort. After the dialog closes, the caller can
 * read NeueForm and NeuerStatus.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Core.Utils;
using de.BrileTia.Metro;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.Registrierung;
using System;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.Registrierung.Metro
{
    internal partial class RegistrierungEingabe : WindowBase
    {

        public RegistrierungEingabe(IRegForm sourceForm)
        {
            InitializeComponent();
            // If the resource key is missing, the ?. yields null and the title starts with the
            // separator.
            Title = TryFindResource("registrationActivation")?.ToString() + " - " + sourceForm.Softwarename;
            // This must run before TryLoadFromExistingRegistration, which reads Softwarename from
            // the copied data.
            vModel.RegFormData.CopyValuesToThis(sourceForm);
            vModel.DataLoadedEvent += AdressdatenHolen_DataLoadedEvent;
            vModel.TryLoadFromExistingRegistration();
        }

        public IRegForm NeueForm
        {
            get;
            private set;
        }

        public StatusResponse NeuerStatus
        {
            get;
            internal set;
        }

        private void AdressdatenHolen_DataLoadedEvent(object sender, EventArgs e)
        {
            // The event may be raised off the UI thread, so the focus changes go through the
            // dispatcher.
            Dispatcher.Invoke(() =>
            {
                FocusManager.SetFocusedElement(this, standort);
                ControlzEx.KeyboardNavigationEx.Focus(standort);
                standort.SelectAll();
            });
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return) && ok.IsEnabled)
            {
                // Ok_Click does not read its arguments, so null is passed.
                Ok_Click(this, null);
            }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                NeueForm = de.BrileTia.Registrierung.Registrierung.GetRegform(vModel.RegFormData.Softwarename, false);
                NeueForm.CopyValuesToThis(vModel.RegFormData);

                NeueForm.Write();
                NeuerStatus = Registrierung.RegistrierungPruefenMitLadebalken(NeueForm);
                if (NeuerStatus?.Exception != null)
                {
                    // The empty outer message lets GetAllMessages show the inner exception's text.
                    // On any failure DialogResult stays unset, so the dialog stays open even
                    // though the form was already written.
                    throw new Exception("", NeuerStatus.Exception);
                }

                DialogResult = true;
            }
            catch (Exception ex)
            {
                MetroMessageBox.Show(ex.GetAllMessages(), StringResourceLoader.Instance.FindString("error"));
            }


        }
    }
}
