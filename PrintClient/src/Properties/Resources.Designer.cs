namespace PrintClient.Properties
{
    /// <summary>
    /// Strongly typed access to the program's resources (Properties\Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("PrintClient.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Icon welnoTec
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("welnoTec"); }
        }

        internal static global::System.Drawing.Icon galmenex
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("galmenex"); }
        }

        internal static global::System.Drawing.Bitmap industry
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("industry"); }
        }

        internal static global::System.Drawing.Bitmap excel
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("excel"); }
        }

        internal static global::System.Drawing.Bitmap usergo
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("usergo"); }
        }

        internal static global::System.Drawing.Bitmap useroff
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("useroff"); }
        }
    }
}
