// Stand-in for the Tripous host framework's global variables (namespace Tripous.Sys).
namespace Tripous.Sys
{
    /// <summary>The host's global variables.</summary>
    public static class Variables
    {
        /// <summary>
        /// The value of the variable Name. This stand-in has no main window or other globals
        /// to hand over, so it gives Default.
        /// </summary>
        public static T ValueOf<T>(string Name, T Default)
        {
            return Default;
        }
    }
}
