/*
 * Tests the FastReport module along the host's path: each test initializes the module, gets an
 * IReportLink registered as "Report.Factory" from ObjectStore, and passes Report objects to
 * Execute. Print mode is checked by redirecting Console.Out and reading the text written. Preview
 * and design modes open a modal window, so a WinForms timer is armed before Execute to act on the
 * first open form and close it. Test parallelization is turned off for the assembly, which matters
 * because Console.Out and Application.OpenForms are shared by the whole process.
 */
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tripous;
using Tripous.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The FastReport module, reached as the host reaches it.
/// </summary>
public class FastReportTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own link from a freshly
    /// initialized module.
    /// </summary>
    IReportLink Link;

    public FastReportTests()
    {
        IExternalModule Module = new em_FastReport.ExternalModule();
        Module.InitializeModule();
        Link = (IReportLink)ObjectStore.Create("Report.Factory");
    }

    /// <summary>
    /// Builds a one-row table with a single Value column; Table("Orders", "Order42") gives table
    /// Orders holding "Order42".
    /// </summary>
    static DataTable Table(string Name, string Value)
    {
        DataTable Result = new DataTable(Name);
        Result.Columns.Add("Value");
        Result.Rows.Add(Value);
        return Result;
    }

    /// <summary>
    /// Executes Report, printing to a string.
    /// </summary>
    string Print(Report Report)
    {
        // The previous writer is kept so the finally block restores it even when Execute throws or
        // the assertion fails; otherwise later tests would keep writing into this StringWriter.
        TextWriter Old = Console.Out;
        StringWriter Output = new StringWriter();
        Console.SetOut(Output);
        try
        {
            Assert.True(Link.Execute(Report));
        }
        finally
        {
            Console.SetOut(Old);
        }
        return Output.ToString();
    }

    /// <summary>
    /// Acts on the modal window once it is open, from a WinForms timer, as a person would.
    /// </summary>
    static void WhenShown(Action<Form> Act)
    {
        // This is the WinForms timer, so Tick runs on the UI thread through the message loop the
        // modal window pumps, letting Act run while Execute is still blocked. It polls every 100
        // ms and is disposed before Act, so it fires at most once after a form opens.
        Timer Timer = new Timer();
        Timer.Interval = 100;
        Timer.Tick += delegate
        {
            if (Application.OpenForms.Count > 0)
            {
                Timer.Dispose();
                Act(Application.OpenForms[0]);
            }
        };
        Timer.Start();
    }

    static Button FindButton(Form Form, string Text)
    {
        // Relies on the window layout the tests assume: the second top-level control holds the
        // buttons, matched by exact text. Returns null when none matches, and the cast throws if
        // the match is not a Button.
        foreach (Control Item in Form.Controls[1].Controls)
            if (Item.Text == Text)
                return (Button)Item;
        return null;
    }

    [Fact]
    public void PrintRegistersDataParametersAndCopies()
    {
        Report Report = new Report();
        Report.Mode = PrintMode.Print;
        Report.PrinterName = "Office";
        Report.Copies = 2;
        DataSet Shop = new DataSet("Shop");
        Shop.Tables.Add(Table("Customer", "Ann"));
        Report.DataSets.Add(Shop);
        Report.Tables.Add(Table("Orders", "Order42"));
        Report.Parameters.Add(new Variable("Title", "Sales"));
        Report.Parameters.Add(new Variable("Missing", DBNull.Value));

        string Output = Print(Report);
        // With Copies = 2 the printer line, the DataSet's row and the loose table's row each
        // appear once per copy, giving a count of 2 for each.
        Assert.Equal(2, Regex.Matches(Output, "Printer: Office").Count);
        Assert.Equal(2, Regex.Matches(Output, "Ann").Count);
        Assert.Equal(2, Regex.Matches(Output, "Order42").Count);
        Assert.Contains("Title = Sales", Output);
        // A parameter whose value is DBNull leaves no trace in the output, not even its name.
        Assert.DoesNotContain("Missing", Output);
    }

    [Fact]
    public void PrintWithoutPrinterAsksThePrintDialog()
    {
        Report Report = new Report();
        Report.Mode = PrintMode.Print;
        // With no PrinterName set, printing falls back to the print dialog, which the output
        // names.
        Assert.Contains("print dialog", Print(Report));
    }

    [Fact]
    public void PreviewReturnsTrueOnceClosed()
    {
        Report Report = new Report();
        Report.Tables.Add(Table("Orders", "Order42"));
        bool Seen = false;
        // Mode is left unset here, and Execute still opens a window, so the timer must be armed
        // before Execute blocks.
        WhenShown(delegate(Form Window)
        {
            Seen = Window.Controls[0].Text.Contains("Order42");
            Window.Close();
        });
        Assert.True(Link.Execute(Report));
        // Seen is only read after Execute returns, when the window has already been closed by the
        // timer callback.
        Assert.True(Seen);
    }

    [Fact]
    public void DesignSavedGivesTheNewDefinitionAndCancelledKeepsIt()
    {
        Report Report = new Report();
        Report.Mode = PrintMode.Design;
        Report.Definition = "old layout";
        WhenShown(delegate(Form Window)
        {
            Window.Controls[0].Text = "new layout";
            // Save writes the edited text back into Definition and makes Execute return true.
            FindButton(Window, "Save").PerformClick();
        });
        Assert.True(Link.Execute(Report));
        Assert.Equal("new layout", Report.Definition);

        WhenShown(delegate(Form Window)
        {
            Window.Controls[0].Text = "dropped";
            // Cancel makes Execute return false and leaves Definition as the previous run saved
            // it.
            FindButton(Window, "Cancel").PerformClick();
        });
        Assert.False(Link.Execute(Report));
        Assert.Equal("new layout", Report.Definition);
    }
}
