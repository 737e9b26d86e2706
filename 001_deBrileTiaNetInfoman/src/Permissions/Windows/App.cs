/*
 * Application subclass declaring no members; all behaviour is inherited from Application.
 */
using System.Windows;

namespace de.BrileTia.NetInfoman.Permissions.Windows {
	class App : Application

	{
	}
}
