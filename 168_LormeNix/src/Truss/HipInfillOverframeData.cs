/*
 * Holds the settings for overframing a hip infill: the overframe type, setdown, ear retention,
 * stud spacing and minimum length, and sheathing area, plies and material. Public read-write
 * properties set the values, while the explicit IHipInfillOverframe members expose the same fields
 * read-only under the interface's names. An instance is built with defaults, copied from any
 * IHipInfillOverframe, or rebuilt by deserialization. Copy and AreSame move and compare the values
 * field by field, and both directions of serialization go through SerializationHelper.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

using LormeNix.ModeledTruss;
using LormeNix.Analog.Objects;

using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Truss.Common;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Truss
{
    /// <summary>
    /// Contains the hip infill overframe data.
    /// </summary>
    [Serializable]
    public class HipInfillOverframeData : IHipInfillOverframe, ISerializable {
        /// <summary>
        /// Backing fields for the properties below; each explicit interface member reads one of
        /// them, either directly or through its public property.
        /// </summary>
        private OverframeType hipInfillOverframeType;
        private float setdown;
        /// <summary>
        /// The initializer runs before the body of every constructor, so the deserializing
        /// constructor starts with true before SetFields runs; the other two constructors overwrite
        /// it explicitly.
        /// </summary>
        private bool isSetdownVertical = true;
        private bool isRetainEar;
        private SpacingMethod spacingMethod;
        private float verticalStudSpacing;
        private float minStudLength;
        private SheathArea sheathArea;
        private int sheathPlys;
        private IMaterial sheathMaterial;

        #region Properties

        public OverframeType HipInfillOverframeType {
            get { return this.hipInfillOverframeType; }
            set { this.hipInfillOverframeType = value; }
        }

        public float Setdown {
            get { return this.setdown; }
            set { this.setdown = value; }
        }

        public bool IsSetdownVertical {
            get { return this.isSetdownVertical; }
            set { this.isSetdownVertical = value; }
        }

        public bool IsRetainEar {
            get { return this.isRetainEar; }
            set { this.isRetainEar = value; }
        }

        public SpacingMethod SpacingMethod {
            get { return this.spacingMethod; }
            set { this.spacingMethod = value; }
        }

        public float VerticalStudSpacing {
            get { return this.verticalStudSpacing; }
            set { this.verticalStudSpacing = value; }
        }

        public float MinStudLength {
            get { return this.minStudLength; }
            set { this.minStudLength = value; }
        }

        public SheathArea SheathArea {
            get { return this.sheathArea; }
            set { this.sheathArea = value; }
        }

        public int SheathPlys {
            get { return this.sheathPlys; }
            set { this.sheathPlys = value; }
        }

        public IMaterial SheathMaterial {
            get { return this.sheathMaterial; }
            set { this.sheathMaterial = value; }
        }

        #endregion

        #region IHipInfillOverframe Implementation

        /// <summary>
        /// The interface names differ from the public properties here: OverframeSetdown reads
        /// setdown, and HipOverframeType reads hipInfillOverframeType.
        /// </summary>
        float IHipInfillOverframe.OverframeSetdown {
            get { return this.setdown; }
        }

        bool IHipInfillOverframe.IsSetdownVertical {
            get { return this.isSetdownVertical; }
        }

        OverframeType IHipInfillOverframe.HipOverframeType {
            get { return this.hipInfillOverframeType; }
        }

        bool IHipInfillOverframe.IsRetainEar {
            get { return this.isRetainEar; }
        }

        SpacingMethod IHipInfillOverframe.SpacingMethod {
            get { return this.spacingMethod; }
        }

        float IHipInfillOverframe.VerticalStudSpacing {
            get { return this.verticalStudSpacing; }
        }

        float IHipInfillOverframe.MinStudLength {
            get { return this.minStudLength; }
        }

        SheathArea IHipInfillOverframe.SheathArea {
            get { return this.sheathArea; }
        }

        /// <summary>
        /// Reads through the public property rather than the field; the result is the same because
        /// that getter returns sheathPlys.
        /// </summary>
        int IHipInfillOverframe.SheathPlys {
            get { return SheathPlys; }
        }

        IMaterial IHipInfillOverframe.SheathMaterial {
            get { return this.sheathMaterial; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The defaults describe no overframe: type None, a zero vertical setdown, no retained ear,
        /// stud spacing of 48, a minimum stud length of 8, and one ply of 4x8 sheathing with no
        /// material chosen.
        /// </summary>
        public HipInfillOverframeData() {
            this.hipInfillOverframeType = OverframeType.None;
            this.setdown = 0.0f;
            this.isSetdownVertical = true;
            this.isRetainEar = false;
            this.spacingMethod = SpacingMethod.DesignToEdgeDistance;
            this.verticalStudSpacing = 48.0f;
            this.minStudLength = 8.0f;
            this.sheathArea = SheathArea.Area4x8;
            this.sheathPlys = 1;
            this.sheathMaterial = null;
        }
        /// <summary>
        /// Takes each value from the interface getters, so the argument must not be null.
        /// SheathMaterial is taken as the same reference, not a copy.
        /// </summary>
        public HipInfillOverframeData(IHipInfillOverframe hipInfillOverframeData) {
            this.hipInfillOverframeType = hipInfillOverframeData.HipOverframeType;
            this.setdown = hipInfillOverframeData.OverframeSetdown;
            this.isSetdownVertical = hipInfillOverframeData.IsSetdownVertical;
            this.isRetainEar = hipInfillOverframeData.IsRetainEar;
            this.spacingMethod = hipInfillOverframeData.SpacingMethod;
            this.verticalStudSpacing = hipInfillOverframeData.VerticalStudSpacing;
            this.minStudLength = hipInfillOverframeData.MinStudLength;
            this.sheathArea = hipInfillOverframeData.SheathArea;
            this.sheathPlys = hipInfillOverframeData.SheathPlys;
            this.sheathMaterial = hipInfillOverframeData.SheathMaterial;
        }
        /// <summary>
        /// Deserialization constructor paired with GetObjectData; the field values are filled in by
        /// SerializationHelper.SetFields.
        /// </summary>
        public HipInfillOverframeData(SerializationInfo info, StreamingContext context) {
            SerializationHelper.SetFields(this, info, context);
        }

        #endregion

        #region Methods
        /// <summary>
        /// A null source leaves this instance unchanged. After a copy, both instances hold the same
        /// IMaterial reference for the sheathing.
        /// </summary>
        public void Copy(HipInfillOverframeData from) {
            if (from != null) {
                this.hipInfillOverframeType = from.HipInfillOverframeType;
                this.setdown = from.setdown;
                this.isSetdownVertical = from.IsSetdownVertical;
                this.isRetainEar = from.IsRetainEar;
                this.spacingMethod = from.SpacingMethod;
                this.verticalStudSpacing = from.VerticalStudSpacing;
                this.minStudLength = from.MinStudLength;
                this.sheathArea = from.SheathArea;
                this.sheathPlys = from.SheathPlys;
                this.sheathMaterial = from.SheathMaterial;
            }
        }

        /// <summary>
        /// A null argument counts as the same only when this instance has no overframe: with type
        /// None the result is true, and with any other type it is false. Otherwise every field must
        /// match.
        /// </summary>
        public bool AreSame(HipInfillOverframeData from) {
            if (from == null) {
                if (this.hipInfillOverframeType != OverframeType.None) return false;
                return true;
            }
            if (this.hipInfillOverframeType != from.HipInfillOverframeType) return false;
            // Floats are compared exactly, with no tolerance, so a setdown of 1.5f against 1.5001f
            // counts as a difference.
            if (this.setdown != from.setdown) return false;
            if (this.isSetdownVertical != from.IsSetdownVertical) return false;
            if (this.isRetainEar != from.IsRetainEar) return false;
            if (this.spacingMethod != from.SpacingMethod) return false;
            if (this.verticalStudSpacing != from.VerticalStudSpacing) return false;
            if (this.minStudLength != from.MinStudLength) return false;
            if (this.sheathArea != from.SheathArea) return false;
            if (this.sheathPlys != from.SheathPlys) return false;
            // The materials are compared by reference through the interface type, so two distinct
            // objects that describe the same material are reported as different.
            if (this.sheathMaterial != from.SheathMaterial) return false;
            return true;
        }
        #endregion

        #region ISerializable Members
        /// <summary>
        /// Demands the serialization formatter permission before writing, then hands all field data
        /// to SerializationHelper.GetFieldData.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion
    }
}
