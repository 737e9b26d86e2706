/*
 * Reuses everything from Transfer unchanged and only maps it to table CalcTransfer.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.PIM.Objects
{
    [TableName("CalcTransfer")]
    public class CalcTransfer : Transfer
    {
    }
}
