/*
 * Label subtype whose appearance comes from a default style keyed by HeaderControl.
 */
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.NetInfoman.Controls {
	public class HeaderControl : Label {
		static HeaderControl() {
			HeaderControl.DefaultStyleKeyProperty.OverrideMetadata(typeof(HeaderControl), new FrameworkPropertyMetadata(typeof(HeaderControl)));
		}
	}
}
