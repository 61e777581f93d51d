// Stand-in for the ScriptNET script engine, which no registry serves. It hands the parsing and
// the running to the Jint JavaScript interpreter, so scripts are written in the syntax that the
// two languages share.
using System.Collections.Generic;
using Jint;

namespace ScriptNET
{
    /// <summary>A parsed script or expression, ready to run.</summary>
    public class Script
    {
        Prepared<Acornima.Ast.Script> code;

        Script(Prepared<Acornima.Ast.Script> Code)
        {
            code = Code;
            Context = new Runtime.ScriptContext();
        }
        /// <summary>Parses a script. Throws on a syntax error.</summary>
        public static Script Compile(string Source)
        {
            return new Script(Engine.PrepareScript(Source));
        }
        /// <summary>Parses a single expression. Throws on a syntax error.</summary>
        public static Script CompileExpression(string Source)
        {
            new Acornima.Parser().ParseExpression(Source);
            return Compile(Source);
        }
        /// <summary>The values the script sees as variables</summary>
        public Runtime.ScriptContext Context { get; set; }
        /// <summary>Runs the script and returns the value of its last statement.</summary>
        public object Execute()
        {
            Engine Engine = new Engine();
            foreach (KeyValuePair<string, object> Item in Context.Items)
                Engine.SetValue(Item.Key, Item.Value);
            return Engine.Evaluate(code).ToObject();
        }
    }
}

namespace ScriptNET.Runtime
{
    /// <summary>The engine's runtime.</summary>
    public static class RuntimeHost
    {
        /// <summary>Prepares the runtime. Jint needs no global preparation.</summary>
        public static void Initialize()
        {
        }
    }

    /// <summary>Named values that a script sees as variables.</summary>
    public class ScriptContext
    {
        internal Dictionary<string, object> Items = new Dictionary<string, object>();

        /// <summary>Sets the variable Name to Value.</summary>
        public void SetItem(string Name, object Value)
        {
            Items[Name] = Value;
        }
    }
}
