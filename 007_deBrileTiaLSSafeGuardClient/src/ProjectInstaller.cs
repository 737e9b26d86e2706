/*
 * Marked with RunInstaller(true) so that installer tools find it, this installs one Windows
 * service, LSSafeGuardService, which runs under the LocalSystem account and starts automatically
 * when the system starts.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace de.BrileTia.LSSafeGuardClient
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        private ServiceProcessInstaller serviceProcessInstaller;
        private ServiceInstaller serviceInstaller;

        public ProjectInstaller()
        {
            serviceProcessInstaller = new ServiceProcessInstaller();
            serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
            serviceInstaller = new ServiceInstaller();
            // This must equal the ServiceName of the ServiceBase that the process runs, or the
            // installed service cannot start under this name.
            serviceInstaller.ServiceName = "LSSafeGuardService";
            serviceInstaller.StartType = ServiceStartMode.Automatic;
            Installers.AddRange(new Installer[] { serviceProcessInstaller, serviceInstaller });
        }
    }
}
