/*
 * Extends ArtikelBase with six values that the mapper handles only in the Output direction, and
 * folds the description and the variations' scores into the rating. GenerateRating first lets the
 * base class add its own criteria, then counts the description as one more point and adds the
 * variations' aggregate rating on top. Each setter stores the value and raises a change
 * notification under the property's name.
 */
using System;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    public class Artikel : ArtikelBase
    {
        /// <summary>
        /// Added unchanged to rating in GenerateRating, paired with VariationsRatingMax, which is
        /// added to max.
        /// </summary>
        private int _AverageVariationsRating;
        [Mappable(nameof(AverageVariationsRating), Direction = MapDirection.Output)]
        [LSName("Durchschnittliche Rating der Variationen")]
        public int AverageVariationsRating
        {
            get { return _AverageVariationsRating; }
            set
            {
                _AverageVariationsRating = value;
                RaisePropertyChanged(nameof(AverageVariationsRating));
            }
        }

        private string _BeschreibungString;
        [Mappable(nameof(BeschreibungString), Direction = MapDirection.Output)]
        public string BeschreibungString
        {
            get { return _BeschreibungString; }
            set
            {
                _BeschreibungString = value;
                RaisePropertyChanged(nameof(BeschreibungString));
            }
        }

        private string _LieferantName;
        [Mappable(nameof(LieferantName), Direction = MapDirection.Output)]
        public string LieferantName
        {
            get { return _LieferantName; }
            set
            {
                _LieferantName = value;
                RaisePropertyChanged(nameof(LieferantName));
            }
        }

        private int _VariationenAnzahl;
        [Mappable(nameof(VariationenAnzahl), Direction = MapDirection.Output)]
        public int VariationenAnzahl
        {
            get { return _VariationenAnzahl; }
            set
            {
                _VariationenAnzahl = value;
                RaisePropertyChanged(nameof(VariationenAnzahl));
            }
        }

        private int _VariationenAnzahlGTIN;
        [Mappable(nameof(VariationenAnzahlGTIN), Direction = MapDirection.Output)]
        public int VariationenAnzahlGTIN
        {
            get { return _VariationenAnzahlGTIN; }
            set
            {
                _VariationenAnzahlGTIN = value;
                RaisePropertyChanged(nameof(VariationenAnzahlGTIN));
            }
        }

        private int _VariationsRatingMax;
        [Mappable(nameof(VariationsRatingMax), Direction = MapDirection.Output)]
        public int VariationsRatingMax
        {
            get { return _VariationsRatingMax; }
            set
            {
                _VariationsRatingMax = value;
                RaisePropertyChanged(nameof(VariationsRatingMax));
            }
        }

        /// <summary>
        /// Adds to the totals left by the base: max always grows by one plus VariationsRatingMax,
        /// and rating grows by one if BeschreibungString has non-whitespace text, plus
        /// AverageVariationsRating. Example: the base leaves 3 of 5, the description is set,
        /// VariationsRatingMax is 2 and AverageVariationsRating is 1, giving 5 of 8.
        /// </summary>
        protected override void GenerateRating(ref int rating, ref int max)
        {
            // Runs first so the base criteria are part of the same running totals that the lines
            // below extend.
            base.GenerateRating(ref rating, ref max);

            // Beschreibung
            max++;
            if(!String.IsNullOrWhiteSpace(BeschreibungString)) rating++;

            // Variationen
            max += VariationsRatingMax;
            rating += AverageVariationsRating;
        }
    }
}
