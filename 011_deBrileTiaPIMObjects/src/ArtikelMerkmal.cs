/*
 * Binds a feature to an article in table ArtikelMerkmale: ForeignKey maps to idArtikel and refers
 * to Artikel.ID, and MerkmalID maps to idMerkmal.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    [TableName("ArtikelMerkmale")]
    public class ArtikelMerkmal : HasMerkmalBase
    {
        [Mappable("idArtikel")]
        [Relation(typeof(Artikel), nameof(Artikel.ID))]
        public override long ForeignKey { get; set; }

        [Mappable("idMerkmal")]
        public override long MerkmalID { get; set; }
    }
}
