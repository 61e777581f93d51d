// Stand-in for the document and syntax definition types of the SyntaxBox editor control, which no
// registry serves. A definition keeps the styles of its syntax XML; no highlighting is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace Alsing.SourceCode
{
    /// <summary>The text an editor edits</summary>
    public class SyntaxDocument
    {
        string text = String.Empty;
        bool modified;

        /// <summary>Constructor</summary>
        public SyntaxDocument()
        {
            Parser = new Parser();
        }
        /// <summary>Occurs when Modified changes</summary>
        public event EventHandler ModifiedChanged;
        /// <summary>Occurs when Text changes</summary>
        internal event EventHandler TextChanged;
        /// <summary>The parser of the text</summary>
        public Parser Parser { get; private set; }
        /// <summary>The text. A change marks the document modified.</summary>
        public string Text
        {
            get { return text; }
            set
            {
                if (text != value)
                {
                    text = value ?? String.Empty;
                    if (TextChanged != null)
                        TextChanged(this, EventArgs.Empty);
                    Modified = true;
                }
            }
        }
        /// <summary>True when the text is changed</summary>
        public bool Modified
        {
            get { return modified; }
            set
            {
                if (modified != value)
                {
                    modified = value;
                    if (ModifiedChanged != null)
                        ModifiedChanged(this, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>Parses a document by a syntax definition</summary>
    public class Parser
    {
        /// <summary>Constructor</summary>
        public Parser()
        {
            SyntaxDefinition = new SyntaxDefinition();
        }
        /// <summary>The syntax definition in use</summary>
        public SyntaxDefinition SyntaxDefinition { get; private set; }
        /// <summary>Starts using Definition.</summary>
        public void Init(SyntaxDefinition Definition)
        {
            SyntaxDefinition = Definition;
        }
    }

    /// <summary>A language's syntax: its styles</summary>
    public class SyntaxDefinition
    {
        /// <summary>Constructor</summary>
        public SyntaxDefinition()
        {
            Styles = new List<TextStyle>();
        }
        /// <summary>The styles</summary>
        public List<TextStyle> Styles { get; private set; }
        /// <summary>Reads a definition from its XML text: one TextStyle for each Style element.</summary>
        public static SyntaxDefinition FromSyntaxXml(string Xml)
        {
            XmlDocument Doc = new XmlDocument();
            Doc.LoadXml(Xml);
            SyntaxDefinition Result = new SyntaxDefinition();
            foreach (XmlElement Node in Doc.GetElementsByTagName("Style"))
            {
                TextStyle Style = new TextStyle();
                Style.Name = Node.GetAttribute("Name");
                Style.ForeColor = ColorTranslator.FromHtml(Node.GetAttribute("ForeColor"));
                Result.Styles.Add(Style);
            }
            return Result;
        }
    }

    /// <summary>How a kind of text is drawn</summary>
    public class TextStyle
    {
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The text color</summary>
        public Color ForeColor { get; set; }
    }
}
