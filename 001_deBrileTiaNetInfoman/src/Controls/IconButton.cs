/*
 * Button carrying icon content and an icon position of the Position type, both read by its own
 * default style.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace de.BrileTia.NetInfoman.Controls {
	public class IconButton : Button {
		public static readonly DependencyProperty IconContentProperty;
		public static readonly DependencyProperty IconPositionProperty;

		public object IconContent {
			get { return GetValue(IconContentProperty); }
			set { SetValue(IconContentProperty, value); }
		}

		public Position IconPosition {
			get { return (Position)GetValue(IconPositionProperty); }
			set { SetValue(IconPositionProperty, value); }
		}

		static IconButton() {
			// Registered without metadata, so IconContent starts null and IconPosition starts at
			// the Position enum's default value.
			IconContentProperty = DependencyProperty.Register("IconContent", typeof(object), typeof(IconButton));
			IconPositionProperty = DependencyProperty.Register("IconPosition", typeof(Position), typeof(IconButton));

			DefaultStyleKeyProperty.OverrideMetadata(typeof(IconButton), new FrameworkPropertyMetadata(typeof(IconButton)));
		}
	}
}
