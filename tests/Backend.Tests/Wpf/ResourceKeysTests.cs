using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Backend.Tests.SqlServer;
using Xunit;

namespace Backend.Tests.Wpf
{
    // WPF does not run here, so the resources the controls look up by FindResource (which throws when
    // the key is missing) are checked against the XAML the control finds them in: its own.
    public class ResourceKeysTests
    {
        [Fact]
        public void EveryKeyAControlFindsIsInItsXaml()
        {
            var missing = new[] { "028_TransactionsModel", "030_DetailGridView", "025_LOVFiltering", "005_DataGridEx", "032_ReportControl", "011_DistributionProcess" }
                .SelectMany(folder => Directory.GetFiles(Path.Combine(StandInServer.Root, folder, "src"), "*.cs", SearchOption.AllDirectories))
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), @"[^y]FindResource\(""(\w+)""\)").Cast<Match>()
                    .Select(m => new { Xaml = Path.Combine(Path.GetDirectoryName(file), Path.GetFileName(file).Split('.')[0] + ".xaml"), Key = m.Groups[1].Value }))
                .Where(x => !File.Exists(x.Xaml) || !File.ReadAllText(x.Xaml).Contains("x:Key=\"" + x.Key + "\""))
                .Select(x => Path.GetFileName(x.Xaml) + ": " + x.Key);
            Assert.Empty(missing);
        }
    }
}
