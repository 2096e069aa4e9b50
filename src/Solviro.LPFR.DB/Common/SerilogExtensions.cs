using Serilog;

namespace Common
{
    /// <summary>
    /// Access to the logger shared by the libraries.
    /// </summary>
    public static class SerilogExtensions
    {
        /// <summary>
        /// The logger of the current scope.
        /// </summary>
        public static class ScopeLogger
        {
            /// <summary>
            /// Gets Serilog's static logger, so the caller's Serilog configuration applies.
            /// </summary>
            public static ILogger Log => Serilog.Log.Logger;
        }
    }
}
