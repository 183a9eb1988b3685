using System;
using System.Runtime.Serialization;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.ServiceManager.BillOfMaterials.Elements
{
    /// <summary>
    /// The label settings of the bill of materials' elements.
    /// </summary>
    [Serializable]
    public class ElementLabelSettings : LabelSettingsBase
    {
        public ElementLabelSettings()
        {
            InitializeDefaultValues();
        }

        public ElementLabelSettings(ElementLabelSettings settings) : base(settings)
        {
        }

        protected ElementLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
