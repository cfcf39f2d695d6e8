namespace PrjPrinter.Properties
{
    using System;

    /// <summary>Resources of the designer: the sample pictures shown for barcode and QR boxes.</summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("PrjPrinter.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap BarCodesample
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("BarCodesample", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap QRCodesample
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("QRCodesample", resourceCulture))); }
        }
    }
}
