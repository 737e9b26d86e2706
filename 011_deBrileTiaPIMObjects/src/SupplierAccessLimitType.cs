/*
 * None, Whitelist or Blacklist, with None as default value 0.
 */
namespace de.BrileTia.PIM.Objects
{
    public enum SupplierAccessLimitType
    {
        None,
        Whitelist,
        Blacklist
    }
}
