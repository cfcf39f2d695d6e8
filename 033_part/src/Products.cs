/// <summary>
/// Holds four public string fields, with no validation or type conversion.
/// </summary>
public class Products
{
    public string Code;
    public string name;
    public string Price;
    public string Outstanding;
}
