/*
 * Builds the supplier-access filters and runs the login checks for PIM users against the database.
 * Login first tries the configured "selritia" maintenance login, which creates that user's row on
 * first use. Otherwise it loads the user by username and checks password hash, role, active state,
 * minimum role and access flags in that order. On success it also loads the user's supplier
 * restrictions into a LoginResult. AddSupplierLimit later turns such a supplier list into a
 * whitelist or blacklist condition on a query.
 */
namespace de.BrileTia.PIM.Data
{
    using de.BrileTia.Core;
    using de.BrileTia.Data;
    using de.BrileTia.Data.SQL;
    using de.BrileTia.Data.SQL.Builder;
    using de.BrileTia.PIM.Objects;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using ConnectionHandler = de.BrileTia.Data.ConnectionHandler<global::MySql.Data.MySqlClient.MySqlConnection, global::MySql.Data.MySqlClient.MySqlCommand, global::MySql.Data.MySqlClient.MySqlDataReader, global::MySql.Data.MySqlClient.MySqlTransaction, global::MySql.Data.MySqlClient.MySqlConnectionStringBuilder>;

    public static class UserHelper
    {
        public static SelectBuilder AddSupplierLimit<T>(this SelectBuilder sb, string supplierIDPropertyName, IEnumerable<long> liefIDList, SupplierAccessLimitType type) where T : Core.Mapper.MappableObject
        {
            // A null list or the None type leaves the builder untouched, so unrestricted users get
            // the query unchanged.
            if (liefIDList == null || type == SupplierAccessLimitType.None) { return sb; }
            if (liefIDList.IsEmpty())
            {
                // An empty blacklist excludes no supplier; an empty whitelist allows none.
                if (type == SupplierAccessLimitType.Blacklist) { return sb; }
                // For an empty whitelist this replaces the whole existing Where, since no row may
                // match anyway.
                sb.Where = new RawCommand("0");
                return sb;
            }

            // The supplier condition must be ANDed with the existing filter. So an existing
            // AndWhere is reused, and any other condition is wrapped in a new AndWhere.
            var and = sb.Where as AndWhere;
            if (and == null)
            {
                and = new AndWhere(sb.Where);
                sb.Where = and;
            }
            var fvc = InBuilder<long>.CreateFromMappableObject<T>(supplierIDPropertyName, liefIDList);
            // For a blacklist the IN condition is negated, so the listed suppliers are the ones
            // excluded.
            if (type == SupplierAccessLimitType.Blacklist) { fvc.IsNot = true; }
            and.Add(fvc);
            return sb;
        }

        public static User GetSelritiaUser()
        {
            var user = User.SelritiaUser;
            // Looks up the ID of the row whose Username is "selritia"; no row gives null, which
            // becomes 0.
            user.ID = ConnectionHandler.SqlExecuteScalar<long?>((QueryBuilder<SelectBuilder>)new SelectBuilder
            {
                Fields = Field.FromMappableObject<User>("ID"),
                From = TableName.FromMappableObject<User>(),
                Where = FieldValueComparer.FromMappableObject<User>("Username", Operator.Equal, "selritia")
            }) ?? 0;
            // A 0 ID means the account has no row yet. It is inserted, and the value returned by
            // executing the insert builder becomes the ID.
            if (user.ID == 0)
            {
                user.ID = ConnectionHandler.SqlExecuteNonQuery(user.ToInsertBuilder());
            }
            return user;
        }

        public static List<UserLieferantenEinschraenkung> GetUserLieferantenEinschraenkung(this User user)
        {
            // Returns null rather than an empty list for unrestricted users. Login passes that
            // null on, so LoginResult.UserSupplierAccessLimit stays null.
            if (user.LimitSupplierAccess == SupplierAccessLimitType.None) { return null; }
            return ConnectionHandler.SqlExecuteMapAll<List<UserLieferantenEinschraenkung>, UserLieferantenEinschraenkung>(
                (QueryBuilder<SelectBuilder>)new SelectBuilder
                {
                    Fields = TableName.FromMappableObject<UserLieferantenEinschraenkung>(),
                    From = TableName.FromMappableObject<UserLieferantenEinschraenkung>(),
                    Where = FieldValueComparer.FromMappableObject<UserLieferantenEinschraenkung>(
                            "IDUser", Operator.Equal, user.ID)
                }
                );
        }

