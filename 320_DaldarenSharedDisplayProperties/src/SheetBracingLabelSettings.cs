/*
 * Sheet-bracing label settings: they reuse the wall-component label settings, replace their
 * defaults with sheet-bracing values and add a quantity prefix and suffix. Instances come from
 * defaults, from a copy of another instance, or from serialization data passed to the base class.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.DisplayProperties;

using Daldaren.Interfaces;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class SheetBracingLabelSettings : WallComponentLabelSettings, IPersist
	{
		private string _quantityPrefix;

		public string QuantityPrefix
		{
			get
			{
				return _quantityPrefix;
			}
			set
			{
				_quantityPrefix = value;
			}
		}

		private string _quantitySuffix;

		public string QuantitySuffix
		{
			get
			{
				return _quantitySuffix;
			}
			set
			{
				_quantitySuffix = value;
			}
		}

		public SheetBracingLabelSettings() : base()
		{
			InitializeDefaultValues();
		}

		/// <summary>
		/// The base constructor copies the inherited settings, and then the two quantity strings
		/// are copied; props must not be null.
		/// </summary>
		public SheetBracingLabelSettings(SheetBracingLabelSettings props) : base(props)
		{
			this.QuantityPrefix = props.QuantityPrefix;
			this.QuantitySuffix = props.QuantitySuffix;
		}

		public override void InitializeDefaultValues()
		{
			// Base defaults are set first so that the assignments below override them.
			base.InitializeDefaultValues();

			// Sizes given in inches are converted into internal distance units.
			Font = new OptiFont( "Arial", UnitsFactory.DefaultInstance.DistanceToInternal( 4f, Units.LengthUnits.Inches ) );
			Symbol = LabelSymbol.Square;
			SuppressLabels = false;
			// The template joins the literal "SB" with the incremental sequence constant.
			Template = "SB" + InternalLabelingConstants.IncrementalSequence;
			IsPinned = false;
			LabelWallSide = ComponentLabelWallSide.Top;
			LabelOffsetDist = UnitsFactory.DefaultInstance.DistanceToInternal( 1.25f, Units.LengthUnits.Inches ); // 1.25 inches
			
			// Both quantity strings start empty rather than null.
			_quantityPrefix = string.Empty;
			_quantitySuffix = string.Empty;
		}

		protected SheetBracingLabelSettings( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}
	}
}
