/*
 * Server-side variation that adds a back-reference to its ServerArtikel, its features and a list
 * of picture link strings. If ServerArtikel.Variations is also set, the two objects reference each
 * other.
 */
using System.Collections.Generic;
using de.BrileTia.Core;
using de.BrileTia.Core.LSNet.Web;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.Utility;
using de.BrileTia.PIM.Objects.FormHelpers;
using Newtonsoft.Json;

namespace de.BrileTia.PIM.Objects
{
    public class ServerArtikelVariation : ArtikelVariationBase
    {
        public ServerArtikel Artikel { get; set; }
        public List<MerkmalBase> Merkmale { get; set; }

        [LSName("Eine Liste mit Links zu den Bildern.")]
        public List<string> Pictures { get; set; }
    }
}
