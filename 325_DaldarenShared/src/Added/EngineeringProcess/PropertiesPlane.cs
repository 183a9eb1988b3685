using System;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A plane's settings (part 313's display properties wrap them): whether it is a roof or a
    /// ceiling plane, as part 134's load checks read them.
    /// </summary>
    [Serializable]
    public class PropertiesPlane : PropertiesBase
    {
        public bool IsRoof { get; set; }

        public bool IsCeiling { get; set; }

        public override void InitializeDefaultValues()
        {
            IsRoof = false;
            IsCeiling = false;
        }
    }
}
