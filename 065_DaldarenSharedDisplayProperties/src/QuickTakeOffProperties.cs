/*
 * Stores scheme choices for a quick takeoff: the beam, joist and plane scheme names, the scheme in
 * use, a scheme ID and a plane input type. Defaults come from InitializeDefaultValues. The copy
 * constructor duplicates every stored value. Serialization in both directions goes through
 * SerializeHelper, and the template name is kept outside serialization.
 */
namespace Daldaren.Shared.DisplayProperties
{
    using LormeNix.DisplayProperties;
    using System;
    using System.Runtime.Serialization;
    using Daldaren.Serialization;
    using Daldaren.Interfaces;
    using System.Collections.Generic;
    using System.Linq;
    using ServiceInterfaces;


    [Serializable]
    public class QuickTakeOffProperties : PropertiesBase, IPersist, ISerializable, ISettingDependency, IPropertiesTemplate
    {
        #region Fields

        private string _beamSchemeName;
        private string _joistSchemeName;
        private string _planeSchemeName;
        private string _schemeUsed;
        /// <summary>
        /// Every instance starts with a new Guid here; the copy constructor then replaces it with
        /// the source's ID.
        /// </summary>
        private Guid _schemeID = Guid.NewGuid();
        private PlaneType _planeInputType;

        #endregion Fields

        #region Constructors

        public QuickTakeOffProperties()
            : base()
        {

        }

        /// <summary>
        /// Copies all six stored fields, including _schemeID, so the copy keeps the source's scheme
        /// ID. _templateName is not copied.
        /// </summary>
        public QuickTakeOffProperties(QuickTakeOffProperties source)
        {
            this._schemeUsed = source._schemeUsed;
            this._beamSchemeName = source._beamSchemeName;
            this._joistSchemeName = source._joistSchemeName;
            this._planeSchemeName = source._planeSchemeName;
            this._planeInputType = source._planeInputType;
                _schemeID = source._schemeID;

        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Sets all four scheme names to the localized none-modified text and the plane input type
        /// to Surface. _schemeID is left unchanged.
        /// </summary>
        public override void InitializeDefaultValues()
        {

            this._schemeUsed = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ROOF_SCHEME_NONE_MODIFIED);
            this._beamSchemeName = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ROOF_SCHEME_NONE_MODIFIED);
            this._joistSchemeName = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ROOF_SCHEME_NONE_MODIFIED);
            this._planeSchemeName = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ROOF_SCHEME_NONE_MODIFIED);
            this._planeInputType = PlaneType.Surface;
        }

        #endregion Methods

        #region Public Properties



        public string BeamScheme
        {
            get { return this._beamSchemeName; }
            set { this._beamSchemeName = value; }
        }

        public string JoistScheme
        {
            get { return this._joistSchemeName; }
            set { this._joistSchemeName = value; }
        }

        public string PlaneScheme
        {
            get { return this._planeSchemeName; }
            set { this._planeSchemeName = value; }
        }

        public string SchemeUsed
        {
            get { return this._schemeUsed; }
            set { this._schemeUsed = value; }
        }

        public Guid SchemeID
        {
            get { return this._schemeID; }
            set { this._schemeID = value; }
        }

        public PlaneType PlaneInputType
        {
            get { return this._planeInputType; }
            set { this._planeInputType = value; }
        }

        /// <summary>
        /// Always true; no state affects it.
        /// </summary>
        public bool ContainConsiderLists
        {
            get { return true; }
        }
        #endregion Public Properties

        /// <summary>
        /// Reports no setting dependencies; the returned sequence is always empty.
        /// </summary>
        public IEnumerable<SettingDependencyData> GetSettingDependencies()
        {
            return Enumerable.Empty<SettingDependencyData>();
        }

        /// <summary>
        /// The deserialization constructor fills the object through SerializeHelper.DataIn. It
        /// pairs with GetObjectData below, which writes through DataOut.
        /// </summary>
        private QuickTakeOffProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);

        }

        #region ISerializable Members

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion

        #region IPropertiesTemplate Members

        /// <summary>
        /// Reports the roof joist input category name as the container name.
        /// </summary>
        string IPropertiesTemplate.ContainerName
        {
            get { return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ROOF_JOIST_INPUT_CATEGORY_NAME); }
        }

        /// <summary>
        /// Not serialized and not copied by the copy constructor, so deserialized and copied
        /// objects start with a null template name.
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

        #endregion
        
    }

}
