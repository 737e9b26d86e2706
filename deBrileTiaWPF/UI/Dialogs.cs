using System;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.UI.Dialogs
{
    /// <summary>How a dialog window opens.</summary>
    public class DialogSettings
    {
        /// <param name="owner">The owner; null takes the application's active window.</param>
        /// <param name="isDialog">A dialog does not show in the task bar.</param>
        /// <param name="canResize">Whether the user may resize the window.</param>
        public DialogSettings(Window owner, bool isDialog, bool canResize, WindowStartupLocation startupLocation, params KeyAction[] keyActions)
        {
            Owner = owner;
            IsDialog = isDialog;
            CanResize = canResize;
            StartupLocation = startupLocation;
            KeyActions = keyActions ?? new KeyAction[0];
        }

        public Window Owner { get; }
        public bool IsDialog { get; }
        public bool CanResize { get; }
        public WindowStartupLocation StartupLocation { get; }
        public KeyAction[] KeyActions { get; }

        /// <summary>Applies the settings to a window that is about to open.</summary>
        public void ApplyTo(Window window)
        {
            var owner = Owner;
            if (owner == null && Application.Current != null && Application.Current.Dispatcher.CheckAccess())
            {
                foreach (Window candidate in Application.Current.Windows)
                {
                    if (candidate.IsActive && candidate != window)
                        owner = candidate;
                }
            }
            if (owner != null && owner != window)
                window.Owner = owner;
            window.ShowInTaskbar = !IsDialog;
            window.ResizeMode = CanResize ? ResizeMode.CanResize : ResizeMode.NoResize;
            window.WindowStartupLocation = owner == null && StartupLocation == WindowStartupLocation.CenterOwner ? WindowStartupLocation.CenterScreen : StartupLocation;
            foreach (var action in KeyActions)
                action.AttachTo(window);
        }
    }

    /// <summary>A key gesture with an action, handled while a window is open.</summary>
    public abstract class KeyAction
    {
        protected KeyAction(Action<KeyAction> action)
        {
            Action = action;
        }

        public Action<KeyAction> Action { get; }

        public void AttachTo(UIElement element)
        {
            element.PreviewKeyDown += (s, e) =>
            {
                if (Handle(e.Key))
                    e.Handled = true;
            };
        }

        /// <summary>Takes a pressed key; true when the key is used up by this action.</summary>
        public abstract bool Handle(Key key);
    }

    /// <summary>Fires when one key is pressed a number of times in a row.</summary>
    public class SingleKeyAction : KeyAction
    {
        private int pressed;

        public SingleKeyAction(Key key, int pressCount, bool handled, Action<KeyAction> action) : base(action)
        {
            Key = key;
            PressCount = pressCount;
            Handled = handled;
        }

        public Key Key { get; }
        public int PressCount { get; }
        /// <summary>Whether the key presses are kept from the window.</summary>
        public bool Handled { get; }

        public override bool Handle(Key key)
        {
            if (key != Key)
            {
                pressed = 0;
                return false;
            }
            if (++pressed >= PressCount)
            {
                pressed = 0;
                Action?.Invoke(this);
            }
            return Handled;
        }
    }
}

namespace de.BrileTia.UI.Util
{
    internal static class NamespaceMarker
    {
    }
}
