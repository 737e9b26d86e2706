/*
 * ContentControl with no members of its own; its static constructor makes WPF use the default
 * style keyed by this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.NetInfoman.Controls {
	public class LeftArrowContentControl : ContentControl {
		static LeftArrowContentControl() {
			LeftArrowContentControl.DefaultStyleKeyProperty.OverrideMetadata(typeof(LeftArrowContentControl), new FrameworkPropertyMetadata(typeof(LeftArrowContentControl)));
		}
	}
}
