using p5rpc.freecam.Configuration;

namespace p5rpc.freecam.Template
{
    /// <summary>
    /// Base class for the mod: the parts of the template that <see cref="Startup"/> calls.
    /// </summary>
    public class ModBase
    {
        /// <summary>
        /// Called when the configuration is updated by the user.
        /// </summary>
        public virtual void ConfigurationUpdated(Config configuration) { }
    }
}
