/*
 * User with two flags derived from LimitSupplierAccess, both false for any other limit type, plus
 * a list of supplier entries.
 */
using System.Collections.Generic;

namespace de.BrileTia.PIM.Objects
{
    public class ServerUser : User
    {
        public bool SupplierAccessIsBlcklist => LimitSupplierAccess == SupplierAccessLimitType.Blacklist;
        public bool SupplierAccessIsWhitelist => LimitSupplierAccess == SupplierAccessLimitType.Whitelist;
        public List<string> SupplierAccessWhiteOrBlacklist { get; set; }
    }
}
