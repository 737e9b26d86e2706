/*
 * Gives implementing objects a long ID that callers can read and set.
 */
namespace de.BrileTia.PIM.Objects
{
    public interface IIDObject
    {
        long ID { get; set; }
    }
}
