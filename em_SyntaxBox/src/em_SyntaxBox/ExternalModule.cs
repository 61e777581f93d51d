using System.Windows.Forms;

using Tripous;
using Tripous.Forms;


namespace em_SyntaxBox
{
     /// <summary>
    /// Just to force ios to initialize and register items with the object store.
    /// </summary>
    public class ExternalModule : IExternalModule
    {
        #region IExternalModule Members

        /// <summary>
        /// Called the first time a module is loaded.
        /// </summary>
        public void InitializeModule()
        {
            // Registers this assembly's resources with Res so that SyntaxMode can look up each
            // syntax definition by the mode's name.
            Res.Add(Properties.Resources.ResourceManager);
            // Registers the types of this assembly with the ObjectStore, including the
            // SyntaxBoxProxy constructor marked with ObjectStoreItem.
            ObjectStore.RegisterObjectsOf(System.Reflection.Assembly.GetAssembly(this.GetType()));
        }
        /// <summary>
        /// Called just before ObjectStore destroys the module instance.
        /// </summary>
        public void FinalizeModule()
        {
        }
        /// <summary>
        /// Is called by the ObjectStore._InternalInit metod if it has been assigned.
        /// </summary>
        public void RegisterItems()
        {
        }
        /// <summary>
        /// Is called by the Sys._ExternalModuleInit metod if it has been assigned.
        /// Here the module is supposed to register IConfigProviders if it likes to.
        /// </summary>
        /// <remarks>
        /// In general ExternalModule's are initilialized at the application's startup.
        /// </remarks>
        public void RegisterConfigProviders()
        {
        }


        /// <summary>
        /// A unique module name.
        /// </summary>
        public string Name
        {
            // Must stay unique among the loaded modules.
            get { return "SyntaxBox"; }
        }
        /// <summary>
        /// A short description of the usage of the library.
        /// </summary>
        public string Description
        {
            get { return "A proxy to the SyntaxBox syntax highlighting control"; }
        }

        #endregion
    }
}
