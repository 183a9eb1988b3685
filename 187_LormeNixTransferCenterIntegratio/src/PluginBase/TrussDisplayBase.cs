using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using LormeNix.TransferCenter.Integration.Properties;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.TransferCenter.Integration.PluginBase
{
    /// <summary>
    /// Provides base behaviors for display a truss.
    /// </summary>
    public abstract class TrussDisplayBase
    {
        #region Data Members

        /// <summary>
        /// Each instance starts with its own key. CopyFrom overwrites it so a copy keeps the
        /// source's identity.
        /// </summary>
        private Guid _key = Guid.NewGuid();
        /// <summary>
        /// Both selection flags start true, so a new truss is processed by default until the user
        /// deselects it.
        /// </summary>
        private bool _wasSelected = true;
        private bool _isSelected = true;
        private String _name = String.Empty;
        private String _span = String.Empty;
        private String _pitch = String.Empty;
        /// <summary>
        /// An empty Version rather than null. The setter keeps this rule by replacing null with a
        /// new Version.
        /// </summary>
        private Version _version = new Version();
        private String _trackingId = String.Empty;
        private String _itemId = String.Empty;
        private int _previousSequence = 0;
        private int _sequence = 0;
        private ImageData _image = null;
        private float _spanValue = 0f;
        private float _pitchValue = 0f;
        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="TrussDisplayBase"/> class.
        /// </summary>
        protected TrussDisplayBase()
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the sub class properties.
        /// </summary>
        /// <param name="copy">The copy.</param>
        protected abstract void CopySubClassProperties(TrussDisplayBase copy);

        #endregion

        #region Properties
        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        [Browsable(false)]
        public Guid Key { get { return _key; } set { _key = value; } }
        /// <summary>
        /// Gets or sets a value indicating whether this truss was selected for processing on the last operation.
        /// </summary>
        /// <value><c>true</c> if was selected; otherwise, <c>false</c>.</value>
        /// <remarks>
        /// If this truss wasn't selected on the last operation this value will be <c>true</c>
        /// so that this truss is processed by default.  If it was selected this value will
        /// be false.  This allows the user to select a pre-defined group of trusses for
        /// an operation without worrying about it to. 
        /// </remarks>
        [Browsable(false)]
        public bool WasSelected { get { return _wasSelected; } set { _wasSelected = value; } }
        /// <summary>
        /// Gets a value indicating whether this item is selected for an operation.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        [Display(Name = "",
            Description = "",
            Order = 1)]
        public bool IsSelected { get { return _isSelected; } set { _isSelected = value; } }
        /// <summary>
        /// Gets or sets the previous sequence.
        /// </summary>
        /// <value>The previous sequence.</value>
        [Browsable(false)]
        public int PreviousSequence { get { return _previousSequence; } set { _previousSequence = value; } }
        /// <summary>
        /// Gets or sets the sequence.
        /// </summary>
        /// <value>The sequence.</value>
        [Display(ResourceType = typeof(Resources),
            Name = "Truss_Sequence",
            Description = "Truss_Sequence_Description",
            Order = 2)]
        public int Sequence { get { return _sequence; } set { _sequence = value; } }
        /// <summary>
        /// Gets the truss designator.
        /// </summary>
        /// <value>The name.</value>
        [Display(ResourceType = typeof(Resources),
            Name = "Truss_Name",
            Description = "Truss_Name_Description",
            Order = 3)]
        [Editable(false)]
        [SortAttribute(IsAlphaNumeric = true)]
        public string Name { get { return _name; } set { _name = value ?? String.Empty; } }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>The image.</value>
        [Display(ResourceType = typeof(Resources),
            Name = "Truss_Image",
            Description = "Truss_Image_Description",
            Order = 4)]
        [Editable(false)]
        public ImageData Image { get { return _image; } set { _image = value; } }

        /// <summary>
        /// Gets the truss span.
        /// </summary>
        /// <value>The span in 12th inch.</value>
        [Display(ResourceType = typeof(Resources),
            Name = "Truss_Span",
            Description = "Truss_Span_Description",
            Order = 5)]
        [Editable(false)]
        [SortAttribute(SortByPropertyName = "SpanValue")]
        public string Span { get { return _span; } set { _span = value ?? String.Empty; } }

        /// <summary>
        /// Gets or sets the truss span (in 12th inch).
        /// </summary>
        /// <value>The span in 12th inch.</value>
        [Browsable(false)]
        public float SpanValue { get { return _spanValue; } set { _spanValue = value; } }

        /// <summary>
        /// Gets the truss pitch.
        /// </summary>
        /// <value>The pitch in rise/run format.</value>
        [Display(ResourceType = typeof(Resources),
            Name = "Truss_Pitch",
            Description = "Truss_Pitch_Description",
            Order = 6)]
        [Editable(false)]
        [SortAttribute(SortByPropertyName = "PitchValue")]
        public string Pitch { get { return _pitch; } set { _pitch = value ?? String.Empty; } }

        /// <summary>
        /// Gets or sets the truss pitch.
        /// </summary>
        /// <value>The pitch in degrees.</value>
        [Browsable(false)]
        public float PitchValue { get { return _pitchValue; } set { _pitchValue = value; } }

        /// <summary>
        /// Gets the truss version.
        /// </summary>
        /// <value>The version.</value>
        [Display(ResourceType = typeof(Resources),
            Name = "Truss_Version",
            Description = "Truss_Version_Description",
            Order = 7)]
        [Editable(false)]
        public Version Version { get { return _version; } set { _version = value ?? new Version(); } }
        /// <summary>
        /// Gets the truss tracking number.
        /// </summary>
        /// <value>The tracking number.</value>
        [Display(ResourceType = typeof(Resources),
            Name = "Truss_TrackingNumber",
            Description = "Truss_TrackingNumber",
            Order = 8)]
        [Editable(false)]
        public string TrackingId { get { return _trackingId; } set { _trackingId = value ?? String.Empty; } }
        /// <summary>
        /// Gets the truss item id.
        /// </summary>
        /// <value>The item id.</value>
        [Display(ResourceType = typeof(Resources),
            Name = "Truss_Id",
            Description = "Truss_Id",
            Order = 9)]
        [Editable(false)]
        public string ItemId { get { return _itemId; } set { _itemId = value ?? String.Empty; } }

        /// <summary>
        /// Gets a value indicating whether this instance is an auto reseal truss.
        /// </summary>
        /// <value><c>true</c> if this instance is an auto reseal truss; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        public bool IsAutoReSealTruss { get { return !String.IsNullOrEmpty(_trackingId); } }

        #endregion

        #region Interface Methods

        /// <summary>
        /// Sets the sequence.
        /// </summary>
        /// <param name="sequence">The sequence.</param>
        public void SetSequence(int sequence)
        {
            // Both values are set together so that Sequence and PreviousSequence agree after an
            // explicit assignment. Assigning Sequence alone leaves PreviousSequence holding the
            // earlier value.
            Sequence = sequence;
            PreviousSequence = sequence;
        }

        /// <summary>
        /// Copies all display values from the specified interface to this instance.
        /// </summary>
        /// <param name="copy"></param>
        /// <exception cref="System.ArgumentNullException">If <paramref name="copy"/> is null.</exception>
        /// <exception cref="System.ArgumentException">If <paramref name="copy"/> is not the same type as this interface instance.</exception>
        public void CopyFrom(TrussDisplayBase copy)
        {
            if (copy == null)
            {
                throw new ArgumentNullException("copy");
            }
            // An exact runtime type match is required, not just assignability, because
            // CopySubClassProperties casts the source to the subclass type.
            if (copy.GetType() != GetType())
            {
                throw new ArgumentException(String.Format("Expected '{0}' instance but actual is '{1}'",
                    GetType(), copy.GetType()), "copy");
            }

            // The field is written directly, and the copy takes over the source's identity, not
            // only its display values.
            _key = copy.Key;
            WasSelected = copy.WasSelected;
            IsSelected = copy.IsSelected;
            PreviousSequence = copy.PreviousSequence;
            Sequence = copy.Sequence;
            Name = copy.Name;
            // The same ImageData reference is shared with the source.
            Image = copy.Image;
            Span = copy.Span;
            SpanValue = copy.SpanValue;
            Pitch = copy.Pitch;
            PitchValue = copy.PitchValue;
            // The setter replaces a null Version with a new empty Version.
            Version = copy.Version;
            TrackingId = copy.TrackingId;
            ItemId = copy.ItemId;
            // Runs last, after every base value has been assigned, so subclass code sees a fully
            // copied base.
            CopySubClassProperties(copy);
        }

        #endregion
    }
}
