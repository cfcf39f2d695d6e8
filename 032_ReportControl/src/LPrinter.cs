using System;
using System.IO;

namespace ReportControl
{
    /// <summary>Line printer of the dot-matrix text output: prints one line of text.</summary>
    public class LPrinter
    {
        public TextWriter Output = Console.Out;

        public void Print(string text)
        {
            Output.WriteLine(text);
        }
    }
}
