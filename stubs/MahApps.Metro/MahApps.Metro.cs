// Stand-in for MahApps.Metro (and the ControlzEx helper it brings), which the package registry
// does not serve. Only the members the suite calls, each done plainly with WPF's own windows:
// MetroWindow is a Window, the in-window dialogs are small modal windows.
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls.Dialogs")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }

    public enum Position
    {
        Left,
        Right,
        Top,
        Bottom
    }

    public static class TreeHelper
    {
        /// <summary>The first descendant of the type in the visual tree, depth first, or null.</summary>
        public static T FindChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                return null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var found = child as T ?? FindChild<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogResult
    {
        Canceled = -1,
        Negative = 0,
        Affirmative = 1
    }

    /// <summary>Controls an open progress dialog from any thread.</summary>
    public class ProgressDialogController
    {
        private readonly Window dialog;
        private readonly ProgressBar bar;

        internal ProgressDialogController(Window dialog, ProgressBar bar)
        {
            this.dialog = dialog;
            this.bar = bar;
        }

        public void SetIndeterminate()
        {
            dialog.Dispatcher.Invoke(() => bar.IsIndeterminate = true);
        }

        internal bool IsClosing { get; private set; }

        public Task CloseAsync()
        {
            return dialog.Dispatcher.InvokeAsync(() =>
            {
                IsClosing = true;
                dialog.Close();
            }).Task;
        }
    }

    public static class DialogManager
    {
        private static Window Dialog(MetroWindow owner, string title, UIElement content)
        {
            return new Window
            {
                Owner = owner,
                Title = title,
                Content = content,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false
            };
        }

        /// <summary>Shows a progress dialog over the window; completes once it is shown.</summary>
        public static Task<ProgressDialogController> ShowProgressAsync(this MetroWindow window, string title, string message, bool isCancelable = false)
        {
            var bar = new ProgressBar { Height = 6, Margin = new Thickness(0, 10, 0, 0) };
            var panel = new StackPanel { Margin = new Thickness(15), MinWidth = 300 };
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(bar);
            var dialog = Dialog(window, title, panel);
            var controller = new ProgressDialogController(dialog, bar);
            var shown = new TaskCompletionSource<ProgressDialogController>();
            dialog.ContentRendered += (s, e) => shown.TrySetResult(controller);
            // Without cancel, only the controller closes the dialog.
            dialog.Closing += (s, e) => e.Cancel = !isCancelable && !controller.IsClosing;
            dialog.Show();
            return shown.Task;
        }

        /// <summary>Shows a message over the window; completes when it is closed.</summary>
        public static Task<MessageDialogResult> ShowMessageAsync(this MetroWindow window, string title, string message)
        {
            var panel = new StackPanel { Margin = new Thickness(15), MaxWidth = 500 };
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap });
            var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 80, Margin = new Thickness(0, 10, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
            panel.Children.Add(ok);
            var dialog = Dialog(window, title, panel);
            var closed = new TaskCompletionSource<MessageDialogResult>();
            ok.Click += (s, e) => dialog.Close();
            dialog.Closed += (s, e) => closed.TrySetResult(MessageDialogResult.Affirmative);
            dialog.Show();
            return closed.Task;
        }
    }
}

namespace ControlzEx
{
    public static class KeyboardNavigationEx
    {
        /// <summary>Gives the element keyboard focus, with its focus visual.</summary>
        public static void Focus(UIElement element)
        {
            element.Dispatcher.BeginInvoke(new Action(() =>
            {
                element.Focus();
                Keyboard.Focus(element);
            }));
        }
    }
}
