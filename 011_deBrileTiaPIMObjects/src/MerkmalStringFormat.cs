/*
 * Five string formats numbered 0 to 4 in declared order, Kurztext first.
 */
namespace de.BrileTia.PIM.Objects
{
    public enum MerkmalStringFormat
    {
        Kurztext,
        Langtext,
        KurztextStrichLangtext,
        LangtextInKlammernKurztext,
        TitleCase,
    }
}
