using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.ModeledTruss
{
    /// <summary>
    /// Provides a way to recreate the modeled gable end wall bracing creation properties
    /// </summary>
    public class ModeledGableEndBracingCreationProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModeledGableEndBracingCreationProperties"/> class
        /// </summary>
        /// <param name="brickVeneer">True  if brick veneer attachment type is used</param>
        /// <param name="lowerBracingLedgerOption">The lower bracing ledger option</param>
        /// <param name="lowerBraceSpacing">
        /// The lower brace spacing, ignored if <paramref name="lowerBracingLedgerOption"/> == <see cref="GableEndBracingLedgerOptions.None"/>
        /// </param>
        /// <param name="lowerBracingLedgerMaterial">The lower bracing ledger material</param>
        /// <param name="lowerBracingLedgerMaterialIsFlat">
        /// True if lower bracing ledger material is positioned so that its flat width face is facing the bracing ply.
        /// </param>
        /// <param name="lowerBracingLedgerHeight">
        /// The lower bracing ledger height, applicable if and only if <paramref name="lowerBracingLedgerOption"/> == <see cref="GableEndBracingLedgerOptions.Manual"/>
        /// </param>
        /// <param name="upperBracingLedgerOption">The upper bracing ledger option</param>
        /// <param name="upperBraceSpacing">
        /// The upper brace spacing, ignored if <paramref name="upperBracingLedgerOption"/> == <see cref="GableEndBracingLedgerOptions.None"/>
        /// </param>
        /// <param name="upperBracingLedgerMaterial">The upper bracing ledger material</param>
        /// <param name="upperBracingLedgerMaterialIsFlat">
        /// True if upper bracing ledger material is positioned so that its flat width face is facing the bracing ply.
        /// </param>
        /// <param name="upperBracingLedgerHeight">
        /// The upper bracing ledger height, applicable if and only if <paramref name="upperBracingLedgerOption"/> == <see cref="GableEndBracingLedgerOptions.Manual"/>
        /// </param>
        /// <remarks>
        /// Population of the other optional parameters is implicit based on the corresponding upper/lower indicators.
        /// I.e. only populate the <paramref name="lowerBraceSpacing"/> parameter if the <paramref name="lowerBracingLedgerOption"/>
        /// is not <see cref="GableEndBracingLedgerOptions.None"/>
        /// </remarks>
        public ModeledGableEndBracingCreationProperties
        (
            bool brickVeneer,
            GableEndBracingLedgerOptions lowerBracingLedgerOption,
            float lowerBraceSpacing,
            IMaterial lowerBracingLedgerMaterial,
            bool lowerBracingLedgerMaterialIsFlat,
            float lowerBracingLedgerHeight,
            GableEndBracingLedgerOptions upperBracingLedgerOption,
            float upperBraceSpacing,
            IMaterial upperBracingLedgerMaterial,
            bool upperBracingLedgerMaterialIsFlat,
            float upperBracingLedgerHeight
        )
        {
            // Each value is stored as given. Nothing checks a spacing or height against the ledger
            // option, so callers must follow the rules in the remarks.
            _brickVeneer = brickVeneer;
            _lowerBracingLedgerOption = lowerBracingLedgerOption;
            // Only meaningful when the lower option is not None.
            _lowerBracingLedgerBraceSpacing = lowerBraceSpacing;
            _lowerBracingLedgerMaterial = lowerBracingLedgerMaterial;
            // Only meaningful when the lower option is Manual.
            _lowerBracingLedgerHeight = lowerBracingLedgerHeight;
            _lowerBracingLedgerMaterialIsFlat = lowerBracingLedgerMaterialIsFlat;
            _upperBracingLedgerOption = upperBracingLedgerOption;
            // Only meaningful when the upper option is not None.
            _upperBracingLedgerBraceSpacing = upperBraceSpacing;
            _upperBracingLedgerMaterial = upperBracingLedgerMaterial;
            // Only meaningful when the upper option is Manual.
            _upperBracingLedgerHeight = upperBracingLedgerHeight;
            _upperBracingLedgerMaterialIsFlat = upperBracingLedgerMaterialIsFlat;
        }

        /// <summary>
        /// Provides the brick veneer attachment type - true if brick veneer is used
        /// </summary>
        public bool BrickVeneer { get { return _brickVeneer; } }

        /// <summary>
        /// Gets the lower bracing ledger option
        /// </summary>
        public GableEndBracingLedgerOptions LowerBracingLedgerOption { get { return _lowerBracingLedgerOption; } }

        /// <summary>
        /// Gets the lower brace spacing
        /// </summary>
        public float LowerBracingLedgerBraceSpacing { get { return _lowerBracingLedgerBraceSpacing; } }

        /// <summary>
        /// Gets the lower ledger material
        /// </summary>
        public IMaterial LowerBracingLedgerMaterial { get { return _lowerBracingLedgerMaterial; } }

        /// <summary>
        /// True if the lower bracing ledger is attached directly without being sandwiched between member plies.
        /// False - sandwiched
        /// </summary>
        public bool LowerBracingLedgerMaterialIsFlat { get { return _lowerBracingLedgerMaterialIsFlat; } }

        /// <summary>
        /// Gets the lower bracing ledger height
        /// </summary>
        public float LowerBracingLedgerHeight { get { return _lowerBracingLedgerHeight; } }

        /// <summary>
        /// Gets the upper bracing ledger option
        /// </summary>
        public GableEndBracingLedgerOptions UpperBracingLedgerOption { get { return _upperBracingLedgerOption; } }

        /// <summary>
        /// Gets the upper brace spacing
        /// </summary>
        public float UpperBracingLedgerBraceSpacing { get { return _upperBracingLedgerBraceSpacing; } }

        /// <summary>
        /// Gets the upper bracing ledger material
        /// </summary>
        public IMaterial UpperBracingLedgerMaterial { get { return _upperBracingLedgerMaterial; } }

        /// <summary>
        /// True if the upper bracing ledger is attached directly without being sandwiched between member plies.
        /// False - sandwiched
        /// </summary>
        public bool UpperBracingLedgerMaterialIsFlat { get { return _upperBracingLedgerMaterialIsFlat; } }

        /// <summary>
        /// Gets the upper bracing ledger height
        /// </summary>
        public float UpperBracingLedgerHeight { get { return _upperBracingLedgerHeight; } }

        #region Fields
        /// <summary>
        /// No setters exist, so an instance cannot be changed after construction. This lets it be
        /// reused to recreate the bracing.
        /// </summary>
        private bool _brickVeneer;
        private GableEndBracingLedgerOptions _lowerBracingLedgerOption;
        private float _lowerBracingLedgerBraceSpacing;
        private IMaterial _lowerBracingLedgerMaterial;
        private bool _lowerBracingLedgerMaterialIsFlat;
        private float _lowerBracingLedgerHeight;
        private GableEndBracingLedgerOptions _upperBracingLedgerOption;
        private float _upperBracingLedgerBraceSpacing;
        private IMaterial _upperBracingLedgerMaterial;
        private bool _upperBracingLedgerMaterialIsFlat;
        private float _upperBracingLedgerHeight;
        #endregion
    }
}
