/*
 * Holds roof joist input settings. It supplies RoofJoistProperties as its entity type, creates its
 * display wrapper, and copies and deserializes itself, while carrying a per-instance scheme ID and
 * a non-serialized template name.
 */
namespace Daldaren.Shared.DisplayProperties
{
    using LormeNix.DisplayProperties;
    using System;
    using System.Runtime.Serialization;
    using Daldaren.Serialization;
    using Daldaren.Interfaces;


    [Serializable]
    public class InputRoofJoistProperties : InputRoofSolidProperties, ISetRoofProperties, IPropertiesTemplate
    {
        #region Fields

        /// <summary>
        /// Set before any constructor body runs, so each new instance and each CreateCopy result
        /// starts with a fresh Guid.
        /// </summary>
        private Guid schemeID = Guid.NewGuid();

        #endregion Fields

        #region Constructors

        public InputRoofJoistProperties()
            : base()
        {
        }

        /// <summary>
        /// Copies through the base only; schemeID is not taken from src, so the copy keeps its own
        /// new Guid.
        /// </summary>
        private InputRoofJoistProperties(InputRoofJoistProperties src)
            : base(src)
        {
        }

        #endregion Constructors

        #region Properties

        public Guid SchemeID
        {
            get { return this.schemeID; }
            set { this.schemeID = value; }
        }

        #endregion Properties

        #region Methods

        public override InputRoofSolidProperties CreateCopy()
        {
            return new InputRoofJoistProperties(this);

        }

        /// <summary>
        /// Hides the base EntityProps and narrows it with as, so this returns null when the entity
        /// is not a RoofJoistProperties.
        /// </summary>
        public new RoofJoistProperties EntityProps
        {
            get
            {
                return base.EntityProps as RoofJoistProperties;
            }
        }
        public override DisplayInputRoofSolidProperties CreateDisplayProps()
        {
            return new DisplayInputRoofJoistProperties(this);
        }

		/// <summary>
		/// Supplies RoofJoistProperties as the entity type, which is the type the EntityProps
		/// property narrows to.
		/// </summary>
		protected override RoofSolidProperties CreateEntityProps()
        {
            return new Daldaren.Shared.DisplayProperties.RoofJoistProperties();
        }


        #endregion Methods



        /// <summary>
        /// The base parameterless constructor and the field initializers run first, then
        /// SerializeHelper.DataIn fills the object.
        /// </summary>
        private InputRoofJoistProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        #region IPropertiesTemplate Members

        string IPropertiesTemplate.ContainerName
        {
            get { return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ROOF_JOIST_INPUT_CATEGORY_NAME); }
        }

        /// <summary>
        /// Excluded from serialization, so this is null after deserialization until it is set
        /// again.
        /// </summary>
        [NonSerialized]
        private string _templateName;

        string IPropertiesTemplate.Name
        {
            get
            {
                 return _templateName; 
            }
            set
            {
                _templateName = value; 
            }
        }

        /// <summary>
        /// Copies only the joist material from the roof settings and returns this same object, not
        /// a copy.
        /// </summary>
        public PropertiesBase SetProperties(PropertiesRoof propertiesRoof)
        {
            this.EntityProps.Material = propertiesRoof.JoistMaterial;
            return this;
        }

        #endregion
    }
}
