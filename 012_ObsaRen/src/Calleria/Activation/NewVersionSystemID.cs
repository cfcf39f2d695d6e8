/*
 * Returns the machine ID from getSystemIDVersion5, which is the bare registry MachineGuid.
 */
namespace Calleria.Activation
{
    public static class NewVersionSystemID
    {
        public static string get()
        {
            return systemID.getSystemIDVersion5();
        }
    }
}
