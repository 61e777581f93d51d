using System.Reflection;

using Tripous;

namespace em_ScriptNet
{
	/// <summary>
	/// External module for Tripous
	/// </summary>
	public class ExternalModule: Tripous.IExternalModule
	{
		/// <summary>
		/// Implements IExternalModule.InitializeModule
		/// </summary>
		public void InitializeModule()
		{
			// ScriptLink
            ObjectStore.RegisterObjectsOf(Assembly.GetAssembly(GetType()));
			
			
		}
		/// <summary>
		/// Implements IExternalModule.FinalizeModule()
		/// </summary>
		public void FinalizeModule()
		{
			
		}
		/// <summary>
		/// Implements IExternalModule.RegisterItems() 
		/// </summary>
		public void RegisterItems()
		{

        }
		/// <summary>
		/// Implements IExternalModule.RegisterConfigProviders()
		/// </summary>
		public void RegisterConfigProviders()
        {

        }
		/// <summary>
		/// Implements IExternalModule.Name
		/// </summary>
		public string Name
		{
			// Returned as the module's name to Tripous; the registered factory key
			// "Script.Factory.ScriptNet" is spelled separately.
			get { return "ScriptNet"; }
		}
		/// <summary>
		/// Implements IExternalModule.Description
		/// </summary>
		public string Description
		{
			get { return "Link to ScriptNet script engine"; }
		}
    }
}
