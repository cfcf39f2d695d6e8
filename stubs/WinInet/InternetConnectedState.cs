// Stand-in for the Windows wininet InternetGetConnectedState call that Calleria.Tools.Common.InternetCommon makes:
// a managed answer with the same arguments and result (connected when a network interface other than loopback
// is up, reported as a LAN connection), so the internet check works under Mono/Linux too.
using System.Linq;
using System.Net.NetworkInformation;

namespace Calleria.Tools.Common
{
    static class WinInetConnectedState
    {
        const int INTERNET_CONNECTION_LAN = 0x02;

        public static bool InternetGetConnectedState(out int description, int reservedValue)
        {
            bool connected = NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            description = connected ? INTERNET_CONNECTION_LAN : 0;
            return connected;
        }
    }
}
