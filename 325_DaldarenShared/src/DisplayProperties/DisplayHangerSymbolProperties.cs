using System;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of the symbol an external hanger connector is drawn with: the second group of the
    /// external hanger connector's settings (DisplayExternalHangerConnectorProperties shows them beside
    /// the connector's own, except in the SCAN configuration). Written from that caller, which names
    /// the class only; no part holds it.
    /// </summary>
    [Serializable]
    public class DisplayHangerSymbolProperties : DisplayPropertiesBase
    {
        public override string DisplayPropertyName
        {
            get { return "Hanger Symbol"; }
        }

        public override string DisplayPropertyTypeName
        {
            get { return "Hanger Symbol"; }
        }
    }
}
