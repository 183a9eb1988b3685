/*
 * Identifies the rate type element of a configuration block by returning one fixed GUID, held in a
 * static field shared by every instance.
 */
using System;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;


namespace LormeNix.Common.ConfigurationBlocks.Elements
{
    public class RateTypeConfigurationBlockElement : ConfigurationBlockElement
    {
        private static readonly Guid _elementId = new Guid("A113978E-5267-4D4E-BAFD-E1577B42EAC7");

        public override Guid ElementId
        {
            get { return _elementId; }
        }
        
    }
}
