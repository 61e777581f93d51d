// Stand-in for the SyntaxBox editor control, which no registry serves. It is a WinForms TextBox
// that edits its SyntaxDocument; it draws no highlighting.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Alsing.SourceCode;
using Alsing.Windows.Forms.SyntaxBox;

namespace Alsing.Windows.Forms
{
    /// <summary>An editor control</summary>
    public class SyntaxBoxControl : TextBox
    {
        Point lastPosition;
        bool updating;

        /// <summary>Constructor</summary>
        public SyntaxBoxControl()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Both;
            WordWrap = false;
            AcceptsTab = true;
            Document = new SyntaxDocument();
            Document.TextChanged += new EventHandler(Document_TextChanged);
            Caret = new Caret(this);
            KeyboardActions = new List<KeyboardAction>();
        }
        /// <summary>Occurs when the caret moves</summary>
        public event EventHandler CaretChange;
        /// <summary>The edited document</summary>
        public SyntaxDocument Document { get; private set; }
        /// <summary>The caret</summary>
        public Caret Caret { get; private set; }
        /// <summary>Keys bound to actions</summary>
        public List<KeyboardAction> KeyboardActions { get; private set; }
        /// <summary>True shows line numbers (not drawn by this stand-in)</summary>
        public bool ShowLineNumbers { get; set; }
        /// <summary>True highlights matching brackets (not drawn by this stand-in)</summary>
        public bool BracketMatching { get; set; }
        /// <summary>The font size</summary>
        public float FontSize
        {
            get { return Font.Size; }
            set { Font = new Font(Font.FontFamily, value); }
        }

        void Document_TextChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                updating = true;
                Text = Document.Text;
                updating = false;
            }
        }
        /// <summary>Puts the edited text into the document.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            if (!updating)
            {
                updating = true;
                Document.Text = Text;
                updating = false;
            }
            base.OnTextChanged(e);
            CheckCaret();
        }
        /// <summary>Runs the keyboard action bound to the key.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            foreach (KeyboardAction Action in KeyboardActions)
            {
                if (Action.Key == e.KeyCode && Action.Shift == e.Shift && Action.Control == e.Control && Action.Alt == e.Alt && (!ReadOnly || Action.AllowReadOnly))
                {
                    e.SuppressKeyPress = true;
                    Action.Action();
                    return;
                }
            }
            base.OnKeyDown(e);
        }
        /// <summary>Checks the caret after a key.</summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            CheckCaret();
        }
        /// <summary>Checks the caret after a click.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            CheckCaret();
        }
        void CheckCaret()
        {
            Point Position = Caret.Position;
            if (Position != lastPosition)
            {
                lastPosition = Position;
                if (CaretChange != null)
                    CaretChange(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>The caret of an editor control</summary>
    public class Caret
    {
        TextBox box;

        internal Caret(TextBox Box)
        {
            box = Box;
        }
        /// <summary>X is the column and Y the line, both from 0.</summary>
        public Point Position
        {
            get
            {
                string Text = box.Text;
                int End = Math.Min(box.SelectionStart, Text.Length);
                int Line = 0;
                int LineStart = 0;
                for (int i = 0; i < End; i++)
                {
                    if (Text[i] == '\n')
                    {
                        Line++;
                        LineStart = i + 1;
                    }
                }
                return new Point(End - LineStart, Line);
            }
        }
    }
}

namespace Alsing.Windows.Forms.SyntaxBox
{
    /// <summary>An action bound to a key</summary>
    public delegate void ActionDelegate();

    /// <summary>A key with its modifiers, bound to an action</summary>
    public class KeyboardAction
    {
        /// <summary>Constructor</summary>
        public KeyboardAction(Keys Key, bool Shift, bool Control, bool Alt, bool AllowReadOnly, ActionDelegate Action)
        {
            this.Key = Key;
            this.Shift = Shift;
            this.Control = Control;
            this.Alt = Alt;
            this.AllowReadOnly = AllowReadOnly;
            this.Action = Action;
        }
        /// <summary>The key</summary>
        public Keys Key { get; private set; }
        /// <summary>True when Shift is held</summary>
        public bool Shift { get; private set; }
        /// <summary>True when Control is held</summary>
        public bool Control { get; private set; }
        /// <summary>True when Alt is held</summary>
        public bool Alt { get; private set; }
        /// <summary>True runs the action in a read-only control too</summary>
        public bool AllowReadOnly { get; private set; }
        /// <summary>The action</summary>
        public ActionDelegate Action { get; private set; }
    }
}
