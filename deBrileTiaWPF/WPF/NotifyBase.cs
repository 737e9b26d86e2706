namespace de.BrileTia.Core.WPF
{
    /// <summary>The WPF parts' name for the one NotifyBase of de.BrileTia.Core.UI.</summary>
    public class NotifyBase : de.BrileTia.Core.UI.NotifyBase
    {
    }
}
