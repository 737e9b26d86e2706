using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using de.BrileTia.Core;

namespace de.BrileTia.Registrierung
{
    /// <summary>
    /// Checks registrations with the licence server. The server's address is the setting
    /// RegistrierungsServerAdresse (the application's appSettings); requests are form posts with
    /// an "aktion", answers are "key=value" lines.
    /// </summary>
    public static class Registrierung
    {
        public static IRegForm LastCheckedRegForm { get; private set; }

        public static IReadOnlyCollection<string> LastModules { get; private set; }

        public static StatusResponse LastStatusRsponse { get; private set; }

        public static string RegistrierungsServerAdresse { get; set; } = ConfigurationManager.AppSettings["RegistrierungsServerAdresse"];

        public static TraceSource TraceSource { get; } = new TraceSource("de.BrileTia.Registrierung");

        /// <summary>The form of a product; with load, filled with what this machine has stored.</summary>
        public static IRegForm GetRegform(string application, bool load)
        {
            var form = new Net45RegForm(application);
            if (load)
                form.Load();
            return form;
        }

        public static bool Loeschen(IRegForm form)
        {
            try
            {
                form.Delete();
                return true;
            }
            catch (Exception ex)
            {
                TraceSource.TraceEvent(TraceEventType.Error, 0, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Without a stored form the answer is LokaleIniNichtErstellt; otherwise the licence server
        /// decides, and an unreachable server gives WebError, or Expired once the days without it
        /// exceed MaxTageOhneInternet. Never null.
        /// </summary>
        public static StatusResponse RegistrierungPruefen(IRegForm form)
        {
            StatusResponse response;
            var stored = form as Net45RegForm;
            if (stored == null || !File.Exists(stored.IniPath))
            {
                response = StatusResponse.FromStatus(Status.LokaleIniNichtErstellt);
            }
            else
            {
                try
                {
                    var answer = Ask("pruefen", form);
                    Status status;
                    if (!answer.TryGetValue("status", out var text) || !Enum.TryParse(text, out status) || !Enum.IsDefined(typeof(Status), status))
                        throw new InvalidDataException("Unknown answer of the licence server");
                    answer.TryGetValue("module", out var modules);
                    response = new StatusResponse(status, null, status == Status.OK && !string.IsNullOrEmpty(modules) ? modules.Split(',').ToList().AsReadOnly() : null);
                    stored.WriteCheck(true);
                }
                catch (Exception ex) when (ex is WebException || ex is InvalidDataException || ex is InvalidOperationException)
                {
                    // Without the server the registration holds for MaxTageOhneInternet days.
                    stored.WriteCheck(false);
                    response = new StatusResponse(stored.TageOhneInternet > stored.MaxTageOhneInternet ? Status.Expired : Status.WebError, ex);
                }
            }
            response.Form = form;
            LastCheckedRegForm = form;
            LastStatusRsponse = response;
            LastModules = response.Modules;
            return response;
        }

        /// <summary>Fills the form with the registration the server knows for this machine; false when there is none.</summary>
        public static bool FillFormFromExistingMaschine(IRegForm form)
        {
            var answer = Ask("maschine", form);
            if (!answer.ContainsKey(nameof(IRegFormData.Kundennummer)))
                return false;
            form.CopyValuesToThis(FormFromAnswer(form, answer));
            return true;
        }

        /// <summary>Writes the address the server knows for the customer number into the form.</summary>
        public static void FillFormFromExistingCustomerNumber(IRegFormData form)
        {
            var answer = Ask("kunde", form);
            if (!answer.ContainsKey(nameof(IRegFormData.Kundennummer)))
                throw new InvalidOperationException("Kundennummer " + form.Kundennummer + " ist nicht bekannt.");
            form.UpdateProperties(FormFromAnswer(form, answer));
        }

        /// <summary>Whether the licence server accepts the service password; not when it can't be asked.</summary>
        public static bool PasswortPruefen(string passwort)
        {
            try
            {
                var answer = Ask("passwort", null, new NameValueCollection { { "passwort", passwort } });
                return answer.TryGetValue("passwort", out var result) && result == "ok";
            }
            catch (Exception ex) when (ex is WebException || ex is InvalidOperationException)
            {
                TraceSource.TraceEvent(TraceEventType.Warning, 0, ex.ToString());
                return false;
            }
        }

        /// <summary>The form's values with the customer's data from the server's answer.</summary>
        private static Net45RegForm FormFromAnswer(IRegFormData form, Dictionary<string, string> answer)
        {
            var found = new Net45RegForm(form.Softwarename);
            found.UpdateProperties(form);
            found.Kundennummer = uint.Parse(answer[nameof(IRegFormData.Kundennummer)]);
            answer.TryGetValue(nameof(IRegFormData.Firma), out var firma);
            answer.TryGetValue(nameof(IRegFormData.Adresse), out var adresse);
            answer.TryGetValue(nameof(IRegFormData.PLZOrt), out var plzOrt);
            answer.TryGetValue(nameof(IRegFormData.Standort), out var standort);
            found.Firma = firma;
            found.Adresse = adresse;
            found.PLZOrt = plzOrt;
            found.Standort = standort;
            return found;
        }

        private static Dictionary<string, string> Ask(string aktion, IRegFormData form, NameValueCollection values = null)
        {
            if (string.IsNullOrWhiteSpace(RegistrierungsServerAdresse))
                throw new InvalidOperationException("RegistrierungsServerAdresse is not set");
            values = values ?? new NameValueCollection();
            values["aktion"] = aktion;
            if (form != null)
            {
                values["Softwarename"] = form.Softwarename;
                values["Kundennummer"] = form.Kundennummer.ToString();
                values["Standort"] = form.Standort;
                values["Systemschluessel"] = form.Systemschluessel;
                values["DeviceID"] = form.DeviceID?.ToString();
            }
            using (var client = new WebClient())
            {
                var text = Encoding.UTF8.GetString(client.UploadValues(RegistrierungsServerAdresse, values));
                var answer = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var line in text.Split('\n'))
                {
                    var separator = line.IndexOf('=');
                    if (separator > 0)
                        answer[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
                return answer;
            }
        }
    }
}
