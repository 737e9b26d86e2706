/*
 * Holds PimStringTwo, a PIMString subclass whose only change is the TableName PimStringTwo.
 */
using de.BrileTia.Core.Mapper;
namespace de.BrileTia.PIM.Objects
{
    public static class JoinHelper
    {
        [TableName("PimStringTwo")]
        public class PimStringTwo: PIMString { }
    }
}
