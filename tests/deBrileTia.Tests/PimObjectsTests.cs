using System;
using System.Data;
using System.Linq;
using de.BrileTia.Core;
using de.BrileTia.PIM.Objects;
using Xunit;

namespace deBrileTia.Tests
{
    public class PimObjectsTests
    {
        [Fact]
        public void RatingsOfVariationsAndArticles()
        {
            var variation = new ArtikelVariation { GTIN = 4012345678901, SKU = " " };
            Assert.Equal(1, variation.Rating);
            Assert.Equal(2, variation.MaxRating);
            Assert.Equal(0.5, variation.RatingPercentage);
            Assert.Equal("C", variation.RatingLetter);

            // Computed once, then kept until refreshed.
            variation.SKU = "SKU-1";
            Assert.Equal(1, variation.Rating);
            variation.RefreshRatings();
            Assert.Equal("A", variation.RatingLetter);

            var article = new Artikel { BeschreibungString = "Text", VariationsRatingMax = 2, AverageVariationsRating = 1 };
            Assert.Equal(2, article.Rating);
            Assert.Equal(3, article.MaxRating);
            Assert.Equal("B", article.RatingLetter);
            Assert.Equal("E", new Artikel().RatingLetter);

            Assert.Equal(2, Rating.FindIndex("c"));
            Assert.Null(Rating.FindIndex("X"));
            Rating.LetterToBounds("A", out var min, out var max);
            Assert.Equal(0.8, min);
            Assert.Null(max);
            Rating.LetterToBounds("E", out min, out max);
            Assert.Null(min);
            Assert.Equal(0.2, max);
            Assert.Equal(0.4, Rating.LetterToPercente("C"));
        }

        [Fact]
        public void RolesAndRights()
        {
            Assert.True(UserRole.Editor.CheckAccess(UserRole.ReadWriteUser));
            Assert.True(UserRole.ReadWriteUser.CheckAccess(UserRole.ReadWriteUser));
            Assert.False(UserRole.ReadWriteUser.CheckAccess(UserRole.Editor));
            Assert.False(UserRole.TestUser.CheckAccess(UserRole.ReadOnlyUser));
            Assert.True(UserRole.TestUser.CanRead());
            Assert.False(UserRole.TestUser.CanWrite());
            Assert.False(UserRole.None.CanRead());
            Assert.True(UserRole.ReadWriteUser.CanWrite());

            var descriptions = Enum.GetNames(typeof(UserAccessFlags))
                .Select(n => ((LSDescriptionAttribute)Attribute.GetCustomAttribute(typeof(UserAccessFlags).GetField(n), typeof(LSDescriptionAttribute))).Description)
                .ToList();
            Assert.Equal(19, descriptions.Count);
            Assert.Equal(descriptions.Count, descriptions.Distinct().Count());
        }

        [Fact]
        public void AddedAndChangedStamps()
        {
            var user = new User { ID = 7 };
            var variation = new ArtikelVariation();
            variation.SetAddedInfo(user);
            Assert.Equal(7, variation.AddedBy);
            Assert.True((DateTime.Now - variation.AddedAt).TotalMinutes < 1);
            Assert.True(variation.TrySetChangedInfo(user));
            Assert.Equal(7, variation.ChangedBy);
            Assert.NotNull(variation.ChangedAt);
            Assert.False(new Lieferantenserien().TrySetChangedInfo(user));
            Assert.False(new Lieferantenserien().TrySetAddedInfo(user));
        }

        [Fact]
        public void ImageTypeHelpers()
        {
            Assert.Equal("IMG|*.JPG;*.JPEG;*.PNG", ImageTypeExtensions.FileDialogFilter());
            Assert.Equal(".JPG", ImageType.JPEG.GetFileExtension());
            Assert.Equal("image/png", ImageType.PNG.GetMimeType());
            Assert.Equal(ImageType.JPEG, ImageTypeExtensions.FindType("bild.jpeg"));
            Assert.Equal(ImageType.PNG, ImageTypeExtensions.FindType("c:\\x\\BILD.Png"));
            Assert.Null(ImageTypeExtensions.FindType("bild.gif"));
            Assert.Equal(128, ImageSize.Small.GetSizeInPixel().Value.Width);
            Assert.Equal(256, ImageSize.Medium.GetSizeInPixel().Value.Height);
            Assert.Equal(512, ImageSize.Large.GetSizeInPixel().Value.Width);
            Assert.Null(ImageSize.Original.GetSizeInPixel());
        }

