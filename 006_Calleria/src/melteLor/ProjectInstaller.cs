/*
 * RunInstaller(true) makes install tools run this; the constructor registers the designer-built
 * service installers.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace melteLor
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
        }
    }
}
