namespace GISRecorder2.Properties
{
    /// <summary>
    /// The program's own images (Resources.resx), as the designer of Mainform names them.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("GISRecorder2.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap minus20x20
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("minus20x20"); }
        }

        internal static global::System.Drawing.Bitmap cancel20x20
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("cancel20x20"); }
        }

        internal static global::System.Drawing.Bitmap ok20x20
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ok20x20"); }
        }
    }
}
