namespace TaltaVel.Logging
{
    /// <summary>
    /// Settings needed for logging, default
    /// </summary>
    public class LoggingSettings
    {
        /// <summary>
        /// Category of the application
        /// </summary>
        public string AppCategory { get; set; }

        /// <summary>
        /// Name of the application
        /// </summary>
        public string AppName { get; set; }
    }
}
