using System;
using System.Runtime.Serialization;

using LormeNix.AddIn.Resources;

using Daldaren.Interfaces;
using Daldaren.Serialization;
using static Daldaren.Shared.Units;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Default label settings for concrete pieces.
	/// </summary>
	[Serializable]
	public class ConcreteLabelSettings
		: LabelSettingsBase, IPersist, ISerializable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ConcreteLabelSettings"/> class.
		/// </summary>
        public ConcreteLabelSettings()
		{
			// Initialize defaults.
            this.Template = "Conc" + InternalLabelingConstants.IncrementalSequence;
			// Label text is 6 feet high in internal units, shown with a centerline symbol.
			this.Font = new OptiFont("Arial", UnitsFactory.DefaultInstance.DistanceToInternal(6, LengthUnits.Feet));
			this.Symbol = LabelSymbol.Centerline;
		}

        /// <summary>
        /// Copies all label settings through the base class; the defaults above are not applied.
        /// </summary>
        public ConcreteLabelSettings(ConcreteLabelSettings settings)
            : base(settings)
        {
        }


		/// <summary>
		/// Initializes a new instance of the <see cref="ConcreteLabelSettings"/> class.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
        protected ConcreteLabelSettings(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{}
	}
}
