/*
 * Maps a user of the User table and derives password hashes with PBKDF2. Most setters store values
 * as given, but Username passes through a length clamp first. Each call to SelritiaUser builds a
 * fresh active Editor. It has every bit of EditorAccessFlags set by the cast of -1, no supplier
 * limit, ID 0, and no password or salt.
 */
using System;
using System.Security.Cryptography;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    /// <summary>
    /// A PIM user; Passwort holds the hash of the password with the user's salt.
    /// </summary>
    [TableName("User")]
    public class User : IDObject
    {
        private long _ID;
        private string _Username;
        private string _Passwort;
        private string _PasswordSalt;
        private UserRole _UserRole;
        /// <summary>
        /// _IsActive defaults to false, so a User built without setting IsActive is inactive.
        /// </summary>
        private bool _IsActive;
        private UserAccessFlags _EditorAccessFlags;
        private SupplierAccessLimitType _LimitSupplierAccess;

        /// <summary>
        /// The maintenance user, a new instance on every call.
        /// </summary>
        public static User SelritiaUser => new User
        {
            Username = "selritia",
            UserRole = UserRole.Editor,
            IsActive = true,
            EditorAccessFlags = (UserAccessFlags)(-1L),
            LimitSupplierAccess = SupplierAccessLimitType.None
        };

        [Mappable("i_ID")]
        public override long ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                RaisePropertyChanged(nameof(ID));
            }
        }

        [Mappable("s_Username", MaxStringLength = 64)]
        public string Username
        {
            get { return _Username; }
            set
            {
                // The Mappable attribute sets 64 as the maximum length. The value passes through
                // the clamp, with this object and the property name, before it is stored.
                _Username = value.ClampStringLengthToMappableMaxLength(this, nameof(Username));
                RaisePropertyChanged(nameof(Username));
            }
        }

        [Mappable("s_Passwort")]
        public string Passwort
        {
            get { return _Passwort; }
            set
            {
                // The setter stores whatever it gets; no hashing happens here, only in
                // GenerateUserPasswordHash.
                _Passwort = value;
                RaisePropertyChanged(nameof(Passwort));
            }
        }

        [Mappable("s_PasswordSalt")]
        public string PasswordSalt
        {
            get { return _PasswordSalt; }
            set
            {
                _PasswordSalt = value;
                RaisePropertyChanged(nameof(PasswordSalt));
            }
        }

        [Mappable("i_UserRole")]
        public UserRole UserRole
        {
            get { return _UserRole; }
            set
            {
                _UserRole = value;
                RaisePropertyChanged(nameof(UserRole));
            }
        }

        [Mappable("b_IsActive")]
        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                _IsActive = value;
                RaisePropertyChanged(nameof(IsActive));
            }
        }

        [Mappable("i_EditorAccessFlags")]
        public UserAccessFlags EditorAccessFlags
        {
            get { return _EditorAccessFlags; }
            set
            {
                _EditorAccessFlags = value;
                RaisePropertyChanged(nameof(EditorAccessFlags));
            }
        }

        [Mappable("i_LimitSupplierAccess")]
        public SupplierAccessLimitType LimitSupplierAccess
        {
            get { return _LimitSupplierAccess; }
            set
            {
                _LimitSupplierAccess = value;
                RaisePropertyChanged(nameof(LimitSupplierAccess));
            }
        }

        /// <summary>
        /// PBKDF2 (HMAC-SHA256, 10000 rounds) of the password with the salt, as Base64.
        /// </summary>
        public static string GenerateUserPasswordHash(string password, string salt)
        {
            // A null password or salt is replaced by an empty string. The salt text is turned into
            // its UTF-8 bytes, so the hash depends on the exact characters of the salt, and the
            // same password and salt always give the same result.
            using (var pbkdf2 = new Rfc2898DeriveBytes(password ?? "", System.Text.Encoding.UTF8.GetBytes(salt ?? ""), 10000, HashAlgorithmName.SHA256))
            {
                // 32 bytes, the SHA-256 output size, encode to 44 Base64 characters that end in
                // one '=' padding sign.
                return Convert.ToBase64String(pbkdf2.GetBytes(32));
            }
        }
    }
}
