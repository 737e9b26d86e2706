using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace de.BrileTia.NetInfoman.Themes {
	/// <summary>
	/// The controls' default styles; a link of LibraryAboutLink opens its address in the browser.
	/// </summary>
	public partial class Generic : ResourceDictionary {
		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e) {
			if (e.Uri != null) {
				Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
			}
			e.Handled = true;
		}
	}
}
