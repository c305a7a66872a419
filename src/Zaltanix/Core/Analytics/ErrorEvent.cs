namespace Zaltanix.Core.Analytics
{
    /// <summary>
    /// An error worth reporting, with how bad it is and what was going on.
    /// </summary>
    public class ErrorEvent
    {
        public enum ESeverity
        {
            Info,
            Warning,
            Critical
        }

        public readonly string name;
        public readonly ESeverity severity;
        public readonly string description;

        public ErrorEvent(string name, ESeverity severity, string description)
        {
            this.name = name;
            this.severity = severity;
            this.description = description;
        }
    }
}
