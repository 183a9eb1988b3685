/*
 * An immutable fixity value made of a MAT_FIXITY flag set plus minimum and maximum depth and
 * thickness. Private constructors fill it from either Fixity type or from MaterialAnalysisInfo,
 * and the NewInstance overloads that build a new object pass it through Intern, so instances with
 * equal contents can share one pooled object. The pool's comparer uses SameContents over all five
 * fields and an XOR hash of the same fields. Deserialized copies also go back through Intern via
 * IObjectReference.GetRealObject. ToSuiteFixity converts the value back to the truss Fixity type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Permissions;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common.Truss;
using LormeNix.Persistence.Utilities;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.Shared;
using Fixity = LormeNix.MaterialManagement.BusinessEntities.Fixity;

namespace Daldaren.SuiteHelpers
{
    [Serializable, FlyweightApproved]
    public class SuiteFixityDefinition : IObjectReference, ISpecializedUndoRedoMementoSkip
    {
        public MAT_FIXITY FixityEnumValue{ get { return fixityEnumValue; } }
        /// <summary>
        /// This cast to FixityTypes gives the right value only while the numeric values of
        /// FixityTypes and MAT_FIXITY match.
        /// </summary>
        public FixityTypes FixityType { get { return (FixityTypes)fixityEnumValue; } }
        public float MinDepth{ get { return minDepth; } }
        public float MaxDepth { get { return maxDepth; } }
        public float MinThickness { get { return minThickness; } }
        public float MaxThickness { get { return maxThickness; } }

        /// <summary>
        /// Properties that test "!= 0" are true when any bit of the mask is set. Properties that
        /// compare with the mask need every bit set, which differs only for a constant that spans
        /// several bits.
        /// </summary>
        public bool IsFixGrade { get { return (this.FixityEnumValue & MAT_FIXITY.FIX_GRADE) != 0; } }
        public bool IsFixDepth { get { return (this.FixityEnumValue & MAT_FIXITY.FIX_DEPTH) != 0; } }
        public bool IsFixSpecies { get { return (this.FixityEnumValue & MAT_FIXITY.FIX_SPECIES) != 0; } }
        public bool IsFlat { get { return (this.FixityEnumValue & MAT_FIXITY.FIX_FLATWISE) != 0; } }
        public bool IsMinThickness { get { return (this.FixityEnumValue & MAT_FIXITY.MIN_THICKNESS) == MAT_FIXITY.MIN_THICKNESS; } }
        public bool IsMaxThickness { get { return (this.FixityEnumValue & MAT_FIXITY.MAX_THICKNESS) == MAT_FIXITY.MAX_THICKNESS; } }
        public bool IsMaxDepth { get { return (this.FixityEnumValue & MAT_FIXITY.MAX_DEPTH) == MAT_FIXITY.MAX_DEPTH; } }
        public bool IsMinDepth { get { return (this.FixityEnumValue & MAT_FIXITY.MIN_DEPTH) == MAT_FIXITY.MIN_DEPTH; } }
        public bool IsFixTreatment { get { return (this.FixityEnumValue & MAT_FIXITY.FIX_TREATMENT_TYPE) != 0; } }
        public bool IsFixThickness { get { return (this.FixityEnumValue & MAT_FIXITY.FIX_THICKNESS) == MAT_FIXITY.FIX_THICKNESS; } }
        public bool IsFixSize { get { return (this.FixityEnumValue & MAT_FIXITY.FIXED_SIZE) == MAT_FIXITY.FIXED_SIZE ; } }
        public bool IsFixFlatwise { get { return ((this.FixityEnumValue & MAT_FIXITY.FIX_FLATWISE) == MAT_FIXITY.FIX_FLATWISE); } }
        public bool IsFixEdgewise { get { return ((this.FixityEnumValue & MAT_FIXITY.FIX_EDGEWISE) == MAT_FIXITY.FIX_EDGEWISE); } }
        public bool IsFixCondition { get { return (this.FixityEnumValue & MAT_FIXITY.FIX_COND_CLASS) != 0; } }

        /// <summary>
        /// These five readonly fields are set only in the constructors, and they are exactly the
        /// fields that SameContents compares and CalculateHashCode mixes.
        /// </summary>
        readonly MAT_FIXITY fixityEnumValue;
        readonly float minDepth;
        readonly float maxDepth;
        readonly float minThickness;
        readonly float maxThickness;

        /// <summary>
        /// Calls to this method are removed from the build unless DEBUG is defined.
        /// </summary>
        [Conditional("DEBUG")]
        void DEBUG_ValidateIsFlat()
        {
            bool xFlatwise = (this.FixityEnumValue & MAT_FIXITY.FIX_FLATWISE) == MAT_FIXITY.FIX_FLATWISE;
            bool xEdgewise = (this.FixityEnumValue & MAT_FIXITY.FIX_EDGEWISE) == MAT_FIXITY.FIX_EDGEWISE;
        }

        #region STRUCTURE DIFF

        /// <summary>
        /// Uses exact float equality, so two depths that differ only by rounding are different
        /// contents. p1 must not be null.
        /// </summary>
        public bool SameContents(SuiteFixityDefinition p1)
        {
            return (
                this.fixityEnumValue == p1.fixityEnumValue
                && this.maxDepth       == p1.maxDepth
                && this.maxThickness   == p1.maxThickness
                && this.minDepth       == p1.minDepth
                && this.minThickness   == p1.minThickness
            );
        }
        #endregion

        #region FACTORY_METHODS

        /// <summary>
        /// A null argument gives null. Any other argument goes to the shared pool, whose comparer
        /// is FlyweightComparer, and callers must keep the reference that comes back rather than
        /// src.
        /// </summary>
        internal static SuiteFixityDefinition Intern(SuiteFixityDefinition src)
        {
            if (src == null)
            {
                return null;
            }
            return pool.Intern(src);
        }

        /// <summary>
        /// Copies the flags and all four limits unchanged from the business-entity Fixity.
        /// </summary>
        public static SuiteFixityDefinition NewInstance(Fixity src)
        {
            return Intern(new SuiteFixityDefinition(src));
        }

        private SuiteFixityDefinition(Fixity src)
        {
            this.fixityEnumValue = src.FixityEnumValue;
            this.maxDepth = src.MaxDepth;
            this.maxThickness = src.MaxThickness;
            this.minDepth = src.MinDepth;
            this.minThickness = src.MinThickness;
        }


        public static SuiteFixityDefinition NewInstance(LormeNix.Materials.Common.Truss.Fixity src)
        {
            return Intern(new SuiteFixityDefinition(src));
        }

        private SuiteFixityDefinition(LormeNix.Materials.Common.Truss.Fixity src)
        {
            // The truss Fixity's type is cast straight to MAT_FIXITY, which assumes the two enums
            // share numeric values.
            this.fixityEnumValue = (MAT_FIXITY)src.FixityType;
            this.maxDepth = src.MaxDepth;
            this.maxThickness = src.MaxThickness;
            this.minDepth = src.MinDepth;
            this.minThickness = src.MinThickness;
        }


        /// <summary>
        /// Instances have only readonly fields, so the same reference is returned in place of a
        /// copy; it is not passed through Intern again.
        /// </summary>
        public static SuiteFixityDefinition NewInstance(SuiteFixityDefinition src)
        {
            return src;
        }

        public static SuiteFixityDefinition NewInstance(MaterialAnalysisInfo analysisInfo)
        {
            return Intern(new SuiteFixityDefinition(analysisInfo));
        }

        /// <summary>
        /// Starts from default fields: the flags are 0, and minDepth and minThickness stay 0
        /// because nothing here sets them. Only the two maximums are converted with
        /// DistanceToSuite. Because the flags start at 0, each XOR below sets its bit exactly when
        /// the analysis flag is true. Example: FixGrade true, FixSpecies false, depth Max and
        /// thickness Fix give FIX_GRADE | MAX_DEPTH | FIX_THICKNESS.
        /// </summary>
        private SuiteFixityDefinition(MaterialAnalysisInfo analysisInfo)
        {
            this.maxDepth = UnitsFactory.DefaultInstance.DistanceToSuite(analysisInfo.MaxDepth);
            this.maxThickness = UnitsFactory.DefaultInstance.DistanceToSuite(analysisInfo.MaxThickness);

            // clear out the ones that can be toggled by flipping from Edge to Flat
            if (IsFixGrade != analysisInfo.FixGrade)
                this.fixityEnumValue = this.fixityEnumValue ^ MAT_FIXITY.FIX_GRADE;

            if (IsFixSpecies != analysisInfo.FixSpecies)
                this.fixityEnumValue = this.fixityEnumValue ^ MAT_FIXITY.FIX_SPECIES;

            // set Depth & Thickness fixity to Fix or Max, as appropriate
            if (analysisInfo.DepthDesignType == MaterialAnalysisInfo.DesignType.Max)
                this.fixityEnumValue = this.fixityEnumValue | MAT_FIXITY.MAX_DEPTH;
            else if (analysisInfo.DepthDesignType == MaterialAnalysisInfo.DesignType.Fix)
                this.fixityEnumValue = this.fixityEnumValue | MAT_FIXITY.FIX_DEPTH;

            // A design type that is neither Max nor Fix adds no thickness flag, and the same holds
            // for depth above.
            if (analysisInfo.ThicknessDesignType == MaterialAnalysisInfo.DesignType.Max)
                this.fixityEnumValue = this.fixityEnumValue | MAT_FIXITY.MAX_THICKNESS;
            else if (analysisInfo.ThicknessDesignType == MaterialAnalysisInfo.DesignType.Fix)
                this.fixityEnumValue = this.fixityEnumValue | MAT_FIXITY.FIX_THICKNESS;
        }



        #endregion

        public LormeNix.Materials.Common.Truss.Fixity ToSuiteFixity()
        {
            // The Fixity constructor takes both minimums before both maximums, so the argument
            // order differs from the order of the fields.
            LormeNix.Materials.Common.Truss.Fixity fixity = new LormeNix.Materials.Common.Truss.Fixity(this.FixityType,
                                                                                                       this.MinDepth,
                                                                                                       this.MinThickness,
                                                                                                       this.MaxDepth,
                                                                                                       this.MaxThickness);
            return fixity;
        }

        /// <summary>
        /// Equal contents always give equal codes, which keeps the hash consistent with
        /// SameContents. XOR can cancel values out: if minDepth equals maxDepth, their two hashes
        /// give 0 together.
        /// </summary>
        public int CalculateHashCode()
        {
            // hashcode = 0 XOR all fields
            int code = 0;

            code = code ^ fixityEnumValue.GetHashCode();
            code = code ^ maxDepth.GetHashCode();
            code = code ^ maxThickness.GetHashCode();
            code = code ^ minDepth.GetHashCode();
            code = code ^ minThickness.GetHashCode();
            
            return code;
        }

        /// <summary>
        /// The serializer replaces the freshly deserialized object with the one returned here, so a
        /// loaded fixity is merged into the pool.
        /// </summary>
        object IObjectReference.GetRealObject(StreamingContext context)
        {
            return Intern(this);
        }

        #region Comparison

        /// <summary>
        /// One pool shared by all instances; both Intern and GetRealObject go through it.
        /// </summary>
        private static FlyweightPool<SuiteFixityDefinition> pool = new FlyweightPool<SuiteFixityDefinition>(new FlyweightComparer(), false);

        class FlyweightComparer : IEqualityComparer<SuiteFixityDefinition>
        {
            #region IEqualityComparer Members

            public bool Equals(SuiteFixityDefinition p1, SuiteFixityDefinition p2)
            {
                // Delegates to SameContents, so p1 must not be null.
                return p1.SameContents(p2);
            }

            public int GetHashCode(SuiteFixityDefinition p)
            {
                return p.CalculateHashCode();
            }

            #endregion
        }

        #endregion

    }
}
