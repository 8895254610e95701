namespace GISRecorderMobile
{
    /// <summary>
    /// Shows and hides the handheld's task bar around full-screen forms. A desktop window manager
    /// keeps its own task bar, so there is nothing to do here.
    /// </summary>
    public static class TaskBarHelper
    {
        public static void Show() { }

        public static void Hide() { }
    }
}
