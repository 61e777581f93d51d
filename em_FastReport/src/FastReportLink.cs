using System;
using System.Data;
using FastReport;
using FastReport.Data;

using Tripous;
using Tripous.Data;
using Tripous.Sys;


namespace em_FastReport
{
  /// <summary>
  /// A Print Link for FastReport. Tripous embodies this link in the ReportManager list of registered
  /// Report Links, under the "FastReport" name. The actual type registration takes place in the ReportFactory()
  /// method, via ObjectStoreItem("Report.Factory") attribute.
  /// To enable this link, include the FastReport assembly HERE, and not in Tripous.
  /// </summary>
  class FastReportLink : IReportLink
  {

    /// <summary>
    /// Factory
    /// </summary>
    [ObjectStoreItem("Report.Factory")]
    public static IReportLink ReportFactory()
    {
      return new FastReportLink();
    }
 



    /// <summary>
    /// Executes a Report
    /// </summary>
    public bool Execute(Tripous.Data.Report TripousReport)
    {
      // Stays false unless FinishReport fires outside design mode or the designer reports a
      // change, so callers learn whether anything was produced or saved.
      bool Result = false;

      FastReport.Report Report = new FastReport.Report();
      try
      {
        Report.FinishReport += delegate(object sender, EventArgs e)
        {
          // only design mode is dialog
          if (TripousReport.Mode != PrintMode.Design)
            Result = true;
        };

        // Load Definition
        if (!String.IsNullOrEmpty(TripousReport.Definition))
          Report.LoadFromString(TripousReport.Definition); 


        // datasets
        foreach (DataSet ds in TripousReport.DataSets)
        {
          // A DataSet without a name is registered under the engine's default naming; a named one
          // keeps its name so layouts can bind to it.
          if (String.IsNullOrEmpty(ds.DataSetName))
            Report.RegisterData(ds);
          else   
            Report.RegisterData(ds, ds.DataSetName);
        }
        // tables
        foreach (DataTable tb in TripousReport.Tables)
        {
          Report.RegisterData(tb, tb.TableName);
        }
        // enable all
        foreach (DataSourceBase ds in Report.Dictionary.DataSources)
          ds.Enabled = true;
        // parameters
        foreach (Variable item in TripousReport.Parameters)
        {
          // Null parameters are skipped, leaving whatever value the layout itself defines.
          if (!item.IsNull)
            Report.SetParameterValue(item.Name, item.Value);
        }
        // copies 
        Report.PrintSettings.Copies = TripousReport.Copies;


        if (TripousReport.Mode == PrintMode.Print)
        {
          Report.PrintSettings.Printer = TripousReport.GetReportPrinterName(true);
          // With no printer name resolved the print dialog is shown, so printing never goes
          // silently to an unknown device.
          Report.PrintSettings.ShowDialog = String.IsNullOrEmpty(Report.PrintSettings.Printer);
        }
        else
          Report.PrintSettings.Printer = TripousReport.GetReportPrinterName(TripousReport.NoPreview);
        


        // print, preview, design
        if (TripousReport.Mode == PrintMode.Print)
        {
          Report.Print();
        }
        else if (TripousReport.Mode == PrintMode.Preview)
        {
          Report.Show(true, Variables.ValueOf<System.Windows.Forms.Form>("Forms.MainForm", null));   
        }
        else if (TripousReport.Mode == PrintMode.Design)
        {
          // The definition is written back only when the designer returns true; otherwise the
          // stored layout stays unchanged.
          if (Report.Design(true))
          {
            Result = true;

            TripousReport.Definition = Report.SaveToString();
          }
        }

      }
      finally
      {
        // The report is disposed even when loading, data registration or printing throws, so
        // engine resources are released on every path.
        if (Report != null)
          Report.Dispose();
      }

      return Result;
    }
 


  }
}
