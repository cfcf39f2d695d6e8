using System.ServiceProcess;

namespace melteLor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // Only one service runs in this process.
            ServiceBase[] ServicesToRun;

            ServicesToRun = new ServiceBase[] 
			{ 
				new Service() 
			};
            // Blocks until the service control manager has stopped every service in the array.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
