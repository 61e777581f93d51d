// Stand-in for the Tripous host framework (namespace Tripous): only the members that the three
// modules and their host call. The real host program is not part of this repository.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace Tripous
{
    /// <summary>A module that the host loads, initializes and finalizes.</summary>
    public interface IExternalModule
    {
        /// <summary>Called the first time a module is loaded.</summary>
        void InitializeModule();
        /// <summary>Called just before the module is destroyed.</summary>
        void FinalizeModule();
        /// <summary>Registers item providers.</summary>
        void RegisterItems();
        /// <summary>Registers configuration providers.</summary>
        void RegisterConfigProviders();
        /// <summary>A unique module name.</summary>
        string Name { get; }
        /// <summary>A short description of the module.</summary>
        string Description { get; }
    }

    /// <summary>Marks a static method or a constructor that the ObjectStore registers under Name.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public class ObjectStoreItemAttribute : Attribute
    {
        /// <summary>Constructor</summary>
        public ObjectStoreItemAttribute(string Name)
        {
            this.Name = Name;
        }
        /// <summary>The registration name</summary>
        public string Name { get; private set; }
    }

    /// <summary>Creates objects by registered name.</summary>
    public static class ObjectStore
    {
        static Dictionary<string, MethodBase> items = new Dictionary<string, MethodBase>();

        /// <summary>Registers every static method and constructor of Assembly that carries an ObjectStoreItemAttribute.</summary>
        public static void RegisterObjectsOf(Assembly Assembly)
        {
            BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type T in Assembly.GetTypes())
            {
                List<MethodBase> Members = new List<MethodBase>(T.GetMethods(Flags | BindingFlags.Static));
                Members.AddRange(T.GetConstructors(Flags | BindingFlags.Instance));
                foreach (MethodBase Member in Members)
                    foreach (ObjectStoreItemAttribute Attr in Member.GetCustomAttributes(typeof(ObjectStoreItemAttribute), false))
                        items[Attr.Name] = Member;
            }
        }
        /// <summary>Calls what is registered under Name with Args and returns the result.</summary>
        public static object Create(string Name, params object[] Args)
        {
            MethodBase Member;
            if (!items.TryGetValue(Name, out Member))
                throw new ArgumentException("Not registered in ObjectStore: " + Name);
            ConstructorInfo Ctor = Member as ConstructorInfo;
            return Ctor != null ? Ctor.Invoke(Args) : Member.Invoke(null, Args);
        }
    }

    /// <summary>Resource strings from the added resource managers.</summary>
    public static class Res
    {
        static List<ResourceManager> managers = new List<ResourceManager>();

        /// <summary>Adds a resource manager.</summary>
        public static void Add(ResourceManager Manager)
        {
            managers.Add(Manager);
        }
        /// <summary>The string under Name in the first manager that has it, else Default.</summary>
        public static string GetString(string Name, string Default)
        {
            foreach (ResourceManager Manager in managers)
            {
                string Result = Manager.GetString(Name);
                if (Result != null)
                    return Result;
            }
            return Default;
        }
    }

    /// <summary>A named value.</summary>
    public class Variable
    {
        /// <summary>Constructor</summary>
        public Variable(string Name, object Value)
        {
            this.Name = Name;
            this.Value = Value;
        }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The value</summary>
        public object Value { get; set; }
        /// <summary>True when there is no value, or it is DBNull.</summary>
        public bool IsNull
        {
            get { return Value == null || Value == DBNull.Value; }
        }
    }

    /// <summary>A link to a script engine.</summary>
    public interface IScriptLink
    {
        /// <summary>Compiles Source and returns the compiled code or a ScriptError.</summary>
        object Compile(string Source, bool IsExpression);
        /// <summary>Compiles and executes Source with the Context values.</summary>
        object Execute(ScriptContext Context, string Source, bool IsExpression);
        /// <summary>Executes code that Compile returned.</summary>
        object Execute(ScriptContext Context, object CompiledCode);
        /// <summary>The language of the engine</summary>
        string Language { get; set; }
        /// <summary>True when the engine compiles</summary>
        bool SupportsCompilation { get; }
        /// <summary>True when the engine evaluates expressions</summary>
        bool SupportsExpressions { get; }
    }

    /// <summary>An error that a script link returns instead of throwing.</summary>
    public class ScriptError
    {
        /// <summary>Constructor</summary>
        public ScriptError(string Message)
            : this("ScriptError", Message)
        {
        }
        /// <summary>Constructor</summary>
        public ScriptError(string ErrorType, string Message)
        {
            this.ErrorType = ErrorType;
            this.Message = Message;
        }
        /// <summary>The kind of error</summary>
        public string ErrorType { get; private set; }
        /// <summary>The error message</summary>
        public string Message { get; private set; }
        /// <summary>The error type and its message</summary>
        public override string ToString()
        {
            return ErrorType + ": " + Message;
        }
    }

    /// <summary>A name and a value.</summary>
    public class NameValueItem
    {
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The value</summary>
        public object Value { get; set; }
    }

    /// <summary>A list of NameValueItem.</summary>
    public class NameValueCollection : List<NameValueItem>
    {
    }

    /// <summary>The values the host hands to a script.</summary>
    public class ScriptContext
    {
        NameValueCollection list = new NameValueCollection();

        /// <summary>The context values, filled by the host.</summary>
        public NameValueCollection GetList()
        {
            return list;
        }
    }
}
