namespace em_FastReport
{

  /// <summary>
  /// External Module that links you to FastReports.
  /// </summary>
  public class ExternalModule : Tripous.IExternalModule
  {



    /// <summary>
    /// Initializes the module
    /// </summary>
    public  void InitializeModule()
    {
      // Registers this assembly's attributed members with the object store, which is how the
      // static ReportFactory method tagged "Report.Factory" becomes reachable without a direct
      // reference.
      Tripous.ObjectStore.RegisterObjectsOf(System.Reflection.Assembly.GetAssembly(GetType())); 
    }


    /// <summary>
    ///  Executes when finalizes the module
    /// </summary>
    public void FinalizeModule()
    {}
  
           
    /// <summary>
    /// Registers item providers
    /// </summary>
    public void RegisterItems()
    {}




    /// <summary>
    /// Registers configuration providers
    /// </summary>
    public void RegisterConfigProviders()
    { }

             
             
    /// <summary>
    /// External Module name
    /// </summary>
    public string Name
    {
      // This name is the one Tripous shows for the module; changing it changes how the module is
      // identified.
      get { return "FastReport"; }
    }



    /// <summary>
    /// Short description about this module.
    /// </summary>
    public string Description
    {
      get { return "Link to FastReport report engine"; }
    }



  }
}
