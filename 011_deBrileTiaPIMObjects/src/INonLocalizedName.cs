/*
 * Exposes a settable NonLocalizedName string on implementing objects.
 */
namespace de.BrileTia.PIM.Objects
{
    public interface INonLocalizedName
    {
        string NonLocalizedName { get; set; }
    }
}
