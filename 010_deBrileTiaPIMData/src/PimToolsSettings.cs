/*
 * Holds tool settings (default credentials, tracing, an import option) and raises a change
 * notification from each setter. The plain-text password is kept out of XML; SecretDefaultPassword
 * carries it instead as Base64 of its UTF-16 bytes with every bit inverted, and assigning that
 * property decodes back into DefaultPasword.
 */
using de.BrileTia.Core.UI;
using System;
using System.Text;
using System.Xml.Serialization;

namespace de.BrileTia.PIM.Data
{
    [Serializable]
    public class PimToolsSettings : NotifyBase
    {
        private string _DefaultPasword;
        private string _DefaultUsername;
        private bool _EnableTrace;
        private bool _ImportSkipInvalidNumberErrors;

        [XmlIgnore]
        public string DefaultPasword
        {
            get { return _DefaultPasword; }
            set
            {
                _DefaultPasword = value;
                RaisePropertyChanged(nameof(DefaultPasword));
            }
        }

        public string DefaultUsername
        {
            get { return _DefaultUsername; }
            set
            {
                _DefaultUsername = value;
                RaisePropertyChanged(nameof(DefaultUsername));
            }
        }

        public bool EnableTrace
        {
            get { return _EnableTrace; }
            set
            {
                _EnableTrace = value;
                RaisePropertyChanged(nameof(EnableTrace));
            }
        }

        public bool ImportSkipInvalidNumberErrors
        {
            get { return _ImportSkipInvalidNumberErrors; }
            set
            {
                _ImportSkipInvalidNumberErrors = value;
                RaisePropertyChanged(nameof(ImportSkipInvalidNumberErrors));
            }
        }

        /// <summary>
        /// Example: the text "A" is UTF-16 bytes 0x41 0x00, inverted to 0xBE 0xFF, then Base64
        /// "vv8="; a null password gives an empty string.
        /// </summary>
        public string SecretDefaultPassword
        {
            get
            {
                var arr = Encoding.Unicode.GetBytes(DefaultPasword ?? string.Empty);
                SwitchBits(arr);
                return Convert.ToBase64String(arr);
            }
            set
            {
                // Null counts as empty and yields an empty password; text that is not valid Base64
                // makes Convert.FromBase64String throw before DefaultPasword changes.
                var bytes = Convert.FromBase64String(value ?? string.Empty);
                SwitchBits(bytes);
                DefaultPasword = Encoding.Unicode.GetString(bytes);
                RaisePropertyChanged(nameof(SecretDefaultPassword));
            }

        }

        /// <summary>
        /// Inverting twice restores the original bytes, so one routine serves both directions; the
        /// array is changed in place.
        /// </summary>
        private static void SwitchBits(byte[] arr)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = (byte)~arr[i];
            }
        }
    }
}
