/*
 * Links a Merkmal ID to an ArtikelVariation by overriding the two key properties of HasMerkmalBase
 * with the column names of the VariationsMerkmale table. Because they are auto-properties, they
 * raise no change notification.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Log;
using de.BrileTia.Core.Mapper;
using de.BrileTia.PIM.LockObjecs;

namespace de.BrileTia.PIM.Objects
{
    [TableName("VariationsMerkmale")]
    public class VariationsMerkmal : HasMerkmalBase
    {
        [Mappable("ArtikelVariationen_i_ID")]
        [Relation(typeof(ArtikelVariation), nameof(ArtikelVariation.ID))]
        public override long ForeignKey { get; set; }

        [Mappable("Merkmale_i_ID")]
        public override long MerkmalID { get; set; }
    }
}
