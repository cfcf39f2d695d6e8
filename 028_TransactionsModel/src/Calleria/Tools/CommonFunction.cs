using Calleria.Tools.Common;

namespace Calleria.Tools
{
    /// <summary>Device helpers the entry grid calls.</summary>
    public static class CommonFunction
    {
        /// <summary>
        /// The weight on the weighing scale (WeighingScale, set up by the Tools weighing-scale
        /// settings); reOpen opens the scale's port again first.
        /// </summary>
        public static double WeighingScaleGetValue(bool reOpen)
        {
            if (reOpen)
            {
                WeighingScale.Close();
                WeighingScale.Open();
            }
            return WeighingScale.getValue;
        }
    }
}
