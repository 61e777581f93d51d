/*
 * Tests the SyntaxBox module: each test hosts an editor, created through ObjectStore as
 * "SyntaxEdit", on its own Form in Text mode, and gets a unique temp folder that Dispose removes.
 * The editor's Control is a TextBox in Text mode but a SyntaxBoxControl once a language mode is
 * set, so Style is only used after a mode change. Style reads the active syntax definition so
 * color assertions see what the editor applied.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Alsing.SourceCode;
using Alsing.Windows.Forms;
using Tripous;
using Tripous.Forms;
using Xunit;

/// <summary>
/// The SyntaxBox module, reached as the host reaches it.
/// </summary>
public class SyntaxBoxTests : IDisposable
{
    Form Form = new Form();
    ISyntaxEdit Editor;
    /// <summary>
    /// A GUID-named folder keeps each test's files apart from leftovers of other runs.
    /// </summary>
    string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    public SyntaxBoxTests()
    {
        IExternalModule Module = new em_SyntaxBox.ExternalModule();
        Module.InitializeModule();
        Editor = (ISyntaxEdit)ObjectStore.Create("SyntaxEdit", Form, SyntaxMode.Text);
        Directory.CreateDirectory(Folder);
    }

    public void Dispose()
    {
        Form.Dispose();
        // Recursive delete is needed because SaveToFile creates nested folders inside this one.
        Directory.Delete(Folder, true);
    }

    TextStyle Style(string Name)
    {
        // Find returns null when no style has that name, and reading ForeColor on it would then
        // throw.
        return ((SyntaxBoxControl)Editor.Control).Document.Parser.SyntaxDefinition.Styles.Find(delegate(TextStyle S) { return S.Name == Name; });
    }

    string NewFile(string Name, string Text)
    {
        string Result = Path.Combine(Folder, Name);
        File.WriteAllText(Result, Text);
        return Result;
    }

    [Fact]
    public void ModeChangeLoadsTheDefinitionAndColorsIt()
    {
        Assert.Same(Form, Editor.Control.Parent);
        int Raised = 0;
        Editor.SyntaxModeChanged += delegate { Raised++; };
        // The color is set before the mode change, and the definition loaded by that change still
        // takes it.
        Editor.KeywordColor = Color.Orange;
        Editor.SyntaxMode = SyntaxMode.CSharp;
        Assert.Equal(1, Raised);
        Assert.Equal(Color.Orange, Style("Keyword").ForeColor);
        Assert.Equal(Editor.NumberColor, Style("Number").ForeColor);
    }

    [Fact]
    public void LoadingAFileByNameOrByDropGivesItsTextAndMode()
    {
        // The upper-case ".Pas" extension still selects Pascal mode.
        string Pascal = NewFile("Unit1.Pas", "begin end.");
        int Raised = 0;
        Editor.FileNameChanged += delegate { Raised++; };
        Editor.LoadFromFile(Pascal);
        // Loading a file that does not exist keeps the earlier text, name and mode and raises no
        // FileNameChanged, so Raised stays 1.
        Editor.LoadFromFile(Path.Combine(Folder, "missing.sql"));
        Assert.Equal("begin end.", Editor.Text);
        Assert.Equal(Pascal, Editor.FileName);
        Assert.Equal(SyntaxMode.Pascal, Editor.SyntaxMode);
        Assert.False(Editor.Modified);
        Assert.Equal(1, Raised);

        Editor.DragAndDropActive = true;
        DataObject Data = new DataObject(DataFormats.FileDrop, new string[] { NewFile("q.sql", "select 1") });
        DragEventArgs Args = new DragEventArgs(Data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
        // OnDragDrop is protected, so it is invoked through reflection to simulate a drop; the
        // dropped ".sql" file sets both text and mode.
        typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Editor.Control, new object[] { Args });
        Assert.Equal("select 1", Editor.Text);
        Assert.Equal(SyntaxMode.Sql, Editor.SyntaxMode);
    }

    [Fact]
    public void SaveToFileMakesMissingFoldersAndClearsModified()
    {
        int Raised = 0;
        Editor.ModifiedChanged += delegate { Raised++; };
        Editor.Text = "some text";
        Assert.True(Editor.Modified);
        // Neither "new" nor "dir" exists yet; SaveToFile creates them.
        string Target = Path.Combine(Folder, "new", "dir", "a.txt");
        Editor.SaveToFile(Target);
        Assert.Equal("some text", File.ReadAllText(Target));
        Assert.False(Editor.Modified);
        // ModifiedChanged fires twice: once when the text change sets Modified, once when saving
        // clears it.
        Assert.Equal(2, Raised);
    }

    [Fact]
    public void SettingAColorRecolorsEachStyleWithItsEnding()
    {
        Editor.SyntaxMode = SyntaxMode.Sql;
        Editor.CommentColor = Color.Gold;
        Assert.Equal(Color.Gold, Style("Comment").ForeColor);
        Editor.SyntaxMode = SyntaxMode.Cpp;
        // Each style whose name ends in "Keyword" takes the keyword color, so PreprocessorKeyword
        // changes along with Keyword.
        Editor.KeywordColor = Color.Gold;
        Assert.Equal(Color.Gold, Style("Keyword").ForeColor);
        Assert.Equal(Color.Gold, Style("PreprocessorKeyword").ForeColor);
    }

    [Fact]
    public void MovingTheCaretReportsLineAndColumn()
    {
        Editor.Text = "one\ntwo";
        TextBox Box = (TextBox)Editor.Control;
        int Raised = 0;
        Editor.PositionChanged += delegate { Raised++; };
        Box.Select(Box.TextLength, 0);
        Box.SelectedText = "!";
        Assert.Equal(1, Raised);
        Assert.Equal(1, Editor.Line);
        Assert.Equal(4, Editor.Column);
    }
}
