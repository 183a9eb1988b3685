/*
 * Holds the user's choices for one sheathing's side, option, plies, distances, pitches and
 * extents, plus a LateralRestraint that carries the sheathing material. The constructors and
 * SheathingSettingInit set the same geometric defaults, with pitches in radians. Clone and Copy
 * give settings whose material info is separate from the source's.
 */
using System;
using LormeNix.Defaults;

namespace LormeNix.Parts
{
    /// <summary>
    /// Contains sheathing setting data like cathedral peak, distance, and sheathing option for the Sheathing
    /// setting window
    /// </summary>
    [Serializable]
    public class SheathingSetting : ICloneable
    {
        #region data members

        private SheathSideEnum sheathSide;
        private SheathingOptionEnum sheathingOption;
        private int plies;
        private float leftDistance;
        private float leftPitch;
        private float rightDistance;
        private float rightPitch;
        private float startAt;
        private float endAt;
        private float distanceFromBot;
        private bool extendToMembers;

        /// <summary>
        /// Created with the object so MaterialInfo starts non-null; Clone depends on it being set.
        /// </summary>
        private LateralRestraint materialInfo = new LateralRestraint();

        #endregion
        #region Properties

        /// <summary>
        /// SheathSide - Determines whether the sheathing is on the front or back of the truss
        /// </summary>
        public SheathSideEnum SheathSide
        {
            get { return sheathSide; }
            set { sheathSide = value; }
        }

        /// <summary>
        /// SheathingOption - Determines how the truss is sheathed
        /// </summary>
        public SheathingOptionEnum SheathingOption
        {
            get { return sheathingOption; }
            set { sheathingOption = value; }
        }

        public int Plies
        {
            get { return plies; } 
            set { plies = value; }
        }

        public float LeftDistance
        {
            get { return leftDistance; } 
            set { leftDistance = value; }
        }

        public float LeftPitch
        {
            get { return leftPitch; } 
            set { leftPitch = value; }
        }

        public float RightDistance
        {
            get { return rightDistance; } 
            set { rightDistance = value; }
        }

        public float RightPitch
        {
            get { return rightPitch; } 
            set { rightPitch = value; }
        }

        public float StartAt
        {
            get { return startAt; } 
            set { startAt = value; }
        }

        public float EndAt
        {
            get { return endAt; } 
            set { endAt = value; }
        }

        public LateralRestraint MaterialInfo
        {
            get { return materialInfo; }
            set { materialInfo = value; }
        }
        public float DistanceFromBot
        {
            get { return distanceFromBot; }
            set { distanceFromBot = value; }
            
        }

        public bool ExtendToMembers
        {
            get { return extendToMembers; }
            set { extendToMembers = value; }
        }

        #endregion

        #region Constructors
        public SheathingSetting()
        {
            // Defaults: full sheathing on the front side, one ply, 24 on each side, and start and
            // end both 0.
            sheathingOption = SheathingOptionEnum.FullSheath;
            sheathSide = SheathSideEnum.FrontSide;
            plies = 1;
            leftDistance = rightDistance = 24.0f;
            // 0.4636476 is arctan(0.5) in radians, a rise of one over a run of two.
            leftPitch = rightPitch = 0.4636476f; //Approx 26.57 deg
            startAt = endAt = 0;
            distanceFromBot = 0;
        }

        /// <summary>
        /// Resets plies, distances, pitches, start, end, distance from bottom and side to the
        /// constructor defaults. It leaves sheathingOption, extendToMembers and materialInfo as
        /// they are.
        /// </summary>
        public void SheathingSettingInit()
        {
            plies = 1;
            leftDistance = rightDistance = 24.0f;
            leftPitch = rightPitch = 0.4636476f; //Approx 26.57 deg
            startAt = endAt = 0;
            distanceFromBot = 0;
            sheathSide = SheathSideEnum.FrontSide;
        }

        /// <summary>
        /// Only MONOINPUT and FLOORINPUT pick an option; for any other input method,
        /// sheathingOption keeps the enum's zero value. endAt is set to the span, so with fSpan 300
        /// the sheathing runs from 0 to 300.
        /// </summary>
        public SheathingSetting(InputMethod trussType, float fSpan)
        {
            if (trussType == InputMethod.MONOINPUT)
            {
                sheathingOption = SheathingOptionEnum.FullSheath;
            }

            if (trussType == InputMethod.FLOORINPUT)
            {
                sheathingOption = SheathingOptionEnum.FullFloorSheath;
            }

            sheathSide = SheathSideEnum.FrontSide;
            plies = 1;
            leftDistance = rightDistance = 24.0f;
            leftPitch = rightPitch = 0.4636476f; //Approx 26.57 deg
            startAt = 0;
            endAt = fSpan;
            distanceFromBot = 0; //Should be entered by user.
            sheathSide = SheathSideEnum.FrontSide;
        }

        /// <summary>
        /// The memberwise copy carries all value fields, then materialInfo is cloned so the two
        /// settings do not share it. A null materialInfo throws at this point.
        /// </summary>
        public virtual object Clone()
        {
            SheathingSetting SheathSetting = (SheathingSetting)(MemberwiseClone());
            SheathSetting.materialInfo = (LateralRestraint)materialInfo.Clone();
            return SheathSetting;
        }
        #endregion

        /// <summary>
        /// Copy the sheathing setting
        /// </summary>
        public virtual void Copy(SheathingSetting from)
        {
            if (from == null || this == from)
            {
                return;
            }

            //Copy LeftDistance
            LeftDistance = from.LeftDistance;

            //Copy LeftPitch
            LeftPitch = from.LeftPitch;

            //Copy RightDistance
            RightDistance = from.RightDistance;

            //Copy RightPitch
            RightPitch = from.RightPitch;

            //Copy SheathingOption
            SheathingOption = from.SheathingOption;

            //Copy SheathSide
            SheathSide = from.SheathSide;

            //Copy Plies
            Plies = from.Plies;

            //Copy StartAt
            StartAt = from.StartAt;

            //Copy EndAt
            EndAt = from.EndAt;

            // A source with no material info makes this one null. Otherwise this setting's own
            // LateralRestraint is reused, or a new one is made, and LateralRestraint.Copy fills it
            // in place.
            MaterialInfo = (from.MaterialInfo == null) ? null : ((MaterialInfo == null) ? new LateralRestraint() : MaterialInfo);

            if (MaterialInfo != null)
            {
                MaterialInfo.Copy(from.MaterialInfo);
            }
        }
    }
}
