/*
 * Holds registration form data as an object a UI can bind to. Each editable property stores its
 * value in a backing field and then raises a change notification with its own name, so bound
 * controls pick up the edit. Members without a setter return null or default values, so those
 * parts of IRegFormData carry no data here. DeviceID and LastModules are plain auto-properties
 * that raise no notification. CopyValuesToThis fills the object from another IRegFormData by way
 * of UpdateProperties.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using System;
using System.Collections.Generic;

namespace de.BrileTia.Registrierung.Metro
{
    class NotifyRegFormData : NotifyBase, IRegFormData
    {
        private string _Adresse;
        private string _EMail;
        private string _Firma;
        private UInt32 _Kundennummer;
        private string _Name;
        private string _PLZOrt;
        private string _Softwarename;
        private string _Standort;
        private int _TageOhneInternet;
        private string _Telefon;

        public string Adresse
        {
            get { return _Adresse; }
            set
            {
                _Adresse = value;
                // The string passed must match the property name exactly. If the property is
                // renamed and the string is not, bindings on it stop refreshing.
                RaisePropertyChanged("Adresse");
            }
        }

        /// <summary>
        /// This is an auto-property with no notification, so a bound view does not refresh when
        /// DeviceID changes.
        /// </summary>
        public Int64? DeviceID { get; set; }

        public string EMail
        {
            get { return _EMail; }
            set
            {
                _EMail = value;
                RaisePropertyChanged("EMail");
            }
        }

        public string Firma
        {
            get { return _Firma; }
            set
            {
                _Firma = value;
                RaisePropertyChanged("Firma");
            }
        }

        /// <summary>
        /// It always returns null and has no setter, so copying values from another form cannot
        /// fill it.
        /// </summary>
        public string IP { get { return null; } }

        public UInt32 Kundennummer
        {
            get { return _Kundennummer; }
            set
            {
                _Kundennummer = value;
                RaisePropertyChanged("Kundennummer");
            }
        }

        public bool LasReadResult { get { return default; } }

        /// <summary>
        /// Like DeviceID, it is settable but silent. Replacing the list or changing its contents
        /// raises no notification.
        /// </summary>
        public List<string> LastModules { get; set; }

        /// <summary>
        /// It is always 0 here, whatever TageOhneInternet holds.
        /// </summary>
        public int MaxTageOhneInternet { get { return default(int); } }

        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string PLZOrt
        {
            get { return _PLZOrt; }
            set
            {
                _PLZOrt = value;
                RaisePropertyChanged("PLZOrt");
            }
        }

        public bool RDPSession { get { return default; } }

        public string RoherSystemschluessel { get { return null; } }

        public string Softwarename
        {
            get { return _Softwarename; }
            set
            {
                _Softwarename = value;
                RaisePropertyChanged("Softwarename");
            }
        }

        public string Standort
        {
            get { return _Standort; }
            set
            {
                _Standort = value;
                RaisePropertyChanged("Standort");
            }
        }

        public string Systemschluessel { get { return null; } }

        public int TageOhneInternet
        {
            get { return _TageOhneInternet; }
            set
            {
                _TageOhneInternet = value;
                RaisePropertyChanged("TageOhneInternet");
            }
        }

        public string Telefon
        {
            get { return _Telefon; }
            set
            {
                _Telefon = value;
                RaisePropertyChanged("Telefon");
            }
        }

        public string Username { get { return null; } }

        public string Version { get { return null; } }

        /// <summary>
        /// rf is handed to UpdateProperties unchanged. Which values move and what a null rf does
        /// depend on that helper.
        /// </summary>
        public void CopyValuesToThis(IRegFormData rf)
        {
            this.UpdateProperties(rf);
        }
    }
}
