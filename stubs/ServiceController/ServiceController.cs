// Stand-in for System.ServiceProcess.ServiceController in a program whose first-commit code uses it directly
// (compiled into that program; the real class is reached through the extern alias "winsvc"): on Windows every call
// goes to the real service manager, elsewhere the status comes from Calleria.Tools.Common.WindowsServiceStandIn.
extern alias winsvc;
using System;
using Calleria.Tools.Common;

namespace System.ServiceProcess
{
    internal class ServiceController : IDisposable
    {
        readonly string serviceName;
        readonly winsvc::System.ServiceProcess.ServiceController windowsService;
        ServiceControllerStatus status;

        public ServiceController(string name)
        {
            serviceName = name;
            if (WindowsServiceStandIn.IsWindows)
            {
                windowsService = new winsvc::System.ServiceProcess.ServiceController(name);
            }
            else
            {
                Refresh();
            }
        }

        public string ServiceName
        {
            get { return serviceName; }
        }

        public ServiceControllerStatus Status
        {
            get { return windowsService != null ? windowsService.Status : status; }
        }

        public void Refresh()
        {
            if (windowsService != null) { windowsService.Refresh(); }
            else { status = WindowsServiceStandIn.Status(serviceName); }
        }

        public void Start()
        {
            if (windowsService != null) { windowsService.Start(); }
            else { WindowsServiceStandIn.Control(serviceName, "start"); }
        }

        public void Stop()
        {
            if (windowsService != null) { windowsService.Stop(); }
            else { WindowsServiceStandIn.Control(serviceName, "stop"); }
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            if (windowsService != null) { windowsService.WaitForStatus(desiredStatus, timeout); }
            else
            {
                Refresh();
                if (status != desiredStatus) { throw new System.ServiceProcess.TimeoutException("Time out has expired and the operation has not been completed."); }
            }
        }

        public void Dispose()
        {
            if (windowsService != null) { windowsService.Dispose(); }
        }
    }
}
