namespace Update.Properties
{
    /// <summary>
    ///   强类型资源类，用于查找图片等资源。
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
                    resourceMan = new global::System.Resources.ResourceManager("Update.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap success
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("success"); }
        }

        internal static global::System.Drawing.Bitmap fail
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("fail"); }
        }
    }
}
