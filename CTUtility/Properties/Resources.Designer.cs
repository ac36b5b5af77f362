namespace CTUtility.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx: RI16, the form icon, and DWN, the icon drawn on
    /// the case row. Both are blank placeholders.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("CTUtility.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Icon DWN
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("DWN"); }
        }

        internal static global::System.Drawing.Icon RI16
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("RI16"); }
        }
    }
}
