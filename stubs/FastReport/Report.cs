// Stand-in for the FastReport report engine, which no registry serves. It renders no layout and
// drives no printer: it makes plain text pages from the parameters and data that reach it,
// writes them to standard output for Print, shows them in a window for Show, and edits the
// layout's text in a window for Design.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using FastReport.Data;

namespace FastReport
{
    /// <summary>A report: its layout, data sources and parameters.</summary>
    public class Report : Component
    {
        string layout = String.Empty;
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>Constructor</summary>
        public Report()
        {
            Dictionary = new Dictionary();
            PrintSettings = new PrintSettings();
        }
        /// <summary>Occurs when the report has been run.</summary>
        public event EventHandler FinishReport;
        /// <summary>The registered data</summary>
        public Dictionary Dictionary { get; private set; }
        /// <summary>Settings for Print</summary>
        public PrintSettings PrintSettings { get; private set; }

        /// <summary>Loads the layout from its text.</summary>
        public void LoadFromString(string Layout)
        {
            layout = Layout;
        }
        /// <summary>The layout's text.</summary>
        public string SaveToString()
        {
            return layout;
        }
        /// <summary>Registers each table of Data as a disabled data source named after the table.</summary>
        public void RegisterData(DataSet Data)
        {
            foreach (DataTable Table in Data.Tables)
                RegisterData(Table, Table.TableName);
        }
        /// <summary>Registers each table of Data as a disabled data source named after the table.</summary>
        public void RegisterData(DataSet Data, string Name)
        {
            RegisterData(Data);
        }
        /// <summary>Registers Table as a disabled data source named Name.</summary>
        public void RegisterData(DataTable Table, string Name)
        {
            Dictionary.DataSources.Add(new DataSourceBase(Name, Table));
        }
        /// <summary>Sets the value of a parameter.</summary>
        public void SetParameterValue(string Name, object Value)
        {
            parameters[Name] = Value;
        }

        /// <summary>Makes the pages: each parameter, then the rows of each enabled data source. Then fires FinishReport.</summary>
        string Run()
        {
            StringBuilder SB = new StringBuilder();
            foreach (KeyValuePair<string, object> Item in parameters)
                SB.AppendLine(Item.Key + " = " + Item.Value);
            foreach (DataSourceBase Source in Dictionary.DataSources)
            {
                if (!Source.Enabled)
                    continue;
                SB.AppendLine("[" + Source.Name + "]");
                foreach (DataRow Row in Source.Table.Rows)
                    SB.AppendLine(String.Join(" | ", Row.ItemArray));
            }
            if (FinishReport != null)
                FinishReport(this, EventArgs.Empty);
            return SB.ToString();
        }
        /// <summary>A window showing Text in a text box.</summary>
        Form CreateWindow(string Caption, string Text, bool ReadOnly)
        {
            Form Result = new Form();
            Result.Text = Caption;
            TextBox Box = new TextBox();
            Box.Multiline = true;
            Box.ScrollBars = ScrollBars.Both;
            Box.ReadOnly = ReadOnly;
            Box.Dock = DockStyle.Fill;
            Box.Text = Text;
            Result.Controls.Add(Box);
            return Result;
        }
        /// <summary>Runs the report and writes its pages to standard output once per copy.</summary>
        public void Print()
        {
            string Pages = Run();
            for (int i = 0; i < PrintSettings.Copies; i++)
            {
                Console.WriteLine(PrintSettings.ShowDialog ? "Printer: chosen in the print dialog" : "Printer: " + PrintSettings.Printer);
                Console.Write(Pages);
            }
        }
        /// <summary>Runs the report and shows its pages in a preview window.</summary>
        public void Show(bool Modal, IWin32Window Owner)
        {
            Form Window = CreateWindow("Preview", Run(), true);
            if (Modal)
                Window.ShowDialog(Owner);
            else
                Window.Show(Owner);
        }
        /// <summary>Edits the layout in a designer window, always modal here. True when it is saved.</summary>
        public bool Design(bool Modal)
        {
            using (Form Window = CreateWindow("Designer", layout, false))
            {
                FlowLayoutPanel Buttons = new FlowLayoutPanel();
                Buttons.Dock = DockStyle.Bottom;
                Buttons.Height = 32;
                foreach (DialogResult Answer in new DialogResult[] { DialogResult.OK, DialogResult.Cancel })
                {
                    Button B = new Button();
                    B.Text = Answer == DialogResult.OK ? "Save" : "Cancel";
                    B.DialogResult = Answer;
                    Buttons.Controls.Add(B);
                }
                Window.Controls.Add(Buttons);
                if (Window.ShowDialog() != DialogResult.OK)
                    return false;
                layout = Window.Controls[0].Text;
                return true;
            }
        }
    }

    /// <summary>The data registered with a report</summary>
    public class Dictionary
    {
        /// <summary>Constructor</summary>
        public Dictionary()
        {
            DataSources = new List<DataSourceBase>();
        }
        /// <summary>The data sources</summary>
        public List<DataSourceBase> DataSources { get; private set; }
    }

    /// <summary>Settings for printing</summary>
    public class PrintSettings
    {
        /// <summary>Number of copies</summary>
        public int Copies { get; set; }
        /// <summary>The printer name</summary>
        public string Printer { get; set; }
        /// <summary>True lets the print dialog choose the printer</summary>
        public bool ShowDialog { get; set; }
    }
}

namespace FastReport.Data
{
    /// <summary>A registered table</summary>
    public class DataSourceBase
    {
        internal DataSourceBase(string Name, DataTable Table)
        {
            this.Name = Name;
            this.Table = Table;
        }
        /// <summary>The name layouts bind to</summary>
        public string Name { get; private set; }
        /// <summary>The table</summary>
        public DataTable Table { get; private set; }
        /// <summary>True when the report uses it</summary>
        public bool Enabled { get; set; }
    }
}
