/*
 * Abstract base that caches a rating and its maximum. Both are filled lazily through the
 * subclass's GenerateRating the first time either one is read. A rating letter and a percentage
 * are then derived from the pair.
 */
using de.BrileTia.Core.Day;
using de.BrileTia.Core.Mapper;
using Newtonsoft.Json;

namespace de.BrileTia.PIM.Objects
{
    public abstract class RatableIDAddedChangedObject : IDAddedChangedObject
    {
        private int? _MaxRating;
        private int? _Rating;

        [Mappable("i_ratingMax")]
        public int MaxRating
        {
            get
            {
                if (_MaxRating == null)
                    RefreshRatings();

                // RefreshRatings always assigns both fields, so this cast cannot meet null.
                // Reading MaxRating after only Rating was set recomputes both values and replaces
                // the Rating that was assigned.
                return (int) _MaxRating;
            }
            set
            {
                _MaxRating = value;
                RaisePropertyChanged(nameof(MaxRating));
            }
        }

        [Mappable("i_rating")]
        public int Rating
        {
            get
            {
                if (_Rating == null)
                    RefreshRatings();

                return (int) _Rating;
            }
            set
            {
                _Rating = value;
                RaisePropertyChanged(nameof(Rating));
            }
        }

        [CArrayLength(4)]
        public string RatingLetter => Rating.RatingToString(MaxRating);

        public double RatingPercentage => Rating.GetRatingPercentage(MaxRating);

        public void RefreshRatings()
        {
            // Both ref values start at 0, so a GenerateRating that leaves them untouched yields a
            // rating of 0 out of 0.
            int max = 0;
            int rating = 0;
            GenerateRating(ref rating, ref max);

            _Rating = rating;
            _MaxRating = max;

            RaisePropertyChanged(nameof(Rating));
            RaisePropertyChanged(nameof(MaxRating));
        }

        #region abstracts

        protected abstract void GenerateRating(ref int rating, ref int max);

        #endregion
    }
}
