/*
 * Four size values, Original through Small, numbered 0 to 3 in order.
 */
namespace de.BrileTia.PIM.Objects
{
    public enum ImageSize
    {
        Original,
        Large,
        Medium,
        Small
    }
}
