// Stand-in for the reporting types of the Tripous host framework (namespace Tripous.Data).
using System;
using System.Collections.Generic;
using System.Data;

namespace Tripous.Data
{
    /// <summary>How a report is executed</summary>
    public enum PrintMode
    {
        /// <summary>Shown in a preview window</summary>
        Preview,
        /// <summary>Sent to a printer</summary>
        Print,
        /// <summary>Opened in the designer</summary>
        Design,
    }

    /// <summary>A link to a report engine</summary>
    public interface IReportLink
    {
        /// <summary>Executes Report in its Mode.</summary>
        bool Execute(Report Report);
    }

    /// <summary>A report with its layout, data and settings</summary>
    public class Report
    {
        /// <summary>Constructor</summary>
        public Report()
        {
            DataSets = new List<DataSet>();
            Tables = new List<DataTable>();
            Parameters = new List<Variable>();
            Copies = 1;
        }
        /// <summary>How the report is executed</summary>
        public PrintMode Mode { get; set; }
        /// <summary>The layout, as the engine saves it</summary>
        public string Definition { get; set; }
        /// <summary>Data sets handed to the engine</summary>
        public List<DataSet> DataSets { get; private set; }
        /// <summary>Tables handed to the engine</summary>
        public List<DataTable> Tables { get; private set; }
        /// <summary>Parameter values</summary>
        public List<Variable> Parameters { get; private set; }
        /// <summary>Number of copies</summary>
        public int Copies { get; set; }
        /// <summary>True prints without a preview</summary>
        public bool NoPreview { get; set; }
        /// <summary>The printer name</summary>
        public string PrinterName { get; set; }
        /// <summary>PrinterName when UsePrinter is true, else an empty string.</summary>
        public string GetReportPrinterName(bool UsePrinter)
        {
            return UsePrinter && PrinterName != null ? PrinterName : String.Empty;
        }
    }
}
