/*
 * View model for the entry dialog that holds the registration form data, revalidates it on each
 * change and fills it from existing data. RegFormData is created lazily, and its change
 * notifications recompute FormIsValid. IsLoading brackets both loading paths.
 * TryLoadFromExistingRegistration fills the form from the existing machine registration on a
 * background task. The AdressdatenHolen command fills it from a customer number and then raises
 * DataLoadedEvent.
 */
using de.BrileTia.Core.Utils;
using de.BrileTia.Metro.Dialogs;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using de.BrileTia.Core.UI;
using de.BrileTia.Core;

namespace de.BrileTia.Registrierung.Metro
{
    internal class RegistrierungEingabeViewModel : NotifyBase
    {

        private TaskRelayICommand _AdressdatenHolen;

        private bool _FormIsValid;

        private bool _IsLoading;

        private NotifyRegFormData _RegFormData;

        /// <summary>
        /// Raised when the address lookup has filled the form.
        /// </summary>
        public event EventHandler DataLoadedEvent;

        /// <summary>
        /// The command is enabled only for a Kundennummer above 9000, and errors go to a message
        /// box instead of the command. The inner finally clears IsLoading before the catch runs, so
        /// the flag is reset even when the lookup fails.
        /// </summary>
        public ICommand AdressdatenHolen => _AdressdatenHolen ?? (_AdressdatenHolen = new TaskRelayICommand((p) => RegFormData.Kundennummer > 9000, (o, dispatcher) =>
        {
            try
            {
                IsLoading = true;
                try
                {
                    de.BrileTia.Registrierung.Registrierung.FillFormFromExistingCustomerNumber(RegFormData);
                    DataLoadedEvent?.Invoke(this, EventArgs.Empty);
                }
                finally
                {
                    IsLoading = false;
                }
            }
            catch (Exception ex)
            {
                MetroMessageBox.Show(ex.ToDetailedString(), StringResourceLoader.Instance.FindString("error"), MetroMessageBoxButton.OK, MessageBoxImage.Error);
            }
        }));

        public bool FormIsValid
        {
            get
            {
                return _FormIsValid;
            }
            set
            {
                _FormIsValid = value;
                RaisePropertyChanged();
            }
        }

        public bool IsLoading
        {
            get
            {
                return _IsLoading;
            }
            set
            {
                _IsLoading = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// It is created on first access and subscribed exactly once, so each later property change
        /// recomputes FormIsValid.
        /// </summary>
        public NotifyRegFormData RegFormData
        {
            get
            {
                if (_RegFormData == null)
                {
                    _RegFormData = new NotifyRegFormData();
                    _RegFormData.PropertyChanged += RegFormData_PropertyChanged;
                }
                return _RegFormData;
            }
        }

        public void TryLoadFromExistingRegistration()
        {
            // This runs off the UI thread. An exception is not caught here and only ends the task,
            // while the finally still clears IsLoading. Values are copied only when the machine
            // lookup returns true.
            Task.Run(() =>
            {
                IsLoading = true;
                try
                {
                    var f = de.BrileTia.Registrierung.Registrierung.GetRegform(RegFormData.Softwarename, false);
                    if (de.BrileTia.Registrierung.Registrierung.FillFormFromExistingMaschine(f))
                    {
                        RegFormData.CopyValuesToThis(f);
                    }
                }
                finally
                {
                    IsLoading = false;
                }
            });
        }

        private void RegFormData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Null text fields compare as false, so a missing value fails the check. For example,
            // Kundennummer 9500 enables the lookup command but leaves the form invalid, because
            // this check needs at least 9876.
            FormIsValid = RegFormData.Kundennummer >= 9876 && RegFormData.Firma?.Length >= 2 && RegFormData.Adresse?.Length >= 2 && RegFormData.PLZOrt?.Length >= 3 && RegFormData.Standort?.Length >= 2;
        }
    }

}
