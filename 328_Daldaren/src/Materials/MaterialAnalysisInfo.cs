/*
 * Holds a material's design analysis setting: how thickness and depth are designed (any, fixed or
 * up to a maximum), the two maximums, whether species and grade are fixed, and whether the member
 * is flat. Instances are immutable. Each factory either builds a fresh object or, for New(src),
 * takes src itself, then interns it in a static FlyweightPool that compares by SameContents. A
 * fresh object is defaulted, read from a suite fixity or lumber setting definition, or copied from
 * an existing one with a single field changed. Serialization is delegated to SerializeHelper.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Persistence.Utilities;
using Daldaren.SuiteHelpers;

namespace Daldaren.Materials
{
    [Serializable]
    [FlyweightApproved]
    public class MaterialAnalysisInfo : IPersist, ISerializable, ISpecializedUndoRedoMemento
    {
        private class FlyweightComparer : IEqualityComparer<MaterialAnalysisInfo>
        {
            public bool Equals(MaterialAnalysisInfo p1, MaterialAnalysisInfo p2)
            {
                return p1.SameContents(p2);
            }
            public int GetHashCode(MaterialAnalysisInfo otp)
            {
                // The hash leaves out both maximums because SameContents compares them within a
                // tolerance. Values that count as equal may differ slightly and would otherwise
                // hash apart.
                return otp.ThicknessDesignType.GetHashCode() ^ otp.DepthDesignType.GetHashCode() ^
                    otp.FixSpecies.GetHashCode() ^ otp.FixGrade.GetHashCode() ^ otp.IsFlat.GetHashCode();
            }
        }
        private static FlyweightPool<MaterialAnalysisInfo> pool = new FlyweightPool<MaterialAnalysisInfo>(new FlyweightComparer(), false);

        /// <summary>
        /// Any is the enum's zero value, so an unassigned DesignType field holds it.
        /// </summary>
        public enum DesignType { Any, Fix, Max }

        public static MaterialAnalysisInfo New()
        {
            return Intern(new MaterialAnalysisInfo());
        }
        /// <summary>
        /// Interns src itself rather than a copy.
        /// </summary>
        public static MaterialAnalysisInfo New(MaterialAnalysisInfo src)
        {
            return Intern(src);
        }
        public static MaterialAnalysisInfo New(SuiteFixityDefinition fixity)
        {
            return Intern(new MaterialAnalysisInfo(fixity));
        }
        public static MaterialAnalysisInfo New(SuiteMemberLumberSettingDefinition externalLumberSettingDef)
        {
            return Intern(new MaterialAnalysisInfo(externalLumberSettingDef));
        }
        /// <summary>
        /// Each New_ factory copies every field from src except the one it names, then interns the
        /// result; src is left unchanged.
        /// </summary>
        public static MaterialAnalysisInfo New_ThicknessDesignType(MaterialAnalysisInfo src, DesignType thicknessDesignType)
        {
            return Intern(new MaterialAnalysisInfo(thicknessDesignType, src.DepthDesignType, src.MaxThickness, src.MaxDepth, src.FixSpecies, src.FixGrade, src.IsFlat));
        }
        public static MaterialAnalysisInfo New_DepthDesignType(MaterialAnalysisInfo src, DesignType depthDesignType)
        {
            return Intern(new MaterialAnalysisInfo(src.ThicknessDesignType, depthDesignType, src.MaxThickness, src.MaxDepth, src.FixSpecies, src.FixGrade, src.IsFlat));
        }
        public static MaterialAnalysisInfo New_MaxThickness(MaterialAnalysisInfo src, float maxThickness)
        {
            return Intern(new MaterialAnalysisInfo(src.ThicknessDesignType, src.DepthDesignType, maxThickness, src.MaxDepth, src.FixSpecies, src.FixGrade, src.IsFlat));
        }
        public static MaterialAnalysisInfo New_MaxDepth(MaterialAnalysisInfo src, float maxDepth)
        {
            return Intern(new MaterialAnalysisInfo(src.ThicknessDesignType, src.DepthDesignType, src.MaxThickness, maxDepth, src.FixSpecies, src.FixGrade, src.IsFlat));
        }
        public static MaterialAnalysisInfo New_FixSpecies(MaterialAnalysisInfo src, bool fixSpecies)
        {
            return Intern(new MaterialAnalysisInfo(src.ThicknessDesignType, src.DepthDesignType, src.MaxThickness, src.MaxDepth, fixSpecies, src.FixGrade, src.IsFlat));
        }
        public static MaterialAnalysisInfo New_FixGrade(MaterialAnalysisInfo src, bool fixGrade)
        {
            return Intern(new MaterialAnalysisInfo(src.ThicknessDesignType, src.DepthDesignType, src.MaxThickness, src.MaxDepth, src.FixSpecies, fixGrade, src.IsFlat));
        }
        public static MaterialAnalysisInfo New_IsFlat(MaterialAnalysisInfo src, bool isFlat)
        {
            return Intern(new MaterialAnalysisInfo(src.ThicknessDesignType, src.DepthDesignType, src.MaxThickness, src.MaxDepth, src.FixSpecies, src.FixGrade, isFlat));
        }

        public static MaterialAnalysisInfo Intern(MaterialAnalysisInfo src)
        {
            if (src == null) return null;
            return pool.Intern(src);
        }

        private readonly DesignType _thicknessDesignType;
        private readonly DesignType _depthDesignType;

        private readonly float _maxThickness;
        private readonly float _maxDepth;

        private readonly bool _fixSpecies;
        private readonly bool _fixGrade;
        private readonly bool _isFlat;

        public DesignType ThicknessDesignType { get { return _thicknessDesignType; } }
        public DesignType DepthDesignType { get { return _depthDesignType; } }
        public float MaxThickness { get { return _maxThickness; } }
        public float MaxDepth { get { return _maxDepth; } }
        public bool FixSpecies { get { return _fixSpecies; } }
        public bool FixGrade { get { return _fixGrade; } }
        public bool IsFlat { get { return _isFlat; } }


        /// <summary>
        /// The default design is Fix for both thickness and depth. The lumber-setting constructor
        /// leaves Any instead when it has no fixity.
        /// </summary>
        private MaterialAnalysisInfo()
        {
            _thicknessDesignType = DesignType.Fix;
            _depthDesignType = DesignType.Fix;
            _maxThickness = 0F;
            _maxDepth = 0F;
            _fixSpecies = false;
            _fixGrade = false;
            _isFlat = false;
        }

        private MaterialAnalysisInfo(MaterialAnalysisInfo analysisInfo)
        {
            _thicknessDesignType = analysisInfo._thicknessDesignType;
            _depthDesignType = analysisInfo._depthDesignType;
            _maxThickness = analysisInfo._maxThickness;
            _maxDepth = analysisInfo._maxDepth;
            _fixSpecies = analysisInfo._fixSpecies;
            _fixGrade = analysisInfo._fixGrade;
            _isFlat = analysisInfo._isFlat;
        }

        private MaterialAnalysisInfo(DesignType thicknessDesignType, DesignType depthDesignType, float maxThickness, float maxDepth, bool fixSpecies, bool fixGrade, bool isFlat)
        {
            _thicknessDesignType = thicknessDesignType;
            _depthDesignType = depthDesignType;
            _maxThickness = maxThickness;
            _maxDepth = maxDepth;
            _fixSpecies = fixSpecies;
            _fixGrade = fixGrade;
            _isFlat = isFlat;
        }

        private MaterialAnalysisInfo(SuiteFixityDefinition fixity)
        {
            // Suite distances are converted to internal units with the default units factory.
            _maxThickness = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceFromSuite(fixity.MaxThickness);
            _maxDepth = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceFromSuite(fixity.MaxDepth);
            _thicknessDesignType = GetThicknessDesignType(fixity);
            _depthDesignType = GetDepthDesignType(fixity);
            _fixSpecies = fixity.IsFixSpecies;
            _fixGrade = fixity.IsFixGrade;
            _isFlat = fixity.IsFlat;
        }

        private MaterialAnalysisInfo(SuiteMemberLumberSettingDefinition externalLumberSettingDef)
        {
            // With no fixity definition, every field except the flat flag keeps its zero value:
            // Any for both design types, 0 for the maximums and false for the species and grade
            // flags.
            SuiteFixityDefinition fd = externalLumberSettingDef.FixityDef;
            if (fd != null)
            {
                _thicknessDesignType = GetThicknessDesignType(fd);
                _depthDesignType = GetDepthDesignType(fd);
                // These maximums are converted to internal units as in the fixity-only constructor.
                _maxThickness = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceFromSuite(fd.MaxThickness);
                _maxDepth = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceFromSuite(fd.MaxDepth);
                _fixSpecies = fd.IsFixSpecies;
                _fixGrade = fd.IsFixGrade;
            }

            // The flat flag comes from the lumber setting's orientation rather than from the
            // fixity's IsFlat, and it is set whether or not a fixity exists.
            _isFlat = externalLumberSettingDef.IsFlatOrientation;
        }

        /// <summary>
        /// Max takes precedence over Fix, and neither flag gives Any, so a fixity with both
        /// IsMaxDepth and IsFixDepth set yields Max. The thickness helper follows the same order.
        /// </summary>
        private static DesignType GetDepthDesignType(SuiteFixityDefinition fixity)
        {
            if (fixity.IsMaxDepth) return DesignType.Max;
            if (fixity.IsFixDepth) return DesignType.Fix;
            return DesignType.Any;
        }
        private static DesignType GetThicknessDesignType(SuiteFixityDefinition fixity)
        {
            if (fixity.IsMaxThickness) return DesignType.Max;
            if (fixity.IsFixThickness) return DesignType.Fix;
            return DesignType.Any;
        }

        /// <summary>
        /// Design types and flags must match exactly. Each maximum must differ by strictly less
        /// than Units.ToleranceDistance, so a difference equal to the tolerance counts as
        /// different. A null argument throws.
        /// </summary>
        public bool SameContents(MaterialAnalysisInfo analysisInfo)
        {
            return _thicknessDesignType == analysisInfo._thicknessDesignType &&
                     _depthDesignType == analysisInfo._depthDesignType &&
                     _fixSpecies == analysisInfo._fixSpecies &&
                     _fixGrade == analysisInfo._fixGrade &&
                     _isFlat == analysisInfo._isFlat &&
                     Math.Abs(_maxThickness - analysisInfo._maxThickness) < Daldaren.Shared.Units.ToleranceDistance &&
                     Math.Abs(_maxDepth - analysisInfo._maxDepth) < Daldaren.Shared.Units.ToleranceDistance;
        }

        #region ISerializable Members

        private MaterialAnalysisInfo(SerializationInfo info, StreamingContext context)
        {
            Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
        }

        #endregion

        #region ISpecializedUndoRedoMemento Members

        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            return UndoRedoMemento.Empty;
        }

        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
        }

        #endregion
    }
}