        /// <summary>
        /// Password of the maintenance login "selritia", from the appSettings key of the same name;
        /// without one that login is refused.
        /// </summary>
        public static string SelritiaPasswort { get; set; } = ConfigurationManager.AppSettings["SelritiaPasswort"];

        public static bool IsSelritiaUserLogin(string username, string password, out User user)
        {
            // The username is matched regardless of case, but the password must match exactly. An
            // unset or empty configured password refuses the login even for an empty password.
            if (username.ToUpper() != "selritia".ToUpper() || string.IsNullOrEmpty(SelritiaPasswort) || password != SelritiaPasswort)
            {
                user = null;
                return false;
            }
            user = GetSelritiaUser();
            return true;
        }

        public static LoginResult Login(string username, string password, UserRole minRole, UserAccessFlags? flags)
        {
            // The maintenance login skips every database check below, and its result carries no
            // supplier limit.
            if (IsSelritiaUserLogin(username, password, out var user))
            {
                return new LoginResult(true, null, user, null);
            }
            user = ConnectionHandler.SqlExecuteMapSingle<User>(
                (QueryBuilder<SelectBuilder>)new SelectBuilder
                {
                    Fields = Field.All,
                    From = TableName.FromMappableObject<User>(),
                    Where = FieldValueComparer.FromMappableObject<User>("Username", Operator.Equal, username)
                });
            if (user == null)
            {
                return new LoginResult(false, "Username nicht gefunden!", null, null);
            }
            // The typed password is hashed with the stored salt and compared against the stored
            // hash.
            if (user.Passwort != User.GenerateUserPasswordHash(password, user.PasswordSalt))
            {
                return new LoginResult(false, "Passwort falsch!", null, null);
            }
            if (user.UserRole == UserRole.None)
            {
                return new LoginResult(false, "User hat keine zugewiesenen Rechte!", null, null);
            }
            if (!user.IsActive)
            {
                return new LoginResult(false, "Der Benutzer it als inaktiv gekennzeichnet!", null, null);
            }
            // Role and activity are checked first, so an inactive user is reported as inactive
            // before any role shortfall.
            if (!Objects.UserHelper.CheckAccess(user.UserRole, minRole))
            {
                return new LoginResult(false, "Der Benutzer hat die Rolle " + user.UserRole + " benötigt aber mindestens die Rolle " + minRole.ToString(), null, null);
            }
            // Every requested flag bit must be set on the user. For example, flags A|B against a
            // user holding only A gives A & (A|B) = A, which differs from A|B, so the login fails.
            if (flags != null && (user.EditorAccessFlags & flags.Value) != flags.Value)
            {
                return new LoginResult(false, "Der Benutzer hat die Zugriffsflags '" +user.EditorAccessFlags + "' benötigt aber '" +
                    flags.Value + "'", null, null);
            }
            // The returned user gets the plain password in place of the hash. WebRequestHandler
            // later builds the Basic Authorization header from Username and Passwort.
            user.Passwort = password;
            var liefArr = user.GetUserLieferantenEinschraenkung();
            return new LoginResult(true, null, user, liefArr?.Select(e => e.IDLieferant));
        }

        /// <summary>
        /// Either Success with a User, or a failure with FailMessage and no user.
        /// UserSupplierAccessLimit is null when the user has no supplier restriction.
        /// </summary>
        public class LoginResult
        {
            public LoginResult(bool success, string failMessage, User user, IEnumerable<long> supplierIds)
            {
                Success = success;
                FailMessage = failMessage;
                User = user;
                if (supplierIds != null)
                {
                    UserSupplierAccessLimit = new HashSet<long>(supplierIds);
                }
            }

            public string FailMessage { get; }
            public bool Success { get; }
            public User User { get; }
            public HashSet<long> UserSupplierAccessLimit { get; }

            /// <summary>
            /// Lets a result be tested directly in an if statement.
            /// </summary>
            public static implicit operator bool(LoginResult res)
            {
                return res.Success;
            }
        }
    }
}