        [Fact]
        public void MerkmalStringFormats()
        {
            Assert.Equal("M8", MerkmalStringFormatHelper.ToString("M8", "Schraube", MerkmalStringFormat.Kurztext));
            Assert.Equal("Schraube", MerkmalStringFormatHelper.ToString("M8", "Schraube", MerkmalStringFormat.Langtext));
            Assert.Equal("M8-Schraube", MerkmalStringFormatHelper.ToString("M8", "Schraube", MerkmalStringFormat.KurztextStrichLangtext));
            Assert.Equal("Schraube (M8)", MerkmalStringFormatHelper.ToString("M8", "Schraube", MerkmalStringFormat.LangtextInKlammernKurztext));
            Assert.Throws<InvalidOperationException>(() => MerkmalStringFormatHelper.ToString("M8", "Schraube", (MerkmalStringFormat)99));
            Assert.Equal("Muster Gmbh", new Lieferant { Name = "MUSTER GMBH" }.ToString(MerkmalStringFormat.TitleCase));
        }

        [Fact]
        public void SettersCutStringsToMappedMaximum()
        {
            var contact = new Lieferantenkontakt { Name = new string('n', 100), EMail = null };
            Assert.Equal(64, contact.Name.Length);
            Assert.Null(contact.EMail);
            var variation = new ArtikelVariation { Variationstext1 = "kurz", Lieferantfarbe = new string('f', 40) };
            Assert.Equal("kurz", variation.Variationstext1);
            Assert.Equal(32, variation.Lieferantfarbe.Length);
        }

        private class Typed
        {
            [CFieldType(typeof(int))]
            public virtual string Number { get; set; }
            public string Text { get; set; }
        }

        private class TypedDerived : Typed
        {
            public override string Number { get; set; }
        }

        [Fact]
        public void AttributeLookups()
        {
            Assert.Equal(typeof(int), CFieldTypeAttribute.GetTypeOrDefaultType(typeof(TypedDerived).GetProperty("Number")));
            Assert.Equal(typeof(string), CFieldTypeAttribute.GetTypeOrDefaultType(typeof(Typed).GetProperty("Text")));
            Assert.Equal(4, ((CArrayLengthAttribute)Attribute.GetCustomAttribute(typeof(ArtikelVariation).GetProperty("RatingLetter"), typeof(CArrayLengthAttribute))).Length);
        }

        [Fact]
        public void MapsDataRecordIntoObject()
        {
            var table = new DataTable();
            table.Columns.Add("i_ID", typeof(long));
            table.Columns.Add("i_GTIN", typeof(long));
            table.Columns.Add("s_SKU", typeof(string));
            table.Columns.Add("b_gesperrt", typeof(sbyte));
            table.Columns.Add("i_rating", typeof(int));
            table.Columns.Add("dt_Modified", typeof(DateTime));
            table.Columns.Add("s_PictureName", typeof(string));
            table.Columns.Add("i_PictureType", typeof(int));
            table.Rows.Add(1001L, DBNull.Value, "SKU-9", (sbyte)1, DBNull.Value, DBNull.Value, "front", 1);

            using (var reader = table.CreateDataReader())
            {
                Assert.True(reader.Read());
                var variation = new ArtikelVariation { GTIN = 5, ChangedAt = DateTime.Now };
                variation.Map(reader);
                Assert.Equal(1001, variation.ID);
                Assert.Null(variation.GTIN);
                Assert.Null(variation.ChangedAt);
                Assert.Equal("SKU-9", variation.SKU);
                Assert.True(variation.Gesperrt);
                Assert.Equal(1, variation.Rating); // a NULL rating stays unloaded and is computed

                var picture = new VariationPicture();
                picture.Map(reader);
                Assert.Equal(ImageType.PNG, picture.Type);
                Assert.Equal("front", picture.Name);
                Assert.Equal(0, picture.ID);
            }
            Assert.Equal("s_SKU", de.BrileTia.Core.Mapper.MappableObject.GetFieldByPropertyName<ArtikelVariation>("SKU", false));
        }
    }
}
