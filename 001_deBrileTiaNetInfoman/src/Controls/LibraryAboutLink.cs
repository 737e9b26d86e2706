/*
 * Control holding a library's name and web address, together with its license name, license
 * address and license font size. It has no logic of its own: all five values are dependency
 * properties registered in the static constructor, and the default style keyed by this type
 * decides how they are shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.NetInfoman.Controls {
	public class LibraryAboutLink : Control {
		public static readonly DependencyProperty LibraryLicenseFontSizeProperty;
		public static readonly DependencyProperty LibraryLicenseNameProperty;
		public static readonly DependencyProperty LibraryLicenseURLProperty;
		public static readonly DependencyProperty LibraryNameProperty;
		public static readonly DependencyProperty LibraryURLProperty;

		public double LibraryLicenseFontSize {
			get { return (double)GetValue(LibraryLicenseFontSizeProperty); }
			set { SetValue(LibraryLicenseFontSizeProperty, value); }
		}

		public string LibraryLicenseName {
			get { return (string)GetValue(LibraryLicenseNameProperty); }
			set { SetValue(LibraryLicenseNameProperty, value); }
		}

		public Uri LibraryLicenseURL {
			get { return (Uri)GetValue(LibraryLicenseURLProperty); }
			set { SetValue(LibraryLicenseURLProperty, value); }
		}

		public string LibraryName {
			get { return (string)GetValue(LibraryNameProperty); }
			set { SetValue(LibraryNameProperty, value); }
		}

		public Uri LibraryURL {
			get { return (Uri)GetValue(LibraryURLProperty); }
			set { SetValue(LibraryURLProperty, value); }
		}

		static LibraryAboutLink() {
			// The license font size defaults to 10; the string and Uri properties default to null.
			LibraryLicenseFontSizeProperty = DependencyProperty.Register("LibraryLicenseFontSize", typeof(double), typeof(LibraryAboutLink), new PropertyMetadata(10.0));
			LibraryLicenseNameProperty = DependencyProperty.Register("LibraryLicenseName", typeof(string), typeof(LibraryAboutLink));
			LibraryLicenseURLProperty = DependencyProperty.Register("LibraryLicenseURL", typeof(Uri), typeof(LibraryAboutLink));
			LibraryNameProperty = DependencyProperty.Register("LibraryName", typeof(string), typeof(LibraryAboutLink));
			LibraryURLProperty = DependencyProperty.Register("LibraryURL", typeof(Uri), typeof(LibraryAboutLink));

			// Without this override the control would use the base Control style rather than the
			// one defined for LibraryAboutLink.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(LibraryAboutLink), new FrameworkPropertyMetadata(typeof(LibraryAboutLink)));
		}
	}
}
