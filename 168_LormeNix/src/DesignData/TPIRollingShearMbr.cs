/*
 * Holds one member's direction components Vi and Vj, its index and its name, and splits axial and
 * shear forces into horizontal and vertical parts. The axial force is projected along (Vi, Vj) and
 * the shear along the perpendicular (-Vj, Vi). The parts are stored as tension or compression
 * according to the force type given. Each compute call clears only its own group of fields, so an
 * axial result and a shear result can be held together.
 */
using System;
namespace LormeNix.DesignData
{
    public class TPIRollingShearMbr
    {
        #region private markers
        float Vi;
        float Vj;
        int index;
        string mbrName;
        float axialForce;
        float shearForce;

        float axialTensionH;
        float axialTensionV;
        float axialCompressionH;
        float axialCompressionV;
        float shearTensionH;
        float shearTensionV;
        float shearCompressionH;
        float shearCompressionV;
        #endregion

        #region constructor
        /// <summary>
        /// A default member has index -1 and an empty name, and its component fields start at 0.
        /// </summary>
        public TPIRollingShearMbr()
        {
            Vi = 0.0f;
            Vj = 0.0f;
            index = -1;
            axialForce = 0.0f;
            shearForce = 0.0f;
            mbrName = string.Empty;
        }

        public TPIRollingShearMbr(int memberIndex, float i_component, float j_component, string name)
        {
            Vi = i_component;
            Vj = j_component;
            index = memberIndex;
            axialForce = 0.0f;
            shearForce = 0.0f;
            mbrName = name;
        }
        #endregion

        #region public static methods
        public static TPIRollingShearMbr CreateDefaultTPIRollingShearMbr()
        {
            return new TPIRollingShearMbr();
        }
        #endregion
        #region public properties
        /// <summary>
        /// vectorI and vectorJ expose Vi and Vj, the factors the compute methods multiply forces
        /// by.
        /// </summary>
        public float vectorI
        {
            get
            {
                return Vi;
            }
        }

        public float vectorJ
        {
            get
            {
                return Vj;
            }
        }

        public int Index
        {
            get
            {
                return index;
            }
        }

        public float AxialForce
        {
            get
            {
                return axialForce;
            }
            set
            {
                axialForce = value;
            }
        }

        public float ShearForce
        {
            get
            {
                return shearForce;
            }
            set
            {
                shearForce = value;
            }
        }

        public float AxialTensionH
        {
            get
            {
                return axialTensionH;
            }
        }

        public float AxialTensionV
        {
            get
            {
                return axialTensionV;
            }
        }

        public float AxialCompressionH
        {
            get
            {
                return axialCompressionH;
            }
        }

        public float AxialCompressionV
        {
            get
            {
                return axialCompressionV;
            }
        }

        public float ShearTensionH
        {
            get
            {
                return shearTensionH;
            }
        }

        public float ShearTensionV
        {
            get
            {
                return shearTensionV;
            }
        }

        public float ShearCompressionH
        {
            get
            {
                return shearCompressionH;
            }
        }

        public float ShearCompressionV
        {
            get
            {
                return shearCompressionV;
            }
        }

        public string MbrName
        {
            get
            {
                return mbrName;
            }
        }
        #endregion
        #region public methods
        /// <summary>
        /// Builds a default member and fills it through Copy, so the clone holds its own copy of
        /// every field.
        /// </summary>
        public object Clone()
        {
            TPIRollingShearMbr newMbr = CreateDefaultTPIRollingShearMbr();
            newMbr.Copy(this);
            return newMbr;
        }

        /// <summary>
        /// Copies every field from the source, including the stored force parts.
        /// </summary>
        public virtual void Copy(TPIRollingShearMbr from)
        {
            Vi = from.Vi;
            Vj = from.Vj;
            index = from.index;
            mbrName = from.mbrName;
            axialForce = from.axialForce;
            shearForce = from.shearForce;

            axialTensionH = from.axialTensionH;
            axialTensionV = from.axialTensionV;
            axialCompressionH = from.axialCompressionH;
            axialCompressionV = from.axialCompressionV;
            shearTensionH = from.shearTensionH;
            shearTensionV = from.shearTensionV;
            shearCompressionH = from.shearCompressionH;
            shearCompressionV = from.shearCompressionV;
        }

        public enum ForceType
        {
            Tension,
            Compression,
            Unknown,
        }

        /// <summary>
        /// Clears the axial force and all four axial parts first, so a zero input leaves them all
        /// at 0. Example: with Vi 0.6 and Vj 0.8, an axial force of 10 as Tension gives H 6 and V 8
        /// in the tension fields and leaves the compression fields at 0. With ForceType.Unknown the
        /// force is kept in axialForce but every part stays 0.
        /// </summary>
        public void ComputeAndStoreAxialHV(float axial, ForceType type)
        {
            axialForce = 0.0f;
            axialTensionH = 0.0f;
            axialTensionV = 0.0f;
            axialCompressionH = 0.0f;
            axialCompressionV = 0.0f;

            // Math.Abs is never below 0, so this returns only for a zero input.
            if (Math.Abs(axial) <= 0.0f)
            {
                return;
            }

            axialForce = axial;
            float newH = Vi * axial;
            float newV = Vj * axial;

            if (type == ForceType.Tension)
            {
                axialTensionH = newH;
                axialTensionV = newV;
                return;
            }
            if (type == ForceType.Compression)
            {
                axialCompressionH = newH;
                axialCompressionV = newV;
            }
        }

        /// <summary>
        /// Uses the direction turned a quarter turn, (-Vj, Vi). Example: with Vi 0.6 and Vj 0.8, a
        /// shear of 10 as Compression gives H -8 and V 6 in the compression fields. A zero input or
        /// ForceType.Unknown leaves all four shear parts at 0, as in the axial case.
        /// </summary>
        public void ComputeAndStoreShearHV(float shear, ForceType type)
        {
            shearForce = 0.0f;
            shearTensionH = 0.0f;
            shearTensionV = 0.0f;
            shearCompressionH = 0.0f;
            shearCompressionV = 0.0f;

            if (Math.Abs(shear) <= 0.0f)
            {
                return;
            }

            shearForce = shear;

            float Vih = -1.0f * Vj;
            float Viv = Vi;

            float newH = Vih * shear;
            float newV = Viv * shear;

            if (type == ForceType.Tension)
            {
                shearTensionH = newH;
                shearTensionV = newV;
                return;
            }
            if (type == ForceType.Compression)
            {
                shearCompressionH = newH;
                shearCompressionV = newV;
            }
        }
        #endregion
    }
}
