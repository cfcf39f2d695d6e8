using System.Windows;

namespace DistributionProcess
{
    public partial class App : Application
    {
    }
}
