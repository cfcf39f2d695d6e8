namespace Calleria.MRDT
{
    /// <summary>The kind of file MRDT generates (Generate / Excel / JSON buttons).</summary>
    public enum ProcessType
    {
        text,
        excel,
        json
    }
}
