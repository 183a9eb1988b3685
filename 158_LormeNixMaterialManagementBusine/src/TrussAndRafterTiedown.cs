/*
 * Holds a connector material's group, paired widths and heights, length, depth, embedment length,
 * two gauges, weight, series and container quantity. These are readonly fields filled once by the
 * internal constructor, and each interface property returns its field unchanged. The exception is
 * ConnectorGroupName, which turns the stored group into display text through
 * EnumToDisplayConverter on every read. Identity, image and timestamp go to ProprietaryMaterial
 * together with an empty extension string.
 */
using System;
using System.Data.SqlTypes;

using LormeNix.Foundation.UI.Converters;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    [IncludeInOutputGroup("material")]
    public sealed class TrussAndRafterTiedown : ProprietaryMaterial, ITrussAndRafterTiedown
	{
		#region constructors

		/// <summary>
		/// Only the series is blanked. The group stays at its enum default and every number at 0.
		/// </summary>
		public TrussAndRafterTiedown()
		{
			_series = string.Empty;
		}

		/// <summary>
		/// Width2 and Height2 are separate arguments from Width and Height, and nothing checks how
		/// they relate. containerQuantity is an int count, while all the sizes are floats.
		/// </summary>
		internal TrussAndRafterTiedown(
				Guid materialsId, 
				Guid materialCategoriesId,
				string name,
				string description,
				string alias,
				Guid? imagesID, object image,
				TrussAndRafterTiedownGroupEnum connectorGroup,
				float width,
				float width2,
				float height,
				float height2,
				float length,
				float depth,
				float embedmentLength,
				float gauge,
				float gaugeBase,
				Guid manufacturersId,
				float weight,
				bool isObsolete,
				string series,
				int containerQuantity,
				SqlBinary timeStamp)
			: base(
				materialsId,
				materialCategoriesId,
				manufacturersId,
				name,
				description,
				alias,
				string.Empty,
				imagesID,
				image,
				false,
				false,
				isObsolete,
				timeStamp)
		{
		    _connectorGroup = connectorGroup;
		    _width = width;
		    _width2 = width2;
		    _height = height;
		    _height2 = height2;
		    _length = length;
		    _depth = depth;
		    _embedmentLength = embedmentLength;
		    _gauge = gauge;
		    _gaugeBase = gaugeBase;
		    _weight = weight;
		    _series = series;
		    _containerQuantity = containerQuantity;
		}

		#endregion constructors

        #region not inherited

		/// <summary>
		/// Always reports TrussAndRafterTiedown whatever the group.
		/// </summary>
		[ExcludeFromOutput]
        public override MaterialClassType MaterialClassType
        {
        	get { return MaterialClassType.TrussAndRafterTiedown; }
        }

		#endregion not inherited

		#region ITrussAndRafterTiedown Members

        public float Weight
		{
			get { return _weight; }
		}

        public float Width
        {
            get { return _width; }
        }

        public float Width2
        {
            get { return _width2; }
        }

        public float Depth
        {
            get { return _depth; }
        }

        public float Height
        {
            get { return _height; }
        }

        public float Height2
        {
            get { return _height2; }
        }

        public float Length
        {
            get { return _length; }
        }

        public float EmbedmentLength
        {
            get { return _embedmentLength; }
        }

        public float Gauge
        {
            get { return _gauge; }
        }

        /// <summary>
        /// The only property here that carries IncludeInOutput, with "baseGauge" as its second
        /// argument.
        /// </summary>
        [IncludeInOutput(null, "baseGauge", false)]
        public float GaugeBase
        {
            get { return _gaugeBase; }
        }

        public TrussAndRafterTiedownGroupEnum ConnectorGroup
        {
            get { return _connectorGroup; }
        }

		/// <summary>
		/// Computed on every read rather than stored, so it always follows _connectorGroup. It is
		/// marked ExcludeFromOutput, while ConnectorGroup itself is not.
		/// </summary>
		[ExcludeFromOutput]
        public string ConnectorGroupName
        {
			get { return EnumToDisplayConverter.ToDisplayString(_connectorGroup); }
        }
		
		public string Series
		{
			get { return _series; }
		}

		public int ContainerQuantity
		{
			get { return _containerQuantity; }
		}

		#endregion ITrussAndRafterTiedown Members

		#region private instance variables

		/// <summary>
		/// Readonly like the rest, so neither the group nor its display name can change after
		/// construction.
		/// </summary>
		private readonly TrussAndRafterTiedownGroupEnum _connectorGroup;
        private readonly string _series;
        private readonly int _containerQuantity;
        private readonly float _weight;
        private readonly float _gauge;
        private readonly float _gaugeBase;
        private readonly float _width;
        private readonly float _width2;
        private readonly float _height;
        private readonly float _height2;
        private readonly float _length;
        private readonly float _depth;
        private readonly float _embedmentLength;
        
        #endregion private instance variables
	}
}
