namespace Calleria.Tools.Common
{
    /// <summary>
    /// Defining file length or size return type
    /// </summary>
    public enum sizeRetrunType
    {
        /// <summary>
        /// Implicit values run 0 to 4. Inserting a member renumbers those after it.
        /// </summary>
        isBytes,
        isKB,
        isMB,
        isGB,
        isTB
    }
}
