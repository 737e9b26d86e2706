/*
 * Holds one variation of an article as a row of table ArtikelVariationen, linked to its article
 * through IDArtikel. Setters store the value and raise change notifications. Several text setters
 * first clamp the value to the MaxStringLength of their Mappable attribute, and Variationskennung
 * keeps only one upper-case letter. IsAusgelaufen is derived from Auslaufdatum, so the
 * Auslaufdatum setter notifies both. GenerateRating scores a variation on GTIN and SKU, while
 * AffectsParentRating is a stored flag beside it.
 */
using System;
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using Newtonsoft.Json;

namespace de.BrileTia.PIM.Objects
{
    [TableName("ArtikelVariationen")]
    public class ArtikelVariationBase : RatableIDAddedChangedObject, IFreigabe
    {
        private long _ID;

        /// <summary>
        /// Maps column i_idArtikel. The Relation refers to ArtikelBase and to the name given by
        /// nameof(ID), which is the string ID.
        /// </summary>
        [Mappable("i_idArtikel")]
        [Relation(typeof(ArtikelBase), nameof(ID))]
        public long IDArtikel
        {
            get { return _IDArtikel; }
            set
            {
                _IDArtikel = value;
                RaisePropertyChanged(nameof(IDArtikel));
            }
        }

        /// <summary>
        /// A new instance starts with true until a value is set.
        /// </summary>
        private bool _AffectsParentRating = true;
        [Mappable("b_affectsParentRating")]
        [LSName("Legt fest, ob diese Variation das Rating eines Artikels beinflussen darf.")]
        public bool AffectsParentRating
        {
            get { return _AffectsParentRating; }
            set
            {
                _AffectsParentRating = value;
                RaisePropertyChanged(nameof(AffectsParentRating));
            }
        }

        private DateTime? _Auslaufdatum;
        [Mappable("dt_Auslaufdatum")]
        public DateTime? Auslaufdatum
        {
            get { return _Auslaufdatum; }
            set
            {
                _Auslaufdatum = value;
                RaisePropertyChanged(nameof(Auslaufdatum));
                // IsAusgelaufen is recomputed on each read: a null date gives false, otherwise it
                // is true only once DateTime.Now is later than the date. For example, a date of
                // yesterday gives true and a date of tomorrow gives false. It raises no
                // notification of its own, so one is sent here whenever the date changes.
                RaisePropertyChanged(nameof(IsAusgelaufen));
            }
        }

        /// <summary>
        /// A new instance starts with true until a value is set.
        /// </summary>
        private bool _Freigegeben = true;
        [Mappable("i_Freigabe")]
        [LSName("Variation wurde überprüft und ist okay. In der API ist dieser Wert immer true")]
        public bool Freigegeben
        {
            get
            {
                return _Freigegeben;
            }
            set
            {
                _Freigegeben = value;
                RaisePropertyChanged(nameof(Freigegeben));
            }
        }

        private bool _Gesperrt;
        [Mappable("b_gesperrt")]
        public bool Gesperrt
        {
            get { return _Gesperrt; }
            set
            {
                _Gesperrt = value;
                RaisePropertyChanged(nameof(Gesperrt));
            }
        }

        private long? _GTIN;
        [Mappable("i_GTIN")]
        [LSName("EAN/UPC")]
        public virtual long? GTIN
        {
            get { return _GTIN; }
            set
            {
                _GTIN = value;
                RaisePropertyChanged(nameof(GTIN));
            }
        }

        /// <summary>
        /// ID
        /// </summary>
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

        /// <summary>
        /// Gibt Auskunft darüber, ob der Lieferant bereits ein Auslaufdatum beschrieben und die Lieferung aller Produkten bereits wieder eingestellt hat.<br />Ist ein Auslaufdatum beschrieben, so wird true zurück gegben, ansonsten false.
        /// </summary>
        public bool IsAusgelaufen => Auslaufdatum != null ? DateTime.Now > Auslaufdatum : false;

        private long _IDArtikel;

        private string _Lieferantfarbe;
        [Mappable("s_lieferantfarbe", MaxStringLength = 32)]
        public string Lieferantfarbe
        {
            get { return _Lieferantfarbe; }
            set
            {
                // Clamped against the MaxStringLength of 32 on this property's Mappable attribute
                // before storing. The attribute is looked up by property name, so the name passed
                // must match the property.
                _Lieferantfarbe = value.ClampStringLengthToMappableMaxLength(this, nameof(Lieferantfarbe));
                RaisePropertyChanged(nameof(Lieferantfarbe));
            }
        }

        private string _SKU;
        [Mappable("s_SKU", MaxStringLength = 50)]
        public string SKU
        {
            get { return _SKU; }
            set
            {
                // Uses the same clamping as Lieferantfarbe, here to 50 characters. SKU2 below
                // follows the same rule.
                _SKU = value.ClampStringLengthToMappableMaxLength(this, nameof(SKU));
                RaisePropertyChanged(nameof(SKU));
            }
        }

        private string _SKU2;
        [Mappable("s_SKU2", MaxStringLength = 50)]
        public string SKU2
        {
            get { return _SKU2; }
            set
            {
                _SKU2 = value.ClampStringLengthToMappableMaxLength(this, nameof(SKU2));
                RaisePropertyChanged(nameof(SKU2));
            }
        }

        [Mappable("s_VariationsKennung")]
        [CArrayLength(4)]
        public string Variationskennung
        {
            get { return _Variationskennung; }
            set
            {
                // Keeps only the first character, upper-cased with the current culture, so "abc"
                // becomes "A". Null or an empty string stores null.
                if (value != null && value.Length > 0)
                    _Variationskennung = value[0].ToString().ToUpper();
                else
                    _Variationskennung = null;

                RaisePropertyChanged(nameof(Variationskennung));
            }
        }


        /// <summary>
        /// Variationstext 1
        /// </summary>
        [Mappable("s_Variationstext_1", MaxStringLength = 12)]
        public string Variationstext1
        {
            get { return _Variationstext1; }
            set
            {
                // Clamped to 12 characters like the other mapped texts, and Variationstext2 does
                // the same.
                _Variationstext1 = value.ClampStringLengthToMappableMaxLength(this, nameof(Variationstext1));
                RaisePropertyChanged(nameof(Variationstext1));
            }
        }

        /// <summary>
        /// Variationstext 2
        /// </summary>
        [Mappable("s_Variationstext_2", MaxStringLength = 12)]
        public string Variationstext2
        {
            get { return _Variationstext2; }
            set
            {
                _Variationstext2 = value.ClampStringLengthToMappableMaxLength(this, nameof(Variationstext2));
                RaisePropertyChanged(nameof(Variationstext2));
            }
        }

        public override string ToString()
        {
            // A null SKU is concatenated as an empty string, giving a result that ends in ";
            // SKU:".
            return base.ToString() + "; SKU:" + SKU;
        }

        private string _Variationskennung;

        /// <summary>
        /// Variationstext 1
        /// </summary>
        private string _Variationstext1;

        /// <summary>
        /// Variationstext 2
        /// </summary>
        private string _Variationstext2;

        /// <summary>
        /// Scores two criteria without calling the base: maxRating rises by two, and rating rises
        /// by one if GTIN has a value and by one if SKU has non-whitespace text. Example: GTIN set
        /// and SKU of "  " give rating +1 out of maxRating +2.
        /// </summary>
        protected override void GenerateRating(ref int rating, ref int maxRating)
        {
            maxRating++;
            if(GTIN != null) rating++;

            maxRating++;
            if(!String.IsNullOrWhiteSpace(SKU)) rating++;
        }
    }
}
