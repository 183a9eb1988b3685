/*
 * Holds the concrete scheme settings (scheme name and ID, elevation, depth, input method and an
 * optional product list) and supports copying, serialization and comparison. Display wrappers read
 * and write these values through the public properties. The copy constructor and IsEqual work on
 * the fields directly. Defaults come from InitializeDefaultValues, which only the parameterless
 * constructor calls.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.AddIn.Resources;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using static Daldaren.Shared.Units;
using Daldaren.Shared.SchemesTemplates;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class ConcreteProperties
		: PropertiesBase, IPersist, ISerializable, IPropertiesTemplate
	{
		private string selectedSchemeName;
        /// <summary>
        /// Each new instance starts with a fresh GUID. The copy constructor overwrites it, so a
        /// copy keeps the source's scheme ID.
        /// </summary>
        private Guid schemeID = Guid.NewGuid();
		private float elevation;
		private float depth;

        /// <summary>
        /// InitializeDefaultValues does not set this, so new instances start at the enum's zero
        /// value, Point.
        /// </summary>
        InputMethod concreteInputMethod;
        private ProductSpecificationCollection additionalProducts;

        public enum InputMethod
        {
            [LocDisplayName(ConcreteStrings.Concrete_PointSelection)]
            Point,
            [LocDisplayName(ConcreteStrings.Concrete_LineSelection)]
            Line,
            [LocDisplayName(ConcreteStrings.Concrete_RectangleSelection)]
            Rectangle
        }

        #region Properties
        public string SelectedSchemeName
        {
            get { return selectedSchemeName; }
            set { this.selectedSchemeName = value; }
        }

      

        public float Elevation
        {
            get
            {
                return elevation;
            }
            set
            {
                this.elevation = value;
            }
        }

        public float Depth
        {
            get
            {
                return depth;
            }
            set
            {
                this.depth = value;
            }
        }

        public InputMethod ConcreteInputMethod
        {
            get
            {
                return concreteInputMethod;
            }
            set
            {
                concreteInputMethod = value;
            }
        }
        public ProductSpecificationCollection AdditionalProducts
        {
            get { return additionalProducts; } 
            // Every assignment goes through ProductSpecificationCollection.New, including those
            // made by the copy constructor and by the display handler in
            // DisplayConcreteProperties.
            set { additionalProducts = ProductSpecificationCollection.New(value); }
        }

        #endregion
        #region Constructors

		public ConcreteProperties()
		{
            InitializeDefaultValues();
		}

        /// <summary>
        /// Copies field by field from props, which must not be null. The product list is assigned
        /// only when the source has one, so a source with a null list yields a copy whose list is
        /// also null.
        /// </summary>
        public ConcreteProperties(ConcreteProperties props)
		{
			this.selectedSchemeName = props.selectedSchemeName;
            this.schemeID = props.schemeID;
			this.depth = props.depth;
			this.elevation = props.elevation;
            this.concreteInputMethod = props.concreteInputMethod;

            if (props.additionalProducts != null)
            {
                this.AdditionalProducts = props.AdditionalProducts;
            }
		}

        #endregion
        #region Serialization

        public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		/// <summary>
		/// The runtime uses this constructor during deserialization. It skips
		/// InitializeDefaultValues, so field values depend on what SerializeHelper.DataIn restores.
		/// </summary>
		private ConcreteProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		#endregion

        #region IPropertiesTemplate Members

        /// <summary>
        /// Sets the scheme name to the localized default text, depth to 4 feet in internal units,
        /// and elevation to zero. Input method and product list are left unchanged.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            this.selectedSchemeName = Strings.Text(Strings.ID.Default);
            this.depth = UnitsFactory.DefaultInstance.DistanceToInternal(4, LengthUnits.Feet);
            this.elevation = 0f;
           
        }

        string IPropertiesTemplate.ContainerName
        {
            get { return AddInStrings.Text(ConcreteStrings.Concrete); }
        }


        string IPropertiesTemplate.Name
        {
            get { return selectedSchemeName; }
            set { selectedSchemeName = value; }
        }

        public Guid SchemeID
        {
            get { return schemeID; }
            set { schemeID = value; }
        }

        #endregion

        /// <summary>
        /// Compares elevation, depth, input method and products only. Scheme name and scheme ID are
        /// ignored, so two schemes with different names can be equal.
        /// </summary>
        public bool IsEqual(object obj)
        {
            ConcreteProperties schemeProps = obj as ConcreteProperties;

            if (schemeProps == null)
            {
                return false;
            }

            // Product check: when both lists are null the result is true. When this list is null
            // and the other is not, the null-conditional plus ?? false gives false. Otherwise
            // SameContents decides.
            return this.elevation == schemeProps.elevation
                && this.depth == schemeProps.depth
                && this.concreteInputMethod == schemeProps.concreteInputMethod
                && (this.additionalProducts == null && schemeProps.additionalProducts == null || ((additionalProducts?.SameContents(schemeProps.additionalProducts)) ?? false));
        }
    }
}
