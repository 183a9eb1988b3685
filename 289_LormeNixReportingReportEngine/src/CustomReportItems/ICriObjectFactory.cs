namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{
    /// <summary>
    /// An interface that a class should implement to supply instances of the
    /// required classes used to support a Custom Report Item, both in the client
    /// components and Report Designer
    /// </summary>
    public interface ICriObjectFactory
    {
        /// <summary>
        /// When the CRI needs to be instantiated dynamically, this method
        /// is used. The return type is the CRI base.
        /// </summary>
        /// <param name="criClassName">Cri implementation class</param>
        /// <returns>Cri instance as ICustomReportItem</returns>
        ICustomReportItem CreateInstance(string criClassName);

        /// <summary>
        /// When the CRI needs to be configured, this method is
        /// used to fetch/create the top level WPF window used by the
        /// interactions. The DLL decendants must instantiate an instance
        /// of a (sub-)type of System.Windows.Window.
        /// </summary>
        IConfigurableCri CreateInteractionHelper(string criInteractionClassName);
    }
}
