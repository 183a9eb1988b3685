/*
 * Catalogue of data set definition names; all of its behaviour comes from the Namespace base
 * class.
 */
using System;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Facade;

namespace LormeNix.Reporting.DesignerModel
{
    [Serializable]
    public class DesignDataSetNames : Namespace<DesignDataSetDefn>
    {
        public DesignDataSetNames()
            : base()
        {
        }
    }
}
