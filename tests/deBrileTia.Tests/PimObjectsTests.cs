/*
 * Checks PIM object logic that needs no database. It covers ratings and rating letters of
 * variations and articles, role comparisons, added and changed stamps, image type helpers, Merkmal
 * text formats, and setters that cut strings to their mapped maximum length.
 */
using System;
using de.BrileTia.PIM.Objects;
using Xunit;

namespace deBrileTia.Tests
{
    public class PimObjectsTests
    {
        [Fact]
        public void RatingsOfVariationsAndArticles()
        {
            // A blank SKU counts as missing, so only the GTIN scores: 1 of 2 gives 0.5, which is
            // C.
            var variation = new ArtikelVariation { GTIN = 4012345678901, SKU = " " };
            Assert.Equal(1, variation.Rating);
            Assert.Equal(2, variation.MaxRating);
            Assert.Equal(0.5, variation.RatingPercentage);
            Assert.Equal("C", variation.RatingLetter);

            // Computed once, then kept until refreshed.
            variation.SKU = "SKU-1";
            Assert.Equal(1, variation.Rating);
            variation.RefreshRatings();
            // After the refresh both fields count, and 2 of 2 gives A.
            Assert.Equal("A", variation.RatingLetter);

            var article = new Artikel { BeschreibungString = "Text", VariationsRatingMax = 2, AverageVariationsRating = 1 };
            // The asserted numbers fit one point for the description plus the average variation
            // rating (1+1=2), out of one plus VariationsRatingMax (1+2=3). Two of three gives B.
            Assert.Equal(2, article.Rating);
            Assert.Equal(3, article.MaxRating);
            Assert.Equal("B", article.RatingLetter);
            // An article with nothing set is rated E.
            Assert.Equal("E", new Artikel().RatingLetter);

        }

        [Fact]
        public void RolesAndRights()
        {
            // CheckAccess(x) holds when the role ranks at or above x. TestUser ranks below
            // ReadOnlyUser, yet it can read, though not write, and None cannot read.
            Assert.True(UserRole.Editor.CheckAccess(UserRole.ReadWriteUser));
            Assert.True(UserRole.ReadWriteUser.CheckAccess(UserRole.ReadWriteUser));
            Assert.False(UserRole.ReadWriteUser.CheckAccess(UserRole.Editor));
            Assert.False(UserRole.TestUser.CheckAccess(UserRole.ReadOnlyUser));
            Assert.True(UserRole.TestUser.CanRead());
            Assert.False(UserRole.TestUser.CanWrite());
            Assert.False(UserRole.None.CanRead());
            Assert.True(UserRole.ReadWriteUser.CanWrite());
        }

        [Fact]
        public void AddedAndChangedStamps()
        {
            var user = new User { ID = 7 };
            var variation = new ArtikelVariation();
            variation.SetAddedInfo(user);
            // SetAddedInfo records the user's ID and the current time.
            Assert.Equal(7, variation.AddedBy);
            Assert.True((DateTime.Now - variation.AddedAt).TotalMinutes < 1);
            Assert.True(variation.TrySetChangedInfo(user));
            Assert.Equal(7, variation.ChangedBy);
            Assert.NotNull(variation.ChangedAt);
            // For Lieferantenserien both Try methods return false, so this type keeps no stamps.
            Assert.False(new Lieferantenserien().TrySetChangedInfo(user));
            Assert.False(new Lieferantenserien().TrySetAddedInfo(user));
        }

        [Fact]
        public void ImageTypeHelpers()
        {
            // Extensions are upper case with a dot. FindType ignores case and the directory, and
            // gives null for any other extension.
            Assert.Equal("IMG|*.JPG;*.JPEG;*.PNG", ImageTypeExtensions.FileDialogFilter());
            Assert.Equal(".JPG", ImageType.JPEG.GetFileExtension());
            Assert.Equal("image/png", ImageType.PNG.GetMimeType());
            Assert.Equal(ImageType.JPEG, ImageTypeExtensions.FindType("bild.jpeg"));
            Assert.Equal(ImageType.PNG, ImageTypeExtensions.FindType("c:\\x\\BILD.Png"));
            Assert.Null(ImageTypeExtensions.FindType("bild.gif"));
            // Small is 128 pixels wide. Original has no fixed size, so it gives null.
            Assert.Equal(128, ImageSize.Small.GetSizeInPixel().Value.Width);
            Assert.Null(ImageSize.Original.GetSizeInPixel());
        }

        [Fact]
        public void MerkmalStringFormats()
        {
            Assert.Equal("M8", MerkmalStringFormatHelper.ToString("M8", "Schraube", MerkmalStringFormat.Kurztext));
            Assert.Equal("Schraube", MerkmalStringFormatHelper.ToString("M8", "Schraube", MerkmalStringFormat.Langtext));
            Assert.Equal("M8-Schraube", MerkmalStringFormatHelper.ToString("M8", "Schraube", MerkmalStringFormat.KurztextStrichLangtext));
            Assert.Equal("Schraube (M8)", MerkmalStringFormatHelper.ToString("M8", "Schraube", MerkmalStringFormat.LangtextInKlammernKurztext));
            // A value outside the enum throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => MerkmalStringFormatHelper.ToString("M8", "Schraube", (MerkmalStringFormat)99));
        }

        [Fact]
        public void SettersCutStringsToMappedMaximum()
        {
            // A 100-character Name is cut to 64, a 40-character color to 32, and shorter or null
            // values stay as they are.
            var contact = new Lieferantenkontakt { Name = new string('n', 100), EMail = null };
            Assert.Equal(64, contact.Name.Length);
            Assert.Null(contact.EMail);
            var variation = new ArtikelVariation { Variationstext1 = "kurz", Lieferantfarbe = new string('f', 40) };
            Assert.Equal("kurz", variation.Variationstext1);
            Assert.Equal(32, variation.Lieferantfarbe.Length);
        }
    }
}
