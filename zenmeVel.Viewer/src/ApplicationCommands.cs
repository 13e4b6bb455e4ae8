using Elegant.Ui;

namespace zenmeVel.Viewer
{
    /// <summary>
    /// The Viewer's commands. Each name is the CommandName of the ribbon buttons that run it.
    /// </summary>
    public class ApplicationCommands
    {
        // Application menu
        public static Command Open = new Command("Open");
        public static Command SaveAsBookmark = new Command("SaveAsBookmark");

        // Clipboard
        public static Command Copy = new Command("Copy");
        public static Command Paste = new Command("Paste");
        public static Command SelectAll = new Command("SelectAll");

        // Navigation
        public static Command MoveToFirst = new Command("MoveToFirst");
        public static Command MoveBwd = new Command("MoveBwd");
        public static Command MoveFwd = new Command("MoveFwd");
        public static Command MoveToLast = new Command("MoveToLast");
        public static Command Reload = new Command("Reload");
        public static Command SaveChanges = new Command("SaveChanges");

        // SQL
        public static Command OpenSQLEditor = new Command("OpenSQLEditor");
    }
}
