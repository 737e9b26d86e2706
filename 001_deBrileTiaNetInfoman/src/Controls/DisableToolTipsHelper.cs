/*
 * Attached property that switches tooltips on or off for a whole subtree. It inherits down the
 * element tree with a default of true, and each change is copied into ToolTipService.IsEnabled on
 * the element.
 */
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.NetInfoman.Controls {
	internal static class DisableToolTipsHelper {
		public static readonly DependencyProperty IsToolTipEnabledProperty =
			DependencyProperty.RegisterAttached("IsToolTipEnabled",
				typeof(bool), typeof(DisableToolTipsHelper),
				new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits,
					new PropertyChangedCallback(IsToolTipEnabledPropertyChanged)));

		public static bool GetIsToolTipEnabled(FrameworkElement obj) {
			return (bool)obj.GetValue(IsToolTipEnabledProperty);
		}

		public static void SetIsToolTipEnabled(FrameworkElement obj, bool value) {
			obj.SetValue(IsToolTipEnabledProperty, value);
		}

		/// <summary>
		/// Objects that are not FrameworkElement are ignored; the new value is applied unchanged.
		/// </summary>
		private static void IsToolTipEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			FrameworkElement element = d as FrameworkElement;
			if (element != null)
				element.SetValue(ToolTipService.IsEnabledProperty, e.NewValue);
		}
	}
}
