/*
 * Holds only Color, marked Obsolete, so new uses of it raise a warning.
 */
using System;
namespace de.BrileTia.PIM.Objects
{
    public enum MerkmalDataType
    {
        [Obsolete]
        Color
    }
}
