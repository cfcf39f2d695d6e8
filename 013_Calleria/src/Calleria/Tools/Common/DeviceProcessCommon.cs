/*
 * Holds the one serial port shared by device code, such as the weighing scale.
 */
using System.IO.Ports;

namespace Calleria.Tools.Common
{
    public static class DeviceProcessCommon
    {
        public static SerialPort ComPort;
    }
}
