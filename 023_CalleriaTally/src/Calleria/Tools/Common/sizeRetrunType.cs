using System;
using System.Windows.Forms;


namespace Calleria.Tools.Common
{
    /// <summary>
    /// Members take values 0 to 4 in declaration order, smallest unit first; reordering them
    /// changes any stored or compared numbers.
    /// </summary>
    public enum sizeRetrunType
    {
        /// <summary>
        /// Byte
        /// </summary>
        isBytes,
        /// <summary>
        /// Kilo Byte
        /// </summary>
        isKB,
        /// <summary>
        /// Megabyte
        /// </summary>
        isMB,
        /// <summary>
        /// Giga Byte
        /// </summary>
        isGB,
        /// <summary>
        /// Tera Byte
        /// </summary>
        isTB

    };

}
