namespace GarreDor.Common
{
    public static partial class GlobalVariables
    {
    }
}
