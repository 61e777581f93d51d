// The example host: it does the host program's part for the three modules. It creates each
// module's ExternalModule, initializes it, and reaches every link by its registered name through
// the ObjectStore.
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Tripous;
using Tripous.Data;
using Tripous.Forms;

namespace Host
{
    /// <summary>
    /// Starts the modules and runs the verb of the command line.
    /// </summary>
    static class Program
    {
        const string Usage = @"usage:
  Host.exe script SOURCE [NAME=VALUE ...]
  Host.exe expr EXPRESSION [NAME=VALUE ...]
  Host.exe report print|preview|design LAYOUT_FILE [DATA_XML] [--printer NAME] [--copies N] [NAME=VALUE ...]
  Host.exe edit [FILE]";

        [STAThread]
        static int Main(string[] Args)
        {
            IExternalModule[] Modules = { new em_FastReport.ExternalModule(), new em_ScriptNet.ExternalModule(), new em_SyntaxBox.ExternalModule() };
            foreach (IExternalModule Module in Modules)
                Module.InitializeModule();

            string Verb = Args.Length > 0 ? Args[0] : String.Empty;
            if ((Verb == "script" || Verb == "expr") && Args.Length > 1)
                return Script(Args, Verb == "expr");
            if (Verb == "report" && Args.Length > 2)
                return Report(Args);
            if (Verb == "edit")
                return Edit(Args.Length > 1 ? Args[1] : String.Empty);
            Console.WriteLine(Usage);
            return 2;
        }

        /// <summary>
        /// Splits NAME=VALUE at its first equals sign.
        /// </summary>
        static string[] SplitPair(string Arg)
        {
            int Pos = Arg.IndexOf('=');
            return new string[] { Arg.Substring(0, Pos), Arg.Substring(Pos + 1) };
        }

        /// <summary>
        /// Executes a script or an expression with the NAME=VALUE arguments as its context and prints the result.
        /// </summary>
        static int Script(string[] Args, bool IsExpression)
        {
            ScriptContext Context = new ScriptContext();
            for (int i = 2; i < Args.Length; i++)
            {
                string[] Pair = SplitPair(Args[i]);
                double Number;
                object Value = Pair[1];
                if (double.TryParse(Pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out Number))
                    Value = Number;
                Context.GetList().Add(new NameValueItem { Name = Pair[0], Value = Value });
            }

            IScriptLink Link = (IScriptLink)ObjectStore.Create("Script.Factory.ScriptNet");
            object Result = Link.Execute(Context, Args[1], IsExpression);
            Console.WriteLine(Result);
            return Result is ScriptError ? 1 : 0;
        }

        /// <summary>
        /// Prints, previews or designs a report and prints what the link returned.
        /// </summary>
        static int Report(string[] Args)
        {
            Report Report = new Report();
            Report.Mode = (PrintMode)Enum.Parse(typeof(PrintMode), Args[1], true);
            string LayoutFile = Args[2];
            Report.Definition = File.Exists(LayoutFile) ? File.ReadAllText(LayoutFile) : String.Empty;
            for (int i = 3; i < Args.Length; i++)
            {
                if (Args[i] == "--printer")
                    Report.PrinterName = Args[++i];
                else if (Args[i] == "--copies")
                    Report.Copies = int.Parse(Args[++i]);
                else if (Args[i].Contains("="))
                {
                    string[] Pair = SplitPair(Args[i]);
                    Report.Parameters.Add(new Variable(Pair[0], Pair[1] == String.Empty ? null : Pair[1]));
                }
                else
                {
                    DataSet Data = new DataSet();
                    Data.ReadXml(Args[i]);
                    Report.DataSets.Add(Data);
                }
            }

            IReportLink Link = (IReportLink)ObjectStore.Create("Report.Factory");
            bool Result = Link.Execute(Report);
            Console.WriteLine(Result);
            if (Result && Report.Mode == PrintMode.Design)
                File.WriteAllText(LayoutFile, Report.Definition);
            return 0;
        }

        /// <summary>
        /// Edits FileName in a window whose title follows the file, the modified state and the caret.
        /// </summary>
        static int Edit(string FileName)
        {
            Form MainForm = new Form();
            MainForm.Size = new Size(800, 600);
            ISyntaxEdit Editor = (ISyntaxEdit)ObjectStore.Create("SyntaxEdit", MainForm, SyntaxMode.Text);
            Editor.DragAndDropActive = true;

            EventHandler ShowState = delegate
            {
                string Name = String.IsNullOrEmpty(Editor.FileName) ? "(new)" : Path.GetFileName(Editor.FileName);
                MainForm.Text = String.Format("{0}{1} - Line {2}, Column {3}", Name, Editor.Modified ? "*" : "", Editor.Line + 1, Editor.Column + 1);
            };
            Editor.FileNameChanged += ShowState;
            Editor.ModifiedChanged += ShowState;
            Editor.PositionChanged += ShowState;
            Editor.SaveTextAction += delegate
            {
                string Target = String.IsNullOrEmpty(Editor.FileName) ? FileName : Editor.FileName;
                if (!String.IsNullOrEmpty(Target))
                    Editor.SaveToFile(Target);
            };

            Editor.LoadFromFile(FileName);
            ShowState(null, EventArgs.Empty);
            Application.Run(MainForm);
            return 0;
        }
    }
}
