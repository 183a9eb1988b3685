/*
 * Identifies the settings element of a configuration block through a fixed GUID held in a static
 * field and returned by ElementId.
 */
using System;
using LormeNix.Common.ConfigurationBlockComponent;


namespace LormeNix.Common.ConfigurationBlocks.Elements
{
    public class SettingsConfigurationBlockElement : ConfigurationBlockElement
    {
        private static readonly Guid _elementId = new Guid("BEE6689C-26FF-44ed-BB75-C3A375268952");

        public override Guid ElementId
        {
            get { return _elementId; }
        }
        
    }
}
