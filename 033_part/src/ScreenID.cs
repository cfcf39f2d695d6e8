/*
 * Assigns integer codes one to three to three named screens.
 */
using System.Web;

public static class ScreenID
{
   public static int Invoice=1;
   public static int Orderreport = 2;
    public static int Outstanding = 3;
}
