/*
 * Tests the ScriptNet module through the IScriptLink registered as "Script.Factory.ScriptNet",
 * passing a ScriptContext of named values and source text. The boolean argument marks the source
 * as a single expression. Compile and run failures come back as ScriptError results rather than
 * exceptions.
 */
using Tripous;
using Xunit;

/// <summary>
/// The ScriptNet module, reached as the host reaches it.
/// </summary>
public class ScriptNetTests
{
    IScriptLink Link;

    public ScriptNetTests()
    {
        IExternalModule Module = new em_ScriptNet.ExternalModule();
        Module.InitializeModule();
        Link = (IScriptLink)ObjectStore.Create("Script.Factory.ScriptNet");
    }

    /// <summary>
    /// Returns a context holding one named value; more can be added through GetList.
    /// </summary>
    static ScriptContext Context(string Name, object Value)
    {
        ScriptContext Result = new ScriptContext();
        Result.GetList().Add(new NameValueItem { Name = Name, Value = Value });
        return Result;
    }

    [Fact]
    public void ScriptUsesTheContextValues()
    {
        ScriptContext Values = Context("a", 6);
        Values.GetList().Add(new NameValueItem { Name = "b", Value = 7 });
        // With a = 6 and b = 7, x becomes 42 and the last statement gives 43, returned as a double
        // even though both inputs are ints.
        Assert.Equal(43.0, Link.Execute(Values, "x = a * b; x + 1", false));
    }

    [Fact]
    public void ExpressionGivesItsValue()
    {
        // 2.5 * 2 evaluated as an expression gives 5.0.
        Assert.Equal(5.0, Link.Execute(Context("a", 2.5), "a * 2", true));
    }

    [Fact]
    public void EmptySourceAndSyntaxErrorsComeBackAsScriptError()
    {
        Assert.IsType<ScriptError>(Link.Compile(null, false));
        Assert.IsType<ScriptError>(Link.Compile("x = ;", false));
        Assert.IsType<ScriptError>(Link.Execute(null, "x = 1; x", true));
    }

    [Fact]
    public void RuntimeErrorsAndForeignObjectsComeBackAsScriptError()
    {
        Assert.IsType<ScriptError>(Link.Execute(null, "missing + 1", false));
        // The overload taking an object expects a compiled script; a plain string is rejected as a
        // ScriptError.
        Assert.IsType<ScriptError>(Link.Execute(null, (object)"not compiled"));
    }
}
