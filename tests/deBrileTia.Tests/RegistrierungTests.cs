/*
 * Tests the registration library. Forms are written as INI files under XDG_DATA_HOME, and the
 * Metro check talks to a local HTTP licence server run by python3 on a free port. Each test uses a
 * product name with a new GUID so the forms do not collide, while every test in the class shares
 * one settings directory. The check test takes a form through four states: no INI yet, refused by
 * the server, server unreachable, and offline too long.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using de.BrileTia.Registrierung;
using Xunit;
using Core = de.BrileTia.Registrierung.Registrierung;
using Metro = de.BrileTia.Registrierung.Metro.Registrierung;

namespace deBrileTia.Tests
{
    /// <summary>The licence core against the licence-server stand-in, which always refuses.</summary>
    public class RegistrierungTests
    {
        /// <summary>
        /// Static, so every test in the class uses the same directory.
        /// </summary>
        private static readonly string settingsHome = TestUtil.NewTempDir();

        /// <summary>
        /// Frees a loopback port, runs the licence script on it and waits with a limit of 10 until
        /// a TCP connect succeeds, then returns the base URL. The caller must kill the returned
        /// process.
        /// </summary>
        private static string StartServer(out System.Diagnostics.Process server)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            server = TestUtil.Start("python3", $"\"{Path.Combine(TestUtil.RepoRoot, "stubs", "licenseserver.py")}\" --port {port}");
            Assert.True(TestUtil.WaitUntil(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; } }, 10));
            return $"http://127.0.0.1:{port}/";
        }

        private static IRegForm NewForm(string product)
        {
            // The variable is set before GetRegform, so the form's IniPath lies under
            // settingsHome, as the assert checks.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", settingsHome);
            var form = (Net45RegForm)Core.GetRegform(product, false);
            Assert.StartsWith(settingsHome, form.IniPath);
            form.Kundennummer = 12345;
            form.Firma = "Muster GmbH";
            form.Standort = "Lager";
            form.LastModules = new System.Collections.Generic.List<string> { "A", "B" };
            return form;
        }

        [Fact]
        public void CheckCountsTheDaysWithoutTheServer()
        {
            var product = "Pruefen" + Guid.NewGuid().ToString("N");
            NewForm(product);
            var address = StartServer(out var server);
            try
            {
                Core.RegistrierungsServerAdresse = address;
                var form = Metro.GetRegForm(product);
                // NewForm filled the form but did not write it. So the read finds no INI, and the
                // check reports LokaleIniNichtErstellt while remembering this form as
                // LastCheckedRegForm.
                Assert.False(form.LasReadResult);
                Assert.Equal(Status.LokaleIniNichtErstellt, Metro.RegistrierungPruefen(form).Status);
                Assert.Same(form, Metro.LastCheckedRegForm);

                form.Write();
                // Once written, the form is checked with the server, which refuses it. The result
                // is Expired with no exception, it is kept as LastStatusRsponse, and no modules
                // are stored.
                var status = Metro.RegistrierungPruefen(form);
                Assert.Equal(Status.Expired, status.Status);
                Assert.Null(status.Exception);
                Assert.Same(status, Metro.LastStatusRsponse);
                Assert.Null(Metro.LastModules);

                // Against this server the machine lookup fails, the customer-number lookup throws,
                // and any password is refused.
                Assert.False(Core.FillFormFromExistingMaschine(form));
                Assert.Throws<InvalidOperationException>(() => Core.FillFormFromExistingCustomerNumber(form));
                Assert.False(Core.PasswortPruefen("irgendwas"));
            }
            finally
            {
                server.Kill();
            }

            // The server last answered three days ago and can't be reached now.
            var stored = (Net45RegForm)Metro.GetRegForm(product);
            // The server answered, so no days without internet are counted yet.
            Assert.Equal(0, stored.TageOhneInternet);
            stored.LetztePruefung = DateTime.Now.AddDays(-3);
            stored.Write();
            // Nothing answers on port 1, so the check fails with a WebException. Days are then
            // counted from LetztePruefung, which gives 3.
            Core.RegistrierungsServerAdresse = "http://127.0.0.1:1/";
            var unreachable = Metro.RegistrierungPruefen(Metro.GetRegForm(product));
            Assert.Equal(Status.WebError, unreachable.Status);
            Assert.IsType<WebException>(unreachable.Exception);
            Assert.Equal(3, Metro.GetRegForm(product).TageOhneInternet);
            Assert.False(Core.PasswortPruefen("irgendwas"));

            // Past MaxTageOhneInternet the registration has expired, also with no address at all.
            stored.LetztePruefung = DateTime.Now.AddDays(-stored.MaxTageOhneInternet - 1);
            stored.Write();
            // With an empty address and one day past MaxTageOhneInternet, the check reports
            // Expired and the count is the limit plus one.
            Core.RegistrierungsServerAdresse = "";
            Assert.Equal(Status.Expired, Metro.RegistrierungPruefen(Metro.GetRegForm(product)).Status);
            Assert.Equal(stored.MaxTageOhneInternet + 1, Metro.GetRegForm(product).TageOhneInternet);

            // After Loeschen a new read finds no form.
            Assert.True(Metro.Loeschen(product));
            Assert.False(Metro.GetRegForm(product).LasReadResult);
        }

        [Fact]
        public void FormWriteAndLoad()
        {
            var product = "Form" + Guid.NewGuid().ToString("N");
            var form = NewForm(product);
            form.Write();
            var loaded = Core.GetRegform(product, true);
            Assert.True(loaded.LasReadResult);
            Assert.Equal(12345u, loaded.Kundennummer);
            Assert.Equal("Muster GmbH", loaded.Firma);
            Assert.Equal(new[] { "A", "B" }, loaded.LastModules);
            Assert.Equal(form.Systemschluessel, loaded.Systemschluessel);
            // GetSettingDirectory is the folder that holds the INI file.
            Assert.Equal(Path.GetDirectoryName(((Net45RegForm)form).IniPath), loaded.GetSettingDirectory());
        }

        [Fact]
        public void RegistrationWrittenThroughTheDialogKeepsTheLimit()
        {
            // As RegistrierungEingabe does: the dialog's data into a new form, which is written.
            var data = (IRegFormData)Activator.CreateInstance(Type.GetType("de.BrileTia.Registrierung.Metro.NotifyRegFormData, de.BrileTia.Registrierung.Metro", true), true);
            var product = "Copy" + Guid.NewGuid().ToString("N");
            data.GetType().GetMethod("CopyValuesToThis").Invoke(data, new object[] { NewForm(product) });
            // The data copied from an unwritten form holds a limit of 0, yet the form written from
            // it loads with 30.
            Assert.Equal(0, data.MaxTageOhneInternet);
            var neueForm = Core.GetRegform(product, false);
            neueForm.CopyValuesToThis(data);
            neueForm.Write();
            var loaded = Core.GetRegform(product, true);
            Assert.Equal(12345u, loaded.Kundennummer);
            Assert.Equal("Muster GmbH", loaded.Firma);
            Assert.Equal(30, loaded.MaxTageOhneInternet);
        }
    }
}
