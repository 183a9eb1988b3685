/*
 * Holds per-hanger working state: identity, supported member ids, application type flags, stock
 * and product filters, a material, dimension data and a usage-check status. Read-only helpers
 * derive values from the stored fields. IsVirtual and IsCustom test bits of the application type.
 * The size and flange properties forward to the dimension data, falling back to 0 or
 * FlangeType.None when it is null. Each IsUsableBy property reports whether one failure flag is
 * absent from the usage status.
 */
using System;
using System.Collections.Generic;
using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.MaterialManagement.BusinessInterfaces;


namespace LormeNix.ConnectionDesign.Engine
{
    /// <summary>
    /// This class is used to store properties of SystemFixings that are used internally by YieldDesignEngine
    /// </summary>
    internal class HangerAttributeData
    {
        internal Guid HangerId { get; set; } = Guid.Empty;
        internal string Name { get; set; } = string.Empty;
        internal List<Guid> SupportedMembers { get; set; } = new List<Guid>();
        internal HangerApplicationType HangerApplicationType { get; set; }
        internal bool InStock { get; set; } = true;
        /// <summary>
        /// This is a bit test, so it is true whenever the Virtual bit is set, whatever other bits
        /// are present. For example, a type of Virtual combined with Custom makes both IsVirtual
        /// and IsCustom true.
        /// </summary>
        internal bool IsVirtual { get { return ((HangerApplicationType & HangerApplicationType.Virtual) == HangerApplicationType.Virtual); } }
        internal bool IsCustom { get { return ((HangerApplicationType & HangerApplicationType.Custom) == HangerApplicationType.Custom); } }

        public string SolutionNotes { get; set; }

        internal Guid ProductTypeID { get; set; } = Guid.Empty;

        /// <summary>
        /// The status starts at Passed. Every IsUsableBy property reads this single field, so a
        /// status combining several failure flags turns each matching property false at once.
        /// </summary>
        private ProductUsageCheckStatus _productUsageStatus = ProductUsageCheckStatus.Passed;

        internal ProductUsageCheckStatus ProductUsageStatus
        {
            get { return _productUsageStatus; }
            set { _productUsageStatus = value; }
        }

        public Mount Mount { get; set; }
        internal bool IsFactoryFitted { get; set; } = false;
        internal bool IsFastenerOnly { get; set; } = false;
        internal bool IsSpecifiedByOthers { get; set; } = false;
        public string Series { get; set; } = string.Empty;
        public ConnectorProductFilterType ProductType { get; set; } = ConnectorProductFilterType.None;

        private HangerDimensionData _hangerDimensionData = new HangerDimensionData();

        /// <summary>
        /// The setter accepts null. Every dimension-based property below checks for that before
        /// reading.
        /// </summary>
        public HangerDimensionData HangerDimensionData
        {
            get { return _hangerDimensionData; }
            set { _hangerDimensionData = value; }
        }

        public IMaterial Material { get; set; }

        internal float OverallWidth
        {
            get
            {
                // A missing dimension object reads as zero width. Callers cannot tell that apart
                // from a real zero-size hanger.
                if (_hangerDimensionData == null)
                {
                    return 0f;
                }
                return _hangerDimensionData.OverallWidth;
            }
        }

        internal float OverallHeight
        {
            get
            {
                if (_hangerDimensionData == null)
                {
                    return 0f;
                }
                return _hangerDimensionData.OverallHeight;
            }
        }

        internal float OverallDepth
        {
            get
            {
                if (_hangerDimensionData == null)
                {
                    return 0f;
                }
                return _hangerDimensionData.OverallDepth;
            }
        }

        internal FlangeType LeftFlangeType
        {
            get
            {
                if (_hangerDimensionData == null)
                {
                    // A missing dimension object reads as no flange rather than failing.
                    return FlangeType.None;
                }
                return _hangerDimensionData.LeftFlangeType;
            }
        }

        internal FlangeType RightFlangeType
        {
            get
            {
                if (_hangerDimensionData == null)
                {
                    return FlangeType.None;
                }
                return _hangerDimensionData.RightFlangeType;
            }
        }

        internal float LeftFlangeWidth
        {
            get
            {
                if (_hangerDimensionData == null)
                {
                    return 0f;
                }
                return _hangerDimensionData.LeftFlangeWidth;
            }
        }

        internal float RightFlangeWidth
        {
            get
            {
                if (_hangerDimensionData == null)
                {
                    return 0f;
                }
                return _hangerDimensionData.RightFlangeWidth;
            }
        }

        internal bool IsUsableByEntityType
        {
            get
            {
                // HasFlag is true only when all bits of the given flag are set. So this property
                // turns false exactly when that failure is recorded, regardless of any other
                // failures also present.
                return !_productUsageStatus.HasFlag(ProductUsageCheckStatus.FailUsableByEntityType);
            }
        }
        internal bool IsUsableByMaxSpan
        {
            get
            {
                return !_productUsageStatus.HasFlag(ProductUsageCheckStatus.FailUsableByMaxSpan);
            }
        }
        internal bool IsUsableByMaxReaction
        {
            get
            {
                return !_productUsageStatus.HasFlag(ProductUsageCheckStatus.FailUsableByMaxReaction);
            }
        }
        internal bool IsUsableBySupportsTopChord
        {
            get
            {
                return !_productUsageStatus.HasFlag(ProductUsageCheckStatus.FailUsableBySupportsTopChord);
            }
        }
        internal bool IsUsableBySupportsBottomChord
        {
            get
            {
                return !_productUsageStatus.HasFlag(ProductUsageCheckStatus.FailUsableBySupportsBottomChord);
            }
        }
        /// <summary>
        /// This follows the same pattern as the checks above: the result is the inverse of one
        /// failure flag in the shared status field.
        /// </summary>
        internal bool IsUsableBySupportsNormalHeel
        {
            get
            {
                return !_productUsageStatus.HasFlag(ProductUsageCheckStatus.FailUsableBySupportsNormalHeel);
            }
        }
    }

}
