/*
 * Lets code read or set AnreicherungID on any implementing row.
 */
namespace de.BrileTia.PIM.Objects.Anreicherung
{
    public interface IHaveAnreicherungID
    {
        long AnreicherungID { get; set; }
    }
}
