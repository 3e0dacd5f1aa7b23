namespace Quadator
{
    /// <summary>
    /// An item of the selectable lists of the preference and photo pages.
    /// </summary>
    public class ListOption
    {
        public string name { get; set; }
        public bool isselected { get; set; }
    }

    /// <summary>
    /// Reply of the preference update: success is 1 when the preferences were stored.
    /// </summary>
    public class Userinfo : ModelBase
    {
        public int success { get; set; }
    }

    public static class Variables
    {
        /// <summary>
        /// Set once the preferences were saved, so settings are shown again.
        /// </summary>
        public static bool DisplaySettings;
    }
}
