using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;


namespace LormeNix.Reporting.DesignerModel.Facade
{
    internal class DesignSubreportParameters : ObservableFacadeCollection<DesignSubreportParameter, SubreportParameter>
    {
        private SubReportParameters _rdlParameters;


        /// <summary>
        /// The three summary strings cover zero, one and several defined parameters.
        /// </summary>
        internal DesignSubreportParameters(BaseDesignItem parent, SubReportParameters rdlParameters)
            : base("Parameters", parent, rdlParameters.Items)
        {
            _rdlParameters = rdlParameters;
            InitialiseSummaryMessage(
                ReportingResourceHelper.GetResourceString("DesignerModel_SubreportParameters_None"),
                ReportingResourceHelper.GetResourceString("DesignerModel_SubreportParameters_OneDefined"),
                ReportingResourceHelper.GetResourceString("DesignerModel_SubreportParameters_Defined")
                );
        }


        /// <summary>
        /// Creates the design-time item wrapping the supplied subreport parameter
        /// </summary>
        /// <param name="parent">the parent item, which will be the owner of the returned item</param>
        /// <param name="rdlItem">the item that the design-time instance will wrap</param>
        /// <returns>the created item</returns>
        protected internal override DesignSubreportParameter CreateItem(BaseDesignItem parent, SubreportParameter rdlItem)
        {
            return new DesignSubreportParameter(parent, rdlItem);
        }


        /// <summary>
        /// Returns an instance of the collection that has the same name as indicated by the parameter (if any) 
        /// </summary>
        /// <param name="name">The expected name of the member to be returned</param>
        /// <returns> A DesignSubreportParameter instance for the requested name, or NULL if not found</returns>
        public DesignSubreportParameter FindSubreportParameterByName(string name)
        {
            // Validate the parameter
            if (!string.IsNullOrEmpty(name))
            {
                // Exam all collection members for a name match, returning if a hit is found...
                foreach (DesignSubreportParameter item in Items)
                {
                    if (item.Name == name)
                    {
                        return item;
                    }
                }
            }

            // Fall through...
            return null;
        }
    }
}
