/*
 * Severity levels ordered low to high; None compares above Fatal.
 */
namespace zenmeVel.Logging
{
    public enum Level
    {
        Info,
        Warning,
        Error,
        Fatal,
        None
    }
}
