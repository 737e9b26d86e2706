/*
 * Server-side article that adds to ArtikelBase the read-only rating aggregates of its variations,
 * localized string dictionaries, its features and its variations. It also exposes
 * BeschreibungStringID under the name StringSetID.
 */
using System.Collections.Generic;
using de.BrileTia.Core;
using de.BrileTia.Core.Day;
using de.BrileTia.Core.Log;
using de.BrileTia.Core.Mapper;
using Newtonsoft.Json;

namespace de.BrileTia.PIM.Objects
{
    public class ServerArtikel : ArtikelBase, IStringSetIDObject
    {
        [Mappable(Direction = MapDirection.ReadOnly)]
        [CArrayLength(4)]
        public int ArtikelVariationRatingAverage { get; set; }

        /// <summary>
        /// Both letter properties scale by ArtikelVariationRatingMaxPossible, not by
        /// ArtikelVariationRatingMax, so the average and the highest variation rating are expressed
        /// on the same scale.
        /// </summary>
        [CArrayLength(4)]
        public string ArtikelVariationRatingLetterAverage
            => ArtikelVariationRatingAverage.RatingToString(ArtikelVariationRatingMaxPossible);

        [CArrayLength(4)]
        public string ArtikelVariationRatingLetterMax
            => ArtikelVariationRatingMax.RatingToString(ArtikelVariationRatingMaxPossible);

        [Mappable(Direction = MapDirection.ReadOnly)]
        public int ArtikelVariationRatingMax { get; set; }

        [Mappable(Direction = MapDirection.ReadOnly)]
        public int ArtikelVariationRatingMaxPossible { get; set; }
        /// <summary>
        /// Merkmale, the two dictionaries and Variations carry no Mappable attribute, unlike the
        /// rating aggregates above.
        /// </summary>
        public List<MerkmalBase> Merkmale { get; set; }

        [LSName("Wörterbuch von Lokalisierten Pflegeinfos")]
        public Dictionary<string, string> PflegehinweisStrings { get; set; }

        [LSName("Wörterbuch von Lokalisierten Beschreibungen")]
        public Dictionary<string, string> Strings { get; set; }

        public long StringSetID
        {
            get => BeschreibungStringID;
            set => BeschreibungStringID = value;
        }

        public List<ServerArtikelVariation> Variations { get; set; }
    }
}
