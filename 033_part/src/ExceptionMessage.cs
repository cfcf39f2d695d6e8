/// <summary>
/// Pairs two settable string properties, successmessage and errormessage, with no other behavior.
/// </summary>
public  class ExceptionMessage
{
    public string successmessage { get; set; }
    public string errormessage { get; set; }
}
