using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    /// <summary>
    /// Eine Tabelle, welche eine Merkmal-Beziehung hat.
    /// </summary>
    public abstract class HasMerkmalBase : MappableObject
    {
      /// <summary>
      /// Der PK des Stammobjektes (Artikel, Lieferant)
      /// </summary>
        [PrimaryKey]
        public abstract long ForeignKey { get; set; }

      /// <summary>
      /// Der MerkmalsID
      /// </summary>
        [PrimaryKey]
        [Relation(typeof(MerkmalBase), "ID")]
        public abstract long MerkmalID { get; set; }
    }
}
