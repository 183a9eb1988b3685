using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Geometry.Objects;
using Daldaren.MemberProblem;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using System;
using System.Runtime.Serialization;
using Daldaren.FramingModel.Interfaces;
using Daldaren.Woodwall.Utilities;
using CommonStudProperties = Daldaren.Shared.DisplayProperties.CommonStudProperties;
using SubassemblyTemplateMemberProperties = Daldaren.Shared.DisplayProperties.SubassemblyTemplateMemberProperties;

namespace Daldaren.Woodwall.Utilities
{
    /// <summary>
    /// A structure to hold one common stud position, ply combination and wall specific
    /// information such as left and right face positions.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Position: {Position}  Ply: {Ply}  Wall Side: {StartSide}")]
    [Serializable()]
    public class StudAssembly : Daldaren.Interfaces.IPersist, ISerializable
    {
        #region Private variables

        /// <summary>
        /// Position on the material (wall) axis and not the stud axis
        /// </summary>
        private float position;
        /// <summary>
        /// Faces are on the same wall material axis as the position, not on the stud axis.
        /// </summary>
        private float leftFace;
        private float rightFace;
        private int ply;
        private CommonStudProperties.WallSide startSide;
        #endregion

        #region Public properties

        /// <summary>
        /// Gets/Sets:
        /// Position on the material (wall) axis and not the stud axis
        /// </summary>
        public float Position
        {
            get { return position; }
            set { position = value; }
        }
        public float LeftFace
        {
            get { return leftFace; }
            set { leftFace = value; }
        }
        public float RightFace
        {
            get { return rightFace; }
            set { rightFace = value; }
        }
        public int Ply
        {
            get { return ply; }
            set { ply = value; }
        }
        public CommonStudProperties.WallSide StartSide
        {
            get { return startSide; }
            set { startSide = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public StudAssembly() :
            this(0.0f, 0.0f, 0.0f, 0, CommonStudProperties.WallSide.AtPad)
        {
        }

        /// <summary>
        /// Constructs a StudAssembly object.
        /// </summary>
        /// <param name="position">The position of the stud with respect to the wall material start location.</param>
        /// <param name="lfFace">The location of the wall left face based on the wall material location at this cross section.</param>
        /// <param name="rtFace">The location of the wall right face based on the wall material location at this cross section.</param>
        /// <param name="ply">The ply of the stud assembly at this location.</param>
        /// <param name="startSide">The side of the wall that this stud assembly should start on.</param>
        public StudAssembly(float position, float lfFace, float rtFace, int ply, CommonStudProperties.WallSide startSide)
        {
            this.position = position;
            this.leftFace = lfFace;
            this.rightFace = rtFace;
            this.ply = ply;
            this.startSide = startSide;
        }

        /// <summary>
        /// Constructs a StudAssembly object that uses material location and not stud location.
        /// </summary>
        /// <param name="position">The position of the stud with respect to the wall material start location.</param>
        /// <param name="ply">The ply of the stud assembly at this location.</param>
        /// <param name="materialWidth">The width of the material used to determine the left and right face</param>
        /// <param name="startSide">The side of the wall that this stud assembly should start on.</param>
        public StudAssembly(float position, int ply, float materialWidth, CommonStudProperties.WallSide startSide)
            : this(position, 0, 0, ply, startSide)
        {
            // Faces are centred on the position, and the full width is ply times materialWidth.
            // For example, position 24, ply 2 and width 1.5 give faces 22.5 and 25.5.
            LeftFace = position - .5f * ply * materialWidth;
            RightFace = position + .5f * ply * materialWidth;

        }

        /// <summary>
        /// Constructs a StudAssembly object by copying another.
        /// </summary>
        /// <param name="stud">The stud assembly to copy</param>
        public StudAssembly(StudAssembly stud)
        {
            // Copying null leaves position, faces and ply at zero, so the new instance reports
            // IsEmpty.
            if (stud == null)
            {
                return;
            }

            Position = stud.Position;
            LeftFace = stud.LeftFace;
            RightFace = stud.RightFace;
            Ply = stud.Ply;
            StartSide = stud.StartSide;
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Determines if this stud assembly intersects wiith the given insatance, based on position and faces.
        /// </summary>
        /// <param name="stud">The stud to compare with</param>
        /// <returns>True if the two intersect, otherwise, false.</returns>
        public bool Intersects(StudAssembly stud)
        {
            // Positions equal within tolerance always intersect, whatever the widths. Otherwise
            // the left stud's right face must pass the right stud's left face by more than the
            // tolerance, so studs whose faces only touch do not intersect. A null argument throws.
            if (Position.IsEqual(stud.Position, Shared.Units.ToleranceDistance))
            {
                return true;
            }
            if (Position.IsLessThan(stud.Position, Shared.Units.ToleranceDistance) &&
                RightFace.IsGreaterThan(stud.LeftFace, Shared.Units.ToleranceDistance))
            {
                return true;
            }
            if (Position.IsGreaterThan(stud.Position, Shared.Units.ToleranceDistance) &&
                stud.RightFace.IsGreaterThan(LeftFace, Shared.Units.ToleranceDistance))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines if the stud assembly is uninitialized and not really representing a stud.
        /// </summary>
        /// <returns>True if this stud is uninitialized.</returns>
        public bool IsEmpty()
        {
            // Exact zero comparison of both faces. The default constructor produces this state.
            if (leftFace == 0 && rightFace == 0)
            {
                // Don't test position since 0 may be a valid position.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Move the studs position. Used when adjusting material when used as a common stud.
        /// </summary>
        /// <param name="distance"></param>
        public void MovePosition(float distance)
        {
            // Position and both faces move together, so width and ply stay consistent.
            Position += distance;
            LeftFace += distance;
            RightFace += distance;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Deserializes the StudAssembly object.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private StudAssembly(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Gets the serialized object data.
        /// </summary>
        /// <param name="info">Information about the needed object data</param>
        /// <param name="context">Context for the datax stream</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion
        /// <summary>
        /// Returns true if the studassemblys are same.
        /// </summary>
        /// <param name="obj">Object to compare with.</param>
        /// <returns>True if both equal, else False.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            StudAssembly studAssembly = obj as StudAssembly;
            // Every field is compared exactly, with no distance tolerance, unlike Intersects.
            if (studAssembly != null && this.Position == studAssembly.Position && this.LeftFace == studAssembly.LeftFace &&
                this.RightFace == studAssembly.RightFace && this.Ply == studAssembly.Ply && this.StartSide == studAssembly.StartSide)
                return true;
            return false;
        }
        /// <summary>
        /// Overrides GetHaschCode().
        /// </summary>
        /// <returns>hash code built from the fields compared in Equals.</returns>
        public override int GetHashCode()
        {
            // Adding zero turns negative zero into zero, so values that compare equal hash equally.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (position + 0f).GetHashCode();
                hash = hash * 31 + (leftFace + 0f).GetHashCode();
                hash = hash * 31 + (rightFace + 0f).GetHashCode();
                hash = hash * 31 + ply;
                hash = hash * 31 + startSide.GetHashCode();
                return hash;
            }
        }
    }
}
