/*
 * Footer bar built as an ItemsControl with a close button. Items that are not already
 * FooterControlItem instances are wrapped in one, and both types take their look from default
 * styles keyed by their own type. After the template is applied, clicks on its PART_CloseButton
 * are reported to listeners as CloseClicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace de.BrileTia.NetInfoman.Controls {
	/// <summary>
	/// Provides a footer bar for NetInfoman Windows.
	/// </summary>
	[TemplatePart(Name = "PART_CloseButton", Type = typeof(Button))]
	public class FooterControl : ItemsControl {
		/// <summary>
		/// Both are registered in the static constructor without metadata, so they default to null.
		/// </summary>
		public static readonly DependencyProperty BeendenButtonContentProperty;
		public static readonly DependencyProperty BeendenButtonIconContentProperty;

		public event EventHandler CloseClicked;

		/// <summary>
		/// Gets/Sets the content of the Beenden-Button.
		/// </summary>
		public object BeendenButtonContent {
			get { return GetValue(BeendenButtonContentProperty); }
			set { SetValue(BeendenButtonContentProperty, value); }
		}

		/// <summary>
		/// Gets/Sets the icon for the Beenden-Button.
		/// </summary>
		public object BeendenButtonIconContent {
			get { return GetValue(BeendenButtonIconContentProperty); }
			set { SetValue(BeendenButtonIconContentProperty, value); }
		}

		/// <summary>
		/// Registered without a default, so it starts as Visibility.Visible, the enum's zero value.
		/// </summary>
		public static readonly DependencyProperty CloseButtonVisibilityProperty;

		public Visibility CloseButtonVisibility {
			get { return (Visibility)GetValue(CloseButtonVisibilityProperty); }
			set { SetValue(CloseButtonVisibilityProperty, value); }
		}

		public static readonly DependencyProperty LeftButtonBackgroundProperty;

		/// <summary>
		/// Background of the close button on the left.
		/// </summary>
		public Brush LeftButtonBackground {
			get { return (Brush)GetValue(LeftButtonBackgroundProperty); }
			set { SetValue(LeftButtonBackgroundProperty, value); }
		}

		/// <summary>
		/// The only property here with an explicit default, which is true.
		/// </summary>
		public static readonly DependencyProperty ShowAdditionalButtonsBarProperty;

		public bool ShowAdditionalButtonsBar {
			get { return (bool)GetValue(ShowAdditionalButtonsBarProperty); }
			set { SetValue(ShowAdditionalButtonsBarProperty, value); }
		}

		/// <summary>
		/// Holds the template's close button and is assigned in OnApplyTemplate.
		/// </summary>
		private Button PART_CloseButton;

		static FooterControl() {
			BeendenButtonContentProperty = DependencyProperty.Register("BeendenButtonContent", typeof(object), typeof(FooterControl));
			BeendenButtonIconContentProperty = DependencyProperty.Register("BeendenButtonIconContent", typeof(object), typeof(FooterControl));
			CloseButtonVisibilityProperty = DependencyProperty.Register("CloseButtonVisibility", typeof(Visibility), typeof(FooterControl));
			LeftButtonBackgroundProperty = DependencyProperty.Register("LeftButtonBackground", typeof(Brush), typeof(FooterControl));
			ShowAdditionalButtonsBarProperty = DependencyProperty.Register("ShowAdditionalButtonsBar", typeof(bool), typeof(FooterControl), new PropertyMetadata(true));

			// Makes WPF look up the style keyed by this type instead of the ItemsControl style.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(FooterControl), new FrameworkPropertyMetadata(typeof(FooterControl)));
		}

		/// <summary>
		/// The template must provide a Button named PART_CloseButton for the close click to reach
		/// CloseClicked.
		/// </summary>
		public override void OnApplyTemplate() {
			PART_CloseButton = GetTemplateChild("PART_CloseButton") as Button;
			PART_CloseButton.Click += PART_CloseButton_Click;
		}

		/// <summary>
		/// Each generated container is a FooterControlItem, so items pick up that type's style.
		/// </summary>
		protected override DependencyObject GetContainerForItemOverride() {
			return new FooterControlItem();
		}

		/// <summary>
		/// Items that are already FooterControlItem are used directly rather than wrapped again.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item) {
			return item is FooterControlItem;
		}

		private void PART_CloseButton_Click(object sender, RoutedEventArgs e) {
			CloseClicked?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Content host for footer items; its static constructor only points it to its own default
	/// style.
	/// </summary>
	public class FooterControlItem : ContentControl {
		static FooterControlItem() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(FooterControlItem), new FrameworkPropertyMetadata(typeof(FooterControlItem)));
		}
	}
}
