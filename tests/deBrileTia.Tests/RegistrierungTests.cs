using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using de.BrileTia.Registrierung;
using Xunit;
using Core = de.BrileTia.Registrierung.Registrierung;

namespace deBrileTia.Tests
{
    /// <summary>The licence core against the licence-server stand-in, which always refuses.</summary>
    public class RegistrierungTests
    {
        private static readonly string settingsHome = TestUtil.NewTempDir();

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
        public void CheckIsRefusedWithoutIniAndByTheServer()
        {
            var address = StartServer(out var server);
            try
            {
                Core.RegistrierungsServerAdresse = address;
                var form = NewForm("Pruefen" + Guid.NewGuid().ToString("N"));
                var status = Core.RegistrierungPruefen(form);
                Assert.Equal(Status.LokaleIniNichtErstellt, status.Status);
                Assert.Same(form, Core.LastCheckedRegForm);

                form.Write();
                status = Core.RegistrierungPruefen(form);
                Assert.Equal(Status.Expired, status.Status);
                Assert.Null(status.Modules);
                Assert.Same(status, Core.LastStatusRsponse);
                Assert.Null(Core.LastModules);

                Assert.False(Core.FillFormFromExistingMaschine(form));
                Assert.Throws<InvalidOperationException>(() => Core.FillFormFromExistingCustomerNumber(form));
                Assert.False(Core.PasswortPruefen("irgendwas"));
            }
            finally
            {
                server.Kill();
            }

            Core.RegistrierungsServerAdresse = "http://127.0.0.1:1/";
            var unreachable = Core.RegistrierungPruefen(Core.GetRegform(Core.LastCheckedRegForm.Softwarename, true));
            Assert.Equal(Status.WebError, unreachable.Status);
            Assert.IsType<WebException>(unreachable.Exception);
            Assert.False(Core.PasswortPruefen("irgendwas"));
        }

        [Fact]
        public void FormWriteLoadDeleteAndLoeschen()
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
            Assert.Equal(Path.GetDirectoryName(((Net45RegForm)form).IniPath), loaded.GetSettingDirectory());

            loaded.Delete();
            Assert.False(Core.GetRegform(product, true).LasReadResult);
            form.Write();
            Assert.True(Core.Loeschen(Core.GetRegform(product, true)));
            Assert.False(Core.GetRegform(product, true).LasReadResult);
        }

        [Fact]
        public void NotifyRegFormDataCopiesOnlyWritableValues()
        {
            var data = (IRegFormData)Activator.CreateInstance(Type.GetType("de.BrileTia.Registrierung.Metro.NotifyRegFormData, de.BrileTia.Registrierung.Metro", true), true);
            var source = NewForm("Copy");
            var changed = 0;
            ((System.ComponentModel.INotifyPropertyChanged)data).PropertyChanged += (s, e) => changed++;
            data.GetType().GetMethod("CopyValuesToThis").Invoke(data, new object[] { source });
            Assert.Equal(12345u, data.Kundennummer);
            Assert.Equal("Muster GmbH", data.Firma);
            Assert.Equal("Copy", data.Softwarename);
            Assert.Equal(new[] { "A", "B" }, data.LastModules);
            Assert.Null(data.Systemschluessel);
            Assert.Equal(0, data.MaxTageOhneInternet);
            Assert.True(changed >= 5);
        }
    }
}
