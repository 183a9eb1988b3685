/*
 * Holds label settings for components; the parameterless constructor applies defaults that hide
 * labels and use Arial, while the copy and deserialization constructors hand off to the base and
 * skip these defaults.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Units = Daldaren.Shared.Units;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class ComponentLabelSettings : LabelSettingsBase, IPersist, ISerializable
    {
        public ComponentLabelSettings()
        {
            InitializeDefaultValues();
        }
        public ComponentLabelSettings(ComponentLabelSettings settings) : base(settings)
        {
        }
        /// <summary>
        /// The serialization runtime calls this when rebuilding an instance from SerializationInfo.
        /// </summary>
        private ComponentLabelSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        public override void InitializeDefaultValues()
        {
            // Base defaults run first, so the assignments below override them.
            base.InitializeDefaultValues();

            Symbol = LabelSymbol.Off;
            SuppressLabels = true;
            Font = new OptiFont("Arial", Units.TolSixInchToInternal);
        }
    }
}
