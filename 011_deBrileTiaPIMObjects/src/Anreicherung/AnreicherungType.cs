/*
 * Names the kinds of Anreicherung, with Undefined as default value 0.
 */
namespace de.BrileTia.PIM.Objects.Anreicherung
{
    public enum AnreicherungType
    {
        Undefined = 0,
        HTTPRest = 1,
        RemoteAnreicherung = 2
    }
}
