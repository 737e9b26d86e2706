/*
 * Extension methods that decide, from a UserRole, whether it grants read access, write access or
 * the access of another role.
 */
using System;

namespace de.BrileTia.PIM.Objects
{
    public static class UserHelper
    {
        public static bool CanRead(this UserRole role) => role.IsIn(UserRole.Editor, UserRole.ReadOnlyUser,
            UserRole.ReadWriteUser, UserRole.TestUser);

        public static bool CanWrite(this UserRole role) => role.IsIn(UserRole.Editor, UserRole.ReadWriteUser);

        public static bool CheckAccess(this UserRole role, UserRole check)
        {
            if (role == check) return true;

            // Only the roles listed directly on this role's AccessTo attribute count; their own
            // AccessTo lists are not followed. A value with no enum member name makes GetField
            // return null, and GetCustomAttribute then throws.
            var attr = Attribute.GetCustomAttribute(role.GetType().GetField(role.ToString()),
                typeof(AccessToAttribute)) as AccessToAttribute;

            if (attr == null) return false;

            foreach (var userRole in attr.AccessTo)
                if (userRole == check) return true;

            return false;
        }

        private static bool IsIn(this UserRole role, params UserRole[] roles)
        {
            for (var i = 0; i < roles.Length; i++)
                if (roles[i] == role) return true;

            return false;
        }
    }
}
