using System;

namespace de.BrileTia.PIM.Objects
{
    /// <summary>
    /// The rating scale: a share of the reachable points (a fraction 0..1) as a letter, A best:
    /// A from 0.8, B from 0.6, C from 0.4, D from 0.2, E below.
    /// </summary>
    public static class Rating
    {
        public const string Letters = "ABCDE";
        private static readonly double[] MinPercentage = { 0.8, 0.6, 0.4, 0.2, 0.0 };

        public static double GetRatingPercentage(this int rating, int max)
        {
            return max <= 0 ? 0 : (double)rating / max;
        }

        public static string RatingToString(this int rating, int max)
        {
            var percentage = rating.GetRatingPercentage(max);
            for (int i = 0; i < Letters.Length - 1; i++)
            {
                if (percentage >= MinPercentage[i])
                    return Letters[i].ToString();
            }
            return Letters[Letters.Length - 1].ToString();
        }

        /// <summary>Position of the letter on the scale, or null for no letter of it.</summary>
        public static int? FindIndex(string letter)
        {
            if (string.IsNullOrEmpty(letter) || letter.Length != 1)
                return null;
            var index = Letters.IndexOf(char.ToUpperInvariant(letter[0]));
            return index < 0 ? (int?)null : index;
        }

        /// <summary>The lowest share that still gets the letter.</summary>
        public static double? LetterToPercente(string letter)
        {
            var index = FindIndex(letter);
            return index == null ? (double?)null : MinPercentage[index.Value];
        }

        /// <summary>The shares [min, max) of the letter; null where the scale has no bound.</summary>
        public static void LetterToBounds(string letter, out double? min, out double? max)
        {
            min = null;
            max = null;
            var index = FindIndex(letter);
            if (index == null)
                return;
            if (index.Value < Letters.Length - 1)
                min = MinPercentage[index.Value];
            if (index.Value > 0)
                max = MinPercentage[index.Value - 1];
        }
    }
}
