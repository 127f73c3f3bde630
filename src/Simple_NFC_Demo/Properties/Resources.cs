namespace SimpleNFCDemo.Properties
{
    /// <summary>
    /// Pictures embedded in the program
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Logo, a blank placeholder for the missing art
        /// </summary>
        internal static System.Drawing.Bitmap RFID__493x163_
        {
            get
            {
                return new System.Drawing.Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("SimpleNFCDemo.Resources.RFID__493x163_.png"));
            }
        }
    }
}
