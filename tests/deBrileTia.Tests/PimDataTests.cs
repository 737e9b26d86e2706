/*
 * Runs PIM data code against the shared MariaDB server of the PimDatabase fixture. It covers login
 * checks, the maintenance user, supplier limits and localized strings added to SELECT builders,
 * rating filters and updates, image backups, image ID helpers, and settings storage. Setup rows go
 * in through raw SQL with db.Execute. Results are cut to ID ranges each test owns, because every
 * test in the collection uses the same database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.Infoman.DBA;
using de.BrileTia.PIM.Data;
using de.BrileTia.PIM.Objects;
using MySql.Data.MySqlClient;
using Xunit;
using ConnectionHandler = de.BrileTia.Data.ConnectionHandler<MySql.Data.MySqlClient.MySqlConnection, MySql.Data.MySqlClient.MySqlCommand, MySql.Data.MySqlClient.MySqlDataReader, MySql.Data.MySqlClient.MySqlTransaction, MySql.Data.MySqlClient.MySqlConnectionStringBuilder>;
using UserHelper = de.BrileTia.PIM.Data.UserHelper;

namespace deBrileTia.Tests
{
    /// <summary>PIM data jobs against a private MariaDB server.</summary>
    [Collection("PimDatabase")]
    public class PimDataTests
    {
        /// <summary>
        /// Fixture created once for the collection and passed in by xUnit.
        /// </summary>
        private readonly PimDatabase db;

        public PimDataTests(PimDatabase db)
        {
            this.db = db;
            // xUnit builds a new instance for each test, so the static handler that the code under
            // test uses is pointed at the fixture's database before every test.
            ConnectionHandler.Current = db.Handler;
        }

        /// <summary>
        /// Derives the salt from the name and hashes the password with it, so Login can check the
        /// plain password later. The ID is taken from the value SqlExecuteNonQuery returns for the
        /// insert, and the login test asserts that value is positive.
        /// </summary>
        private static User AddUser(string name, string password, UserRole role, bool active, UserAccessFlags flags, SupplierAccessLimitType limit = SupplierAccessLimitType.None)
        {
            var user = new User { Username = name, PasswordSalt = name + "-salz", UserRole = role, IsActive = active, EditorAccessFlags = flags, LimitSupplierAccess = limit };
            user.Passwort = User.GenerateUserPasswordHash(password, user.PasswordSalt);
            user.ID = ConnectionHandler.SqlExecuteNonQuery(user.ToInsertBuilder());
            return user;
        }

        /// <summary>
        /// Maps every row of the select to T and keeps the IDs in [from, to), sorted. Rows from
        /// other tests or the schema therefore do not change the result. For example, from 100 and
        /// to 200 keep 100 through 199.
        /// </summary>
        private static List<long> Ids<T>(SelectBuilder select, long from, long to) where T : de.BrileTia.Core.IDObject, new()
        {
            return ConnectionHandler.SqlExecuteMapAll<List<T>, T>(select).Select(o => o.ID).Where(id => id >= from && id < to).OrderBy(id => id).ToList();
        }

        [Fact]
        public void LoginChecksUserPasswordStateRoleAndRights()
        {
            var anna = AddUser("anna", "geheim", UserRole.Editor, true, UserAccessFlags.EditLieferanten | UserAccessFlags.EditBenutzer, SupplierAccessLimitType.Whitelist);
            Assert.True(anna.ID > 0);
            // Two whitelist rows limit anna to suppliers 5 and 6. The one parameter @p0 is bound
            // once and used in both rows.
            db.Execute("INSERT INTO UserLieferantenEinschraenkung VALUES (@p0, 5), (@p0, 6)", anna.ID);
            AddUser("bernd", "pw", UserRole.Editor, false, 0);
            AddUser("carl", "pw", UserRole.TestUser, true, 0);
            AddUser("dora", "pw", UserRole.None, true, 0);

            // An Editor holding EditLieferanten passes a check that requires ReadWriteUser and
            // that flag. Assert.True takes the result directly, and its FailMessage is shown if
            // the check fails.
            var result = UserHelper.Login("anna", "geheim", UserRole.ReadWriteUser, UserAccessFlags.EditLieferanten);
            Assert.True(result, result.FailMessage);
            Assert.Equal(anna.ID, result.User.ID);
            // The returned user carries the password as given, not the stored hash.
            Assert.Equal("geheim", result.User.Passwort);
            Assert.Equal(new long[] { 5, 6 }, result.UserSupplierAccessLimit.OrderBy(i => i));

            Assert.Equal("Username nicht gefunden!", UserHelper.Login("nobody", "geheim", UserRole.TestUser, null).FailMessage);
            // A username with quotes and an OR clause gets the same not-found message as any
            // unknown name.
            Assert.Equal("Username nicht gefunden!", UserHelper.Login("x' OR '1'='1", "geheim", UserRole.TestUser, null).FailMessage);
            Assert.Equal("Passwort falsch!", UserHelper.Login("anna", "falsch", UserRole.TestUser, null).FailMessage);
            Assert.Equal("Der Benutzer it als inaktiv gekennzeichnet!", UserHelper.Login("bernd", "pw", UserRole.TestUser, null).FailMessage);
            Assert.Equal("User hat keine zugewiesenen Rechte!", UserHelper.Login("dora", "pw", UserRole.TestUser, null).FailMessage);
            // carl is a TestUser while ReadWriteUser is required, so the message names his role.
            Assert.StartsWith("Der Benutzer hat die Rolle TestUser", UserHelper.Login("carl", "pw", UserRole.ReadWriteUser, null).FailMessage);
            // anna has EditBenutzer but not QueryMonitor, so asking for both fails on the flags.
            Assert.StartsWith("Der Benutzer hat die Zugriffsflags", UserHelper.Login("anna", "geheim", UserRole.TestUser, UserAccessFlags.EditBenutzer | UserAccessFlags.QueryMonitor).FailMessage);
            // With no limit type the supplier limit is null, not an empty list.
            Assert.Null(UserHelper.Login("carl", "pw", UserRole.TestUser, null).UserSupplierAccessLimit);
        }

        [Fact]
        public void MaintenanceLoginOnlyWithItsPassword()
        {
            // Without the setting no password opens the maintenance login.
            Assert.False(UserHelper.IsSelritiaUserLogin("selritia", "<MAINTENANCE_PASSWORD>", out var user));
            // A null password is refused too.
            Assert.False(UserHelper.IsSelritiaUserLogin("selritia", null, out user));
            // This is a static setting seen by every test. The finally block resets it to null so
            // later tests get the default again.
            UserHelper.SelritiaPasswort = "wartung";
            try
            {
                // A failed check also sets the out user to null.
                Assert.False(UserHelper.IsSelritiaUserLogin("selritia", "geheim", out user));
                Assert.Null(user);
                // The name is matched here regardless of case.
                Assert.True(UserHelper.IsSelritiaUserLogin("SELRITIA", "wartung", out user));
                Assert.True(user.ID > 0);
                Assert.True(UserHelper.Login("selritia", "wartung", UserRole.Editor, null));
                // GetSelritiaUser returns the same row that the successful check produced.
                Assert.Equal(user.ID, UserHelper.GetSelritiaUser().ID);
            }
            finally
            {
                UserHelper.SelritiaPasswort = null;
            }
            // After a check, a login and GetSelritiaUser there is still exactly one selritia row,
            // so repeated use does not add the maintenance user again.
            Assert.Equal(1L, ConnectionHandler.SqlExecuteScalar<long>((QueryBuilder<SelectBuilder>)new SelectBuilder
            {
                Fields = new RawCommand("COUNT(*)"),
                From = TableName.FromMappableObject<User>(),
                Where = FieldValueComparer.FromMappableObject<User>("Username", Operator.Equal, "selritia")
            }));
        }

        [Fact]
        public void SupplierLimitsAndLocalizedStrings()
        {
            // Articles 100, 101 and 102 belong to suppliers 5, 6 and 7. String set 50 has texts in
            // languages 1 and 2, set 51 only in language 2, and article 102 points at set 0, which
            // has no rows.
            db.Execute("INSERT INTO Artikel (idArtikel, i_idBeschreibungStringSet, i_idLieferantArtikel) VALUES (100, 50, 5), (101, 51, 6), (102, 0, 7)");
            db.Execute("INSERT INTO `String` VALUES (1, 50, 'Beschreibung'), (2, 50, 'Description'), (2, 51, 'Only English')");
            SelectBuilder Select() => new SelectBuilder { Fields = Field.All, From = TableName.FromMappableObject<Artikel>() };

            // A whitelist {5,6} keeps 100 and 101. A blacklist {5} drops only 100.
            Assert.Equal(new long[] { 100, 101 }, Ids<Artikel>(Select().AddSupplierLimit<Artikel>("LieferantID", new long[] { 5, 6 }, SupplierAccessLimitType.Whitelist), 100, 200));
            Assert.Equal(new long[] { 101, 102 }, Ids<Artikel>(Select().AddSupplierLimit<Artikel>("LieferantID", new long[] { 5 }, SupplierAccessLimitType.Blacklist), 100, 200));
            // An empty whitelist matches nothing, an empty blacklist keeps all three, and type
            // None ignores the list.
            Assert.Empty(Ids<Artikel>(Select().AddSupplierLimit<Artikel>("LieferantID", new long[0], SupplierAccessLimitType.Whitelist), 100, 200));
            Assert.Equal(3, Ids<Artikel>(Select().AddSupplierLimit<Artikel>("LieferantID", new long[0], SupplierAccessLimitType.Blacklist), 100, 200).Count);
            Assert.Equal(3, Ids<Artikel>(Select().AddSupplierLimit<Artikel>("LieferantID", new long[] { 5 }, SupplierAccessLimitType.None), 100, 200).Count);

            // Joins the localized text of BeschreibungStringID into BeschreibungString for the
            // given language and returns article ID to text for this test's articles.
            Dictionary<long, string> Texts(long? language) => ConnectionHandler.SqlExecuteMapAll<List<Artikel>, Artikel>(
                    new SelectBuilder { From = TableName.FromMappableObject<Artikel>() }.AddPimStringSelect<Artikel>("BeschreibungStringID", "BeschreibungString", language))
                .Where(a => a.ID >= 100 && a.ID < 200).ToDictionary(a => a.ID, a => a.BeschreibungString);
            // With language 2, article 100 gets its English text, 101 its only text, and 102 null
            // because set 0 has no rows.
            var english = Texts(2);
            Assert.Equal("Description", english[100]);
            Assert.Equal("Only English", english[101]);
            Assert.Null(english[102]);
            // With no language, 100 gets its language-1 text and 101 still gets its only text.
            var first = Texts(null);
            Assert.Equal("Beschreibung", first[100]);
            Assert.Equal("Only English", first[101]);
        }

        [Fact]
        public void RatingFilterAndRatingUpdate()
        {
            // Variations 1001, 1002 and 1003 are rated 2, 1 and 0 out of 2.
            db.Execute("INSERT INTO ArtikelVariationen (i_ID, i_idArtikel, i_rating, i_ratingMax) VALUES (1001, 1, 2, 2), (1002, 1, 1, 2), (1003, 1, 0, 2)");
            List<long> Filter(string filter) => Ids<ArtikelVariation>(new SelectBuilder { From = TableName.FromMappableObject<ArtikelVariation>() }.AddRatingFilter<ArtikelVariation>(filter), 1000, 1100);

            // By these results 2/2 is A, 1/2 is C and 0/2 is E. "<B" keeps the worse letters C and
            // E, while ">C" keeps A and C, so C itself counts. A comma lists letters, "!" excludes
            // the listed ones, and an empty filter keeps all three.
            Assert.Equal(new long[] { 1001 }, Filter("A"));
            Assert.Equal(new long[] { 1002 }, Filter("C"));
            Assert.Equal(new long[] { 1002, 1003 }, Filter("<B"));
            Assert.Equal(new long[] { 1001, 1002 }, Filter(">C"));
            Assert.Equal(new long[] { 1001, 1003 }, Filter("A,E"));
            Assert.Equal(new long[] { 1002 }, Filter("!A,E"));
            Assert.Equal(3, Filter("").Count);

            // Only the ID, GTIN and SKU are set. UpdateRatingInDB writes the rating computed from
            // them to row 1003, which as the loaded values show is 2 of 2, and that moves the row
            // into filter A.
            var variation = new ArtikelVariation { ID = 1003, GTIN = 4000000000001, SKU = "S" };
            variation.UpdateRatingInDB();
            Assert.Equal(new long[] { 1001, 1003 }, Filter("A"));
            var loaded = ConnectionHandler.SqlExecuteMapSingle<ArtikelVariation>(new SelectBuilder
            {
                From = TableName.FromMappableObject<ArtikelVariation>(),
                Where = FieldValueComparer.FromMappableObject<ArtikelVariation>("ID", Operator.Equal, 1003L)
            });
            Assert.Equal(2, loaded.Rating);
            Assert.Equal(2, loaded.MaxRating);
            // An ID with no row maps to null, not to an exception.
            Assert.Null(ConnectionHandler.SqlExecuteMapSingle<ArtikelVariation>(new SelectBuilder
            {
                From = TableName.FromMappableObject<ArtikelVariation>(),
                Where = FieldValueComparer.FromMappableObject<ArtikelVariation>("ID", Operator.Equal, 999999L)
            }));
        }

        [Fact]
        public void ImageBackupByImageID()
        {
            // Supplier 20 is "MUSTER GMBH". Variation 2001 has a GTIN, 2002 only an SKU and 2003
            // neither. Pictures 7, 8 and 9 belong to them in that order.
            db.Execute("INSERT INTO Lieferanten (idLieferant, s_LieferantKurzname, s_LieferantName) VALUES (20, 'MG', 'MUSTER GMBH')");
            db.Execute("INSERT INTO Artikel (idArtikel, i_idLieferantArtikel) VALUES (200, 20)");
            db.Execute("INSERT INTO ArtikelVariationen (i_ID, i_idArtikel, i_GTIN, s_SKU) VALUES (2001, 200, 4012345678901, 'SKU-1'), (2002, 200, NULL, 'SKU-2'), (2003, 200, NULL, NULL)");
            db.Execute("INSERT INTO VariationPicture VALUES (7, 2001, 'front', 1, 0), (8, 2002, '_seite', 0, 1), (9, 2003, 'x', 0, 0)");

            // The image paths below are relative, so they resolve inside this temp directory. The
            // finally block restores the old directory.
            var dir = TestUtil.NewTempDir();
            var source = Path.Combine(dir, "source.img");
            File.WriteAllText(source, "image");
            var old = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(dir);
            try
            {
                // Picture 7 is linked under the GTIN tree: a folder of the first seven digits,
                // then the full GTIN, then GTIN_front.PNG, holding the source's content. A second
                // call finds the file and returns Exists.
                Assert.Equal(ImageBackupHelper.Result.Hardlink, ImageBackupHelper.Create(source, 7));
                var gtinFile = Path.Combine(Images.GTINBildPath, "4012345", "4012345678901", "4012345678901_front.PNG");
                Assert.Equal("image", File.ReadAllText(gtinFile));
                Assert.Equal(ImageBackupHelper.Result.Exists, ImageBackupHelper.Create(source, 7));

                // Picture 8's variation has no GTIN, so the file goes under the SKU tree. The
                // supplier name appears as "Muster Gmbh", and the file is SKU-2.JPG.
                Assert.Equal(ImageBackupHelper.Result.Hardlink, ImageBackupHelper.Create(source, 8));
                Assert.True(File.Exists(Path.Combine(Images.SKUBildPath, "Muster Gmbh", "SKU-2", "SKU-2.JPG")));

                // A variation with neither GTIN nor SKU, and a picture ID with no row, both give
                // Error.
                Assert.Equal(ImageBackupHelper.Result.Error, ImageBackupHelper.Create(source, 9));
                Assert.Equal(ImageBackupHelper.Result.Error, ImageBackupHelper.Create(source, 999));
            }
            finally
            {
                Directory.SetCurrentDirectory(old);
            }
        }

        [Fact]
        public void ImageIdsPathsAndCacheNames()
        {
            // IDs survive the round trip through SQLIDToID and IDToSQLID, even a large value.
            foreach (var id in new long[] { 1, 1234567, long.MaxValue / 3 })
                Assert.Equal(id, Images.IDToSQLID(Images.SQLIDToID(id)));
            // A trailing ".jpg" is ignored when parsing back, and unparsable text gives InvalidID.
            Assert.Equal(1234567, Images.IDToSQLID(Images.SQLIDToID(1234567) + ".jpg"));
            Assert.Equal(Images.InvalidID, Images.IDToSQLID("#?"));
            // 1234567 maps to the folders 1 and 1234 and then the ID itself.
            Assert.Equal(Path.Combine("1", "1234", "1234567"), Images.GetPath(1234567));
            // A small_ prefix (also inside a folder), a W_ prefix and the watermark logo count as
            // cache names. A plain numbered file does not.
            Assert.True(Images.IsCacheName(Path.Combine("a", "small_123.png")));
            Assert.True(Images.IsCacheName("W_123.png"));
            Assert.True(Images.IsCacheName("Logo-Watermark.png"));
            Assert.False(Images.IsCacheName("123.png"));
        }

        [Fact]
        public void SettingsAndEncodings()
        {
            // XDG_DATA_HOME is set to a new empty directory before saving and loading.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", TestUtil.NewTempDir());
            var settings = new Settings { ServerEndpointName = PimServerConnectionpoints.BackupServerName, DBConnectionCount = 3 };
            settings.GeneralSettings.DefaultLandID = 2;
            settings.ToolSettings.DefaultPasword = "pässwort";
            settings.GetMerkmalZuweisung(MERKMALTYPE.Textfeld).TypeID = 42;
            Assert.True(settings.SaveSettings());

            var loaded = Settings.LoadSettings();
            Assert.Equal(3, loaded.DBConnectionCount);
            Assert.Equal(2, loaded.GeneralSettings.DefaultLandID);
            Assert.Equal("pässwort", loaded.ToolSettings.DefaultPasword);
            Assert.Equal(PimServerConnectionpoints.BackupServerName, loaded.ConnectionPoint.Name);
            Assert.Equal(42, loaded.GetMerkmalZuweisung(MERKMALTYPE.Textfeld).TypeID);
            // Color was never set here, yet it loads with type 6.
            Assert.Equal(6, loaded.GetMerkmalZuweisung(MERKMALTYPE.Color).TypeID);
            Assert.Equal(2, loaded.MerkmalZuweisungen.Count);

            var info = new MySQLConnectionInfo("h", "u", "gehéim", "d", 1, false);
            // SecurePassword is not simply the Base64 of the UTF-8 password, yet a new info built
            // from it gives the password back. SecretDefaultPassword does the same for the tool
            // settings.
            Assert.NotEqual("gehéim", Encoding.UTF8.GetString(Convert.FromBase64String(info.SecurePassword)));
            Assert.Equal("gehéim", new MySQLConnectionInfo { SecurePassword = info.SecurePassword }.Password);
            Assert.Equal("pässwort", new PimToolsSettings { SecretDefaultPassword = settings.ToolSettings.SecretDefaultPassword }.DefaultPasword);

            // IDs 1 to 8 are the core types, 7 maps to Size, and 9 is not core.
            Assert.Equal(MERKMALTYPE.Size, MerkmalTypeMap.GetTypeByID(7));
            Assert.True(MerkmalTypeMap.IsCoreType(8));
            Assert.False(MerkmalTypeMap.IsCoreType(9));
            Assert.Equal(new long[] { 1, 2, 3, 4, 5, 6, 7, 8 }, MerkmalTypeMap.GetCoreTypeIDs().OrderBy(i => i));

            // SendRequest hands its web client to the callback. The Authorization header is Basic
            // with the Base64 of the UTF-8 bytes of "user:password", so non-ASCII letters are
            // kept.
            var header = WebRequestHandler.SendRequest(new User { Username = "jörg", Passwort = "gehäim" }, client => client.Headers[HttpRequestHeader.Authorization]);
            Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("jörg:gehäim")), header);
        }
    }
}
