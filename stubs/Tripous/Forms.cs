// Stand-in for the editor types of the Tripous host framework (namespace Tripous.Forms).
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Tripous.Forms
{
    /// <summary>The languages a syntax editor highlights</summary>
    public enum SyntaxMode
    {
        /// <summary>Plain text</summary>
        Text,
        /// <summary>C++</summary>
        Cpp,
        /// <summary>C#</summary>
        CSharp,
        /// <summary>Java</summary>
        Java,
        /// <summary>JScript</summary>
        JScript,
        /// <summary>MSIL</summary>
        MSIL,
        /// <summary>Pascal</summary>
        Pascal,
        /// <summary>ScriptNet</summary>
        ScriptNet,
        /// <summary>SQL</summary>
        Sql,
        /// <summary>Visual Basic</summary>
        VB,
        /// <summary>VBScript</summary>
        VBScript,
        /// <summary>XML</summary>
        Xml,
    }

    /// <summary>A syntax highlighting editor</summary>
    public interface ISyntaxEdit
    {
        /// <summary>Loads a file</summary>
        void LoadFromFile(string FileName);
        /// <summary>Saves the text to a file</summary>
        void SaveToFile(string FileName);
        /// <summary>The editor control</summary>
        Control Control { get; }
        /// <summary>The parent of the editor control</summary>
        Control Parent { get; set; }
        /// <summary>The highlighted language</summary>
        SyntaxMode SyntaxMode { get; set; }
        /// <summary>The text</summary>
        string Text { get; set; }
        /// <summary>True when the text is changed</summary>
        bool Modified { get; set; }
        /// <summary>The loaded file</summary>
        string FileName { get; set; }
        /// <summary>The font size</summary>
        float FontSize { get; set; }
        /// <summary>True accepts dropped files</summary>
        bool DragAndDropActive { get; set; }
        /// <summary>The caret's line</summary>
        int Line { get; }
        /// <summary>The caret's column</summary>
        int Column { get; }
        /// <summary>Color of keywords</summary>
        Color KeywordColor { get; set; }
        /// <summary>Color of numbers</summary>
        Color NumberColor { get; set; }
        /// <summary>Color of operators</summary>
        Color OperatorColor { get; set; }
        /// <summary>Color of comments</summary>
        Color CommentColor { get; set; }
        /// <summary>Color of strings</summary>
        Color StringColor { get; set; }
        /// <summary>Color of data types</summary>
        Color DataTypeColor { get; set; }
        /// <summary>Occurs when the caret moves</summary>
        event EventHandler PositionChanged;
        /// <summary>Occurs when Modified changes</summary>
        event EventHandler ModifiedChanged;
        /// <summary>Occurs when a file is loaded</summary>
        event EventHandler FileNameChanged;
        /// <summary>Occurs when SyntaxMode changes</summary>
        event EventHandler SyntaxModeChanged;
        /// <summary>Occurs on the save action (Ctrl+S)</summary>
        event EventHandler SaveTextAction;
    }

    /// <summary>Helpers of the host</summary>
    public static class Sys
    {
        /// <summary>Creates Folder and its parents. Does nothing for an empty path.</summary>
        public static void ForceDirectories(string Folder)
        {
            if (!String.IsNullOrEmpty(Folder))
                Directory.CreateDirectory(Folder);
        }
        /// <summary>True when A and B are equal, whatever the case.</summary>
        public static bool IsSameText(string A, string B)
        {
            return String.Equals(A, B, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>Shows the message of Ex in a message box.</summary>
        public static void ErrorBox(Exception Ex)
        {
            MessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
