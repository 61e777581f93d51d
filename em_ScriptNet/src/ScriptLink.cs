using System;
using Tripous;

using ScriptNET;
using ScriptNET.Runtime;

namespace em_ScriptNet
{
	/// <summary>
	/// An implementation of IScriptLink which connects to the ScriptNet scripting engine 
	/// </summary>
    public class ScriptLink: IScriptLink
    {
        /// <summary>
        /// static ctor
        /// </summary>
		static ScriptLink()
		{
	        // Runs once per AppDomain before the first ScriptLink is created or its factory is
	        // called, so the engine is ready before any Compile.
	        RuntimeHost.Initialize();
		}

		/// <summary>
		/// Creates and returns an IScriptLink instance 
		/// </summary>
		[ObjectStoreItem("Script.Factory.ScriptNet")]
		public static IScriptLink ScriptFactory()
		{
			return new ScriptLink();
		}

		#region Compile
		/// <summary>
         /// Implements IScriptLink.Compile
         /// </summary>
        /// <param name="Source">Script Code</param>
        /// <param name="IsExpression">True compiles an expression</param>
        public object Compile(string Source, bool IsExpression)
        {
            // Null and empty source never reach the engine and return an error object instead.
            if (!String.IsNullOrEmpty(Source))
            {
                try
                {
                    return (IsExpression) ? Script.CompileExpression(Source) : Script.Compile(Source);
                }
                catch (Exception ex)
                {
                    // Failures come back as a ScriptError value instead of an exception, so
                    // callers must check the returned object's type.
                    return new Tripous.ScriptError(ex.GetType().FullName, ex.Message);
                }
            }
            else
                return new Tripous.ScriptError("Script source is null or empty");
        }
		#endregion

        #region Execute
		/// <summary>
		/// Implements IScriptLink.Execute
		/// </summary>
		public object Execute(Tripous.ScriptContext Context, string Source, bool IsExpression)
		{
			object compiled = Compile(Source, IsExpression);
			// A compile failure is passed back unchanged and never reaches Execute, so the caller
			// sees the compile error itself.
			if (compiled is Tripous.ScriptError)
				return compiled;
			return Execute(Context, compiled);
		}
		/// <summary>
		/// Implements IScriptLink.Execute
		/// </summary>
        public object Execute(Tripous.ScriptContext Context, object CompiledCode)
        {
			// Only objects produced by Compile are accepted; any other value, including null,
			// yields an error instead of a cast exception.
			if (CompiledCode is Script)
			{
                try
                {
                    Script script = CompiledCode as Script;
					// With a null Context the script keeps whatever context it already holds, so
					// values from an earlier run may still be visible.
					if (Context != null)
					{
						// Fill ScriptNet script context with items from tripous ScriptContext
						ScriptNET.Runtime.ScriptContext Ctx = new ScriptNET.Runtime.ScriptContext();
						// Each host item becomes a script variable of the same name; a later
						// duplicate name overwrites the earlier value.
						foreach(Tripous.NameValueItem item in Context.GetList())
							Ctx.SetItem(item.Name, item.Value);
						script.Context = Ctx;
					}
					
                    // result
                    return script.Execute();
                }
                catch (Exception ex)
                {
                    return new Tripous.ScriptError(ex.GetType().FullName, ex.Message);
                }
			}
			else 
				return new Tripous.ScriptError("Invalid ScriptNet CompiledCode");
		}
		#endregion

		#region IScriptLink Implementation
		/// <summary>
		/// The language this script engine supports
		/// </summary>
		public string Language
		{
			get { return "ScriptNet"; }
			// The setter ignores its value, so Language always stays "ScriptNet".
			set {  }
		}
		/// <summary>
		/// Implements IScriptLink.SupportsCompilation
		/// </summary>
		public bool SupportsCompilation
		{
			get { return true;   }
		}
		/// <summary>
		/// Implements IScriptLink.SupportsExpressions
		/// </summary>
        public bool SupportsExpressions
		{
			get { return true;   }
		}
		#endregion
				

    }
}
