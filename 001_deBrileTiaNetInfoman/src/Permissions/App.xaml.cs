using System.Windows;

namespace de.BrileTia.NetInfoman.Permissions {
	partial class App : Application {

	}
}
