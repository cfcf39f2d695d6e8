/// <summary>
/// Summary description for DynamicControlDetails
/// </summary>
public class DynamicControlDetails
{
    /// <summary>
    /// Three independent settable strings with no validation; each is null until assigned.
    /// </summary>
    public string formcaption { get; set; }
    public string formbindstring { get; set; }
    public string errorhandling { get; set; }
}
