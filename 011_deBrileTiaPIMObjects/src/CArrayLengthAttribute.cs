using System;

namespace de.BrileTia.PIM.Objects
{
    /// <summary>
    /// Kennzeichnet ein Feld, welches ein vermeidliches Array von Datenbanktypen repräsentiert. Die Länge ist vorher bekannt.
    /// </summary>
    public class CArrayLengthAttribute : Attribute
    {
        /// <summary>
        /// Erstellt einen Attributs CarrayLengthAttribute und definiert die Länge des vermeidlichen Arrays.
        /// </summary>
        /// <param name="length">Die Länge des vermeidlichen Arrays.</param>
        public CArrayLengthAttribute(int length)
        {
            // The length is stored without checking; Variationskennung declares 4 but keeps only
            // one character.
            Length = length;
        }

        /// <summary>
        /// Die Länge / Anzahl wie ein Feld länge wie ein unabhängiges Array besteht.
        /// </summary>
        public int Length { get; }
    }
}
