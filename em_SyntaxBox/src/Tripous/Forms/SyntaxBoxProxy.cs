/*
 * Wraps a SyntaxBoxControl behind the ISyntaxEdit interface. The constructor builds the control,
 * hooks its caret and modified events plus a Ctrl+S keyboard action, and re-raises each of them as
 * the proxy's own events. Assigning FileName reads the file into the document, clears the modified
 * flag and picks a SyntaxMode from the extension. The SyntaxMode setter loads a syntax definition
 * from Res and re-applies the stored colors to every matching style. Drag-and-drop handlers are
 * attached only while DragAndDropActive is true.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Alsing.SourceCode;
using Alsing.Windows.Forms;
using Alsing.Windows.Forms.SyntaxBox;

using Tripous;
using Tripous.Forms;

namespace Tripous.Forms
{

    /// <summary>
    /// Provides a proxy for ISyntaxEdit. The actual component is SyntaxBox.
    /// </summary>
    internal class SyntaxBoxProxy : ISyntaxEdit
    {
        #region construction
        // fields

        SyntaxBoxControl control;
        /// <summary>
        /// Backing field for FileName. It stays empty until a file is loaded through the FileName
        /// setter or written by SaveToFile.
        /// </summary>
        string fileName;

        /// <summary>
        /// Used both as the embedded control's Name and as the key on the ObjectStoreItem attribute
        /// below, so both places share one name.
        /// </summary>
        internal const string SyntaxEditRegName = "SyntaxEdit";

        /// <summary>
        /// Tags this constructor for the object store under SyntaxEditRegName.
        /// ExternalModule.InitializeModule registers this assembly's objects with ObjectStore.
        /// </summary>
        [ObjectStoreItem(SyntaxEditRegName)]
        public SyntaxBoxProxy(Control Parent, SyntaxMode SyntaxMode)
        {
            control = new SyntaxBoxControl();

            control.Name = SyntaxEditRegName;
            control.ShowLineNumbers = false;
            control.BracketMatching = true;
            control.Dock = DockStyle.Fill;

            control.CaretChange        += new EventHandler(Control_CaretChange);
            control.Document.ModifiedChanged += new EventHandler(Document_ModifiedChanged);            

            // Binds Ctrl+S to OnSave. The proxy does not write anything itself; it only raises
            // SaveTextAction.
            control.KeyboardActions.Add(new KeyboardAction(Keys.S, false, true, false, false, new ActionDelegate(OnSave)));
 
            // Assigning Parent places the control inside the given parent, and Dock Fill makes it
            // fill that parent.
            this.Parent = Parent;
            // The setter only acts when the value differs from the current field, which starts at
            // default(SyntaxMode). Passing that default value therefore loads no syntax
            // definition.
            this.SyntaxMode = SyntaxMode;
            FontSize = 8.75f;
        }
        #endregion

        #region event handlers

        /// <summary>
        /// DragEnter event handler.
        /// </summary>
        private void Control_DragEnter(object sender, DragEventArgs e)
        {
            // Copy is offered only when the editor is editable and the data holds dropped files.
            // Otherwise the effect is left unchanged, so the drop is not accepted.
            if (!control.ReadOnly)
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                    e.Effect = DragDropEffects.Copy;
        }
        /// <summary>
        /// DragDrop event handler.
        /// </summary>
        private void Control_DragDrop(object sender, DragEventArgs e)
        {
            if (!control.ReadOnly)
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                    if (files != null)
                        if (files.Length > 0)
                        {
                            // Only the first dropped file is used. LoadFromFile goes through the
                            // FileName setter, so a missing file or the file already loaded is
                            // ignored.
                            LoadFromFile(files[0]);
                        }
                }
        }
        /// <summary>
        /// CaretChange event handler of the embedded SyntaxBox control
        /// </summary>
        private void Control_CaretChange(object sender, EventArgs e)
        {
            // Re-raised with the proxy as sender, so subscribers never see the inner control.
            if (PositionChanged != null)
                PositionChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// ModifiedChange event handler of the embedded SyntaxBox control
        /// </summary>
        private void Document_ModifiedChanged(object sender, EventArgs e)
        {
            if (ModifiedChanged != null)
                ModifiedChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// Occurs on editor save action (ctrl-s)
        /// </summary>
        private void OnSave()
        {
            if (SaveTextAction != null)
                SaveTextAction(this, EventArgs.Empty);
        }
        #endregion

        #region colors
        /// <summary>
        /// Current mode. The field is updated only after a syntax definition has actually been
        /// found and loaded.
        /// </summary>
        SyntaxMode syntaxMode = default(SyntaxMode);

        /// <summary>
        /// Default colors, reapplied by SetColors each time the mode changes. The color setters
        /// overwrite these fields, so a custom color survives a later mode switch.
        /// </summary>
        Color keywordColor = Color.Black;
        Color numberColor = Color.Purple;
        Color operatorColor = Color.Red;
        Color commentColor = Color.Navy;
        Color stringColor = Color.Green;
        Color dataTypeColor = Color.Blue;

        void SetColors()
        {
            // Styles are matched by name suffix, ignoring case, and the first suffix that matches
            // wins. For example, a style named "xmlComment" gets commentColor, while a style whose
            // name ends with none of the six suffixes keeps the definition's own color.
            foreach (TextStyle Style in control.Document.Parser.SyntaxDefinition.Styles)
            {
                if (!String.IsNullOrEmpty(Style.Name))
                {

                    if (Style.Name.EndsWith("Keyword", StringComparison.InvariantCultureIgnoreCase))
                        Style.ForeColor = keywordColor;
                    else
                        if (Style.Name.EndsWith("Number", StringComparison.InvariantCultureIgnoreCase))
                            Style.ForeColor = numberColor;
                        else
                            if (Style.Name.EndsWith("Operator", StringComparison.InvariantCultureIgnoreCase))
                                Style.ForeColor = operatorColor;
                            else
                                if (Style.Name.EndsWith("Comment", StringComparison.InvariantCultureIgnoreCase))
                                    Style.ForeColor = commentColor;
                                else
                                    if (Style.Name.EndsWith("String", StringComparison.InvariantCultureIgnoreCase))
                                        Style.ForeColor = stringColor;
                                    else
                                        if (Style.Name.EndsWith("DataType", StringComparison.InvariantCultureIgnoreCase))
                                            Style.ForeColor = dataTypeColor;
                }
            }

            // Repaints so the new colors show at once.
            control.Refresh();
        }
        void SetColor(string TextStyleName, Color Color)
        {
            foreach (TextStyle Style in control.Document.Parser.SyntaxDefinition.Styles)
            {
                // As in SetColors, every style whose name ends with the given suffix takes the color.
                if (!String.IsNullOrEmpty(Style.Name) && Style.Name.EndsWith(TextStyleName, StringComparison.InvariantCultureIgnoreCase))
                {
                    Style.ForeColor = Color;
                }
            }

            control.Refresh();
        }
        #endregion


        #region ISyntaxEdit Members

        /// <summary>
        /// Loading happens entirely in the FileName setter, which also sets the syntax mode.
        /// </summary>
        public void LoadFromFile(string FileName)
        {
            this.FileName = FileName;
        }
        public void SaveToFile(string FileName)
        {
            // The text is written with Encoding.Default, the same encoding the FileName setter
            // reads with, and any existing file is overwritten.
            Sys.ForceDirectories( Path.GetDirectoryName(FileName) );
            using (StreamWriter W = new StreamWriter(FileName, false, Encoding.Default))
            {
                W.Write(control.Document.Text);
                W.Flush();
            }
            // Because the setter skips a name that Sys.IsSameText finds equal to the current one,
            // saving to the current file does not reload it. Saving under a new name reads the
            // written file back, raises FileNameChanged and may switch the mode by extension.
            // Modified is cleared afterwards in both cases.
            this.FileName = FileName;
            this.Modified = false;
        }



        /// <summary>
        /// Gets the embedded control. Mind to specify to free the control on your forms.
        /// If you kept the control then a memory lick will get you!
        /// </summary>
        public Control Control
        {
            get { return control; }
        }

        public Control Parent
        {
            get { return control.Parent; }
            set { control.Parent = value; }
        }
        public SyntaxMode SyntaxMode
        {
            get { return syntaxMode; }
            set
            {
                // The mode name serves as the resource key, and the default is empty. When no
                // resource exists, nothing changes: the mode stays the same and no event is
                // raised.
                if (SyntaxMode != value)
                {
                    string SyntaxXml = Res.GetString(value.ToString(), String.Empty);
                    if (SyntaxXml != String.Empty)
                    {
                        // The parser is re-initialised before the field changes, so SetColors
                        // walks the new definition's styles.
                        control.Document.Parser.Init(SyntaxDefinition.FromSyntaxXml(SyntaxXml));
                        syntaxMode = value;
                        try
                        {
                            // If coloring fails, an error box is shown and the exception is
                            // rethrown. Parser and field are already updated by then, but
                            // SyntaxModeChanged is not raised.
                            SetColors();
                        }
                        catch (Exception ex)
                        {
                            Sys.ErrorBox(ex);
                            throw;
                        }
                        if (SyntaxModeChanged != null)
                            SyntaxModeChanged(this, EventArgs.Empty);
                    }

                }
            }
        }


        public string Text
        {
            get { return control.Document.Text; }
            set 
            {
                control.Document.Text = value;
            }
        }

        public bool Modified
        {
            get { return control.Document.Modified; }
            set 
            { 
                control.Document.Modified = value; 
            }
        }


        public string FileName
        {
            get
            {
                // Never returns null; an unset name reads as an empty string.
                return String.IsNullOrEmpty(fileName) ? String.Empty : fileName;
            }
            set
            {
                // Nothing happens for an empty name, a file that does not exist, or a name equal
                // to the current one. In those cases the text is not replaced and no event fires,
                // so reassigning the current file name does not reload it from disk.
                if (!String.IsNullOrEmpty(value))
                  if ( File.Exists(value))
                    if( !Sys.IsSameText(FileName, value))
                    {
                        using (StreamReader R = new StreamReader(value, Encoding.Default))
                        {
                            control.Document.Text = R.ReadToEnd();
                        }
                        fileName = value;

                        // FileNameChanged is raised before Modified is cleared and before the mode
                        // is chosen from the extension.
                        if (FileNameChanged != null)
                            FileNameChanged(this, EventArgs.Empty);

                        // Makes the freshly loaded text count as unmodified.
                        this.Modified = false;

                        // The extension is upper-cased before the switch. For example, "Main.Cs"
                        // gives ".CS", which selects CSharp. An unlisted extension, or a file with
                        // no extension, keeps the current mode.
                        string Ext = Path.GetExtension(value);
                        if (!String.IsNullOrEmpty(Ext))
                        {
                            Ext = Ext.ToUpper();

                            switch (Ext)
                            {
                                case ".CPP":
                                    this.SyntaxMode = SyntaxMode.Cpp;
                                    break;
                                case ".CS":
                                    this.SyntaxMode = SyntaxMode.CSharp;
                                    break;
                                case ".PAS":
                                case ".DFM":
                                case ".DPR":
                                case ".DPK":
                                    this.SyntaxMode = SyntaxMode.Pascal;
                                    break;
                                case ".JAVA":
                                    this.SyntaxMode = SyntaxMode.Java;
                                    break;
                                case ".JS":
                                    this.SyntaxMode = SyntaxMode.JScript;
                                    break;
                                case ".SQL":
                                    this.SyntaxMode = SyntaxMode.Sql;
                                    break;
                                case ".TXT":
                                    this.SyntaxMode = SyntaxMode.Text;
                                    break;
                                case ".VB":
                                    this.SyntaxMode = SyntaxMode.VB;
                                    break;
                                case ".VBS":
                                    this.SyntaxMode = SyntaxMode.VBScript;
                                    break;
                                case ".XML":
                                    this.SyntaxMode = SyntaxMode.Xml;
                                    break;

                            }

                        }
                    }
            }
        }
        public float FontSize
        {
            get { return control.FontSize; }
            set
            {
                control.FontSize = value;
            }
        }

        /// <summary>
        /// Handlers are attached or detached only when the value actually changes, so they are
        /// never attached twice. Removing a new delegate works because delegates compare equal by
        /// target and method.
        /// </summary>
        public bool DragAndDropActive
        {
            get { return control.AllowDrop; }
            set 
            {
                if (DragAndDropActive != value)
                {
                    control.AllowDrop = value;
                    if ( value)
                    {
                        control.DragEnter += new DragEventHandler(Control_DragEnter);
                        control.DragDrop  += new DragEventHandler(Control_DragDrop);
                    }
                    else
                    {
                        control.DragEnter -= new DragEventHandler(Control_DragEnter);
                        control.DragDrop  -= new DragEventHandler(Control_DragDrop);
                    }

                }
            }
        }

        public int Line
        {
            // Taken from the caret's Position; Column below uses its X.
            get { return control.Caret.Position.Y; }
        }
        public int Column
        {
            get { return control.Caret.Position.X; }
        }

        #region colors
        /// <summary>
        /// Each color setter stores the value first and then recolors only the styles whose names
        /// end with its suffix, here "Keyword". Setting the same color again does nothing.
        /// </summary>
        public Color KeywordColor
        {
            get { return keywordColor; }
            set
            {
                if (keywordColor != value)
                {
                    keywordColor = value;
                    SetColor("Keyword", value);
                }
            }
        }
        public Color NumberColor
        {
            get { return numberColor; }
            set
            {
                if (numberColor != value)
                {
                    numberColor = value;
                    SetColor("Number", value);
                }
            }
        }
        public Color OperatorColor
        {
            get { return operatorColor; }
            set
            {
                if (operatorColor != value)
                {
                    operatorColor = value;
                    SetColor("Operator", value);
                }
            }
        }
        public Color CommentColor
        {
            get { return commentColor; }
            set
            {
                if (commentColor != value)
                {
                    commentColor = value;
                    SetColor("Comment", value);
                }
            }
        }
        public Color StringColor
        {
            get { return stringColor; }
            set
            {
                if (stringColor != value)
                {
                    stringColor = value;
                    SetColor("String", value);
                }
            }
        }
        public Color DataTypeColor
        {
            get { return dataTypeColor; }
            set
            {
                if (dataTypeColor != value)
                {
                    dataTypeColor = value;
                    SetColor("DataType", value);
                }
            }
        }
        #endregion


        /// <summary>
        /// Each event is raised with the proxy as sender and EventArgs.Empty.
        /// </summary>
        public event EventHandler PositionChanged;
        public event EventHandler ModifiedChanged;
        public event EventHandler FileNameChanged;
        public event EventHandler SyntaxModeChanged;
        /// <summary>
        /// Raised on Ctrl+S. A handler has to call SaveToFile itself if the text should be written.
        /// </summary>
        public event EventHandler SaveTextAction;

        #endregion

    }
}
