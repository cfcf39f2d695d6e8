/*
 * Holds one shared SerialPort, which stays null until some caller assigns it.
 */
using System.IO.Ports;

namespace Calleria.Tools.Common
{
    public static class DeviceProcessCommon
    {
        public static SerialPort ComPort = null;
    }
}
