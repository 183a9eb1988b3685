using LormeNix.TrussBase;

namespace LormeNix.Truss
{
    /// <summary>
    /// Plain holder of production planning counts; no value is checked, so negative or inconsistent
    /// counts are stored as given and every count starts at zero.
    /// </summary>
    public class ProductionInformation : IProductionInformation
    {
        /// <summary>
        /// Member variable for the number of unique pieces.
        /// </summary>
        private int _numberOfUniquePieces;

        /// <summary>
        /// Member variable for the number of cuts.
        /// </summary>
        private int _numberOfCuts;

        /// <summary>
        /// Member variable for setup joints.
        /// </summary>
        private int _numberOfSetupJoints;

        /// <summary>
        /// Member variable for angle setup.
        /// </summary>
        private int _numberOfAngleSetups;

        /// <summary>
        /// Member variable for angle changes in chords.
        /// </summary>
        private int _numberOfAngleChangeChords;

        /// <summary>
        /// Member variable for angle chantes in webs.
        /// </summary>
        private int _numberOfAngleChangeWebs;

        /// <summary>
        /// Member variable for length changes in chords.
        /// </summary>
        private int _numberOfLengthChangeChords;

        /// <summary>
        /// Member variable for length changes in webs.
        /// </summary>
        private int _numberOfLengthChangeWebs;

        /// <summary>
        /// Member variable for width changes in chords.
        /// </summary>
        private int _numberOfWidthChangeChords;

        /// <summary>
        /// Member variable for width changes in webs.
        /// </summary>
        private int _numberOfWidthChangeWebs;

        /// <summary>
        /// Member variable for bottom pitch brake set up.
        /// </summary>
        private int _numberOfBottomPitchBreakSetup;

        /// <summary>
        /// Member variable for top pitch break setup.
        /// </summary>
        private int _numberOfTopPitchBreakSetup;

        /// <summary>
        /// Member variable for off pitch setup.
        /// </summary>
        private int _numberOfOfPitchBreakSetup;

        /// <summary>
        /// Member variable for plate setups.
        /// </summary>
        private int _numberOfPlateSetup;

        /// <summary>
        /// Member variable for setup quantities.
        /// </summary>
        private int _numberOfSetupQuantity;

        /// <summary>
        /// Public accessor for the angle change chords.
        /// </summary>
        public int NumberOfAngleChangeChords
        {
            // Chord and web changes are kept in separate pairs of counts for angle, length and
            // width, so each pair must be set together.
            get
            {
                return _numberOfAngleChangeChords;
            }

            set
            {
                _numberOfAngleChangeChords = value;
            }
        }

        /// <summary>
        /// Public accessor for the angle change webs.
        /// </summary>
        public int NumberOfAngleChangeWebs
        {
            get
            {
                return _numberOfAngleChangeWebs;
            }

            set
            {
                _numberOfAngleChangeWebs = value;
            }
        }

        /// <summary>
        /// Public accessor for the angle setups.
        /// </summary>
        public int NumberOfAngleSetups
        {
            get
            {
                return _numberOfAngleSetups;
            }

            set
            {
                _numberOfAngleSetups = value;
            }
        }

        /// <summary>
        /// Public accessor for the bottom pitch break setup.
        /// </summary>
        public int NumberOfBottomPitchBreakSetup
        {
            // Kept apart from the top pitch break count so each chord's setups can be planned on
            // its own.
            get
            {
                return _numberOfBottomPitchBreakSetup;
            }

            set
            {
                _numberOfBottomPitchBreakSetup = value;
            }
        }

        /// <summary>
        /// Public accessor for the number of cuts.
        /// </summary>
        public int NumberOfCuts
        {
            get
            {
                return _numberOfCuts;
            }

            set
            {
                _numberOfCuts = value;
            }
        }

        /// <summary>
        /// Public accessor for the length change chords.
        /// </summary>
        public int NumberOfLengthChangeChords
        {
            get
            {
                return _numberOfLengthChangeChords;
            }

            set
            {
                _numberOfLengthChangeChords = value;
            }
        }

        /// <summary>
        /// Public accessor for the length change webs.
        /// </summary>
        public int NumberOfLengthChangeWebs
        {
            get
            {
                return _numberOfLengthChangeWebs;
            }

            set
            {
                _numberOfLengthChangeWebs = value;
            }
        }

        /// <summary>
        /// Public accessor for the off pitch break setup.
        /// </summary>
        public int NumberOfPitchBreakSetup
        {
            // The name drops the "Off" of the field it wraps; the value is the off pitch break
            // setup count, separate from the top and bottom ones.
            get
            {
                return _numberOfOfPitchBreakSetup;
            }

            set
            {
                _numberOfOfPitchBreakSetup = value;
            }
        }

        /// <summary>
        /// Public accessor for the number of plate setup.
        /// </summary>
        public int NumberOfPlateSetup
        {
            // Counts plate setups, separate from the joint and angle setups that go before
            // pressing.
            get
            {
                return _numberOfPlateSetup;
            }

            set
            {
                _numberOfPlateSetup = value;
            }
        }

        /// <summary>
        /// Public accessor for the number of joint setup.
        /// </summary>
        public int NumberOfSetupJoints
        {
            get
            {
                return _numberOfSetupJoints;
            }

            set
            {
                _numberOfSetupJoints = value;
            }
        }

        /// <summary>
        /// Public accessor for the number of setup quantity.
        /// </summary>
        public int NumberOfSetupQuantity
        {
            // A quantity of setups, held apart from the joint, angle and plate setup counts.
            get
            {
                return _numberOfSetupQuantity;
            }

            set
            {
                _numberOfSetupQuantity = value;
            }
        }

        /// <summary>
        /// Public accessor for the top pitch break setup.
        /// </summary>
        public int NumberOfTopPitchBreakSetup
        {
            // Counts top pitch break setups; the bottom and off pitch counts are held in their own
            // fields.
            get
            {
                return _numberOfTopPitchBreakSetup;
            }

            set
            {
                _numberOfTopPitchBreakSetup = value;
            }
        }

        /// <summary>
        /// Public accessor for the number of unique pieces.
        /// </summary>
        public int NumberOfUniquePieces
        {
            // Distinct pieces, as opposed to NumberOfCuts, which counts every cut made.
            get
            {
                return _numberOfUniquePieces;
            }

            set
            {
                _numberOfUniquePieces = value;
            }
        }

        /// <summary>
        /// Public accessor for the width change chords.
        /// </summary>
        public int NumberOfWidthChangeChords
        {
            get
            {
                return _numberOfWidthChangeChords;
            }

            set
            {
                _numberOfWidthChangeChords = value;
            }
        }

        /// <summary>
        /// Public accessor for the width change webs.
        /// </summary>
        public int NumberOfWidthChangeWebs
        {
            get
            {
                return _numberOfWidthChangeWebs;
            }

            set
            {
                _numberOfWidthChangeWebs = value;
            }
        }
    }
}
