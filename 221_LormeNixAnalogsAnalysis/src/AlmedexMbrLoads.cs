/*
 * Stores four factored loads of a member: normal and tractor values at its start and at its end.
 * They live in an immutable nested value that is replaced whole on every change. The property
 * setters, SetLoads and AddLoads each build a new UnitMemberLoads, while Initialize points at one
 * shared all-zero instance. As a result, copies and clones can share the nested value without a
 * change to one affecting another.
 */
using System;
using LormeNix.Foundation.Units;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
    [Serializable]
    public abstract class AlmedexMbrLoads : ICloneable
    {
        /// <summary>
        /// Immutable holder of the four load values. All fields are readonly and only the private
        /// constructor sets them, so one instance can be referenced by many AlmedexMbrLoads
        /// objects.
        /// </summary>
        [Serializable]
        protected sealed class UnitMemberLoads : ICloneable, ISpecializedUndoRedoMementoSkip
        {
            static UnitMemberLoads defaultInstance;
            private readonly float _startNormal;
            private readonly float _endNormal;
            private readonly float _startTractor;
            private readonly float _endTractor;

            public static UnitMemberLoads NewInstance(float startNormal, float endNormal, float startTractor, float endTractor)
            {
                return new UnitMemberLoads(startNormal, endNormal, startTractor, endTractor);
            }

            /// <summary>
            /// Lazily built all-zero instance, shared by every AlmedexMbrLoads after Initialize. The
            /// null check is unsynchronised.
            /// </summary>
            public static UnitMemberLoads DefaultInstance()
            {
                if (defaultInstance == null)
                    { defaultInstance = new UnitMemberLoads(0.0f, 0.0f, 0.0f, 0.0f); }
                return defaultInstance;
            }

            private UnitMemberLoads(float startNormal, float endNormal, float startTractor, float endTractor)
            {
                _startNormal = startNormal;
                _endNormal = endNormal;
                _startTractor = startTractor;
                _endTractor = endTractor;
            }

            public float FactoredStartNormal { get { return this._startNormal; } }
            public float FactoredEndNormal { get { return this._endNormal; } }
            public float FactoredStartTractor { get { return this._startTractor; } }
            public float FactoredEndTractor { get { return this._endTractor; } }

            /// <summary>
            /// Counts as zero when each of the four values is within ToleranceLoad of zero in
            /// absolute value. A start normal of half the tolerance, for example, still returns
            /// true.
            /// </summary>
            public bool IsDefaultInstance()
            {
                if (Math.Abs(_startNormal) > ToleranceLoad)
                    return false;
                if (Math.Abs(_endNormal) > ToleranceLoad)
                    return false;
                if (Math.Abs(_startTractor) > ToleranceLoad)
                    return false;
                if (Math.Abs(_endTractor) > ToleranceLoad)
                    return false;
                return true;
            }

            /// <summary>
            /// Returns this instead of a copy, since the readonly fields cannot change after
            /// construction.
            /// </summary>
            public object Clone()
            {
                return this;
            }

            /// <summary>
            /// 0.05 pounds per foot, converted by UnitsAPI to the internal line-load unit, so
            /// IsDefaultInstance compares in internal units.
            /// </summary>
            private static float ToleranceLoad = UnitsAPI.ConvertToInternal<LineLoadMeasurementUnit, float>(0.05f, LineLoadMeasurementUnit.PoundsPerFoot);
        }

        private UnitMemberLoads _loads;

        /// <summary>
        /// Each setter keeps the other three values and replaces the whole nested instance through
        /// SetLoads.
        /// </summary>
        public float FactoredStartNormal
        {
            get
            {
                return _loads.FactoredStartNormal;
            }
            set
            {
                SetLoads(value, _loads.FactoredEndNormal, _loads.FactoredStartTractor, _loads.FactoredEndTractor);
            }
        }
        public float FactoredEndNormal
        {
            get
            {
                return _loads.FactoredEndNormal;
            }
            set
            {
                SetLoads(_loads.FactoredStartNormal, value, _loads.FactoredStartTractor, _loads.FactoredEndTractor);
            }
        }
        public float FactoredStartTractor
        {
            get
            {
                return _loads.FactoredStartTractor;
            }
            set
            {
                SetLoads(_loads.FactoredStartNormal, _loads.FactoredEndNormal, value, _loads.FactoredEndTractor);
            }
        }
        public float FactoredEndTractor
        {
            get
            {
                return _loads.FactoredEndTractor;
            }
            set
            {
                SetLoads(_loads.FactoredStartNormal, _loads.FactoredEndNormal, _loads.FactoredStartTractor, value);
            }
        }

        /// <summary>
        /// True when the loads are the shared default object itself, or a separate instance whose
        /// four values are all within tolerance of zero. Equals is the inherited reference check,
        /// as UnitMemberLoads does not override it.
        /// </summary>
        public virtual bool IsDefaultInstance()
        {
            return
                this._loads != null &&
                (
                this._loads.Equals(UnitMemberLoads.DefaultInstance()) ||
                this._loads.IsDefaultInstance()
                );
        }

        public AlmedexMbrLoads()
        {
            this.Initialize();
        }

        public virtual void Initialize()
        {
            this._loads = UnitMemberLoads.DefaultInstance();
        }

        public void SetLoads(float fStartNormal, float fEndNormal, float fStartTractor, float fEndTractor)
        {
            this._loads = UnitMemberLoads.NewInstance(fStartNormal, fEndNormal, fStartTractor, fEndTractor);
        }

        /// <summary>
        /// Adds component by component and stores a new instance. For example, current values (1,
        /// 2, 0, 0) plus (0.5, 0.5, 0, 0) give (1.5, 2.5, 0, 0).
        /// </summary>
        public void AddLoads(float fStartNormal, float fEndNormal, float fStartTractor, float fEndTractor)
        {
            this.SetLoads(this._loads.FactoredStartNormal + fStartNormal,
                this._loads.FactoredEndNormal + fEndNormal,
                this._loads.FactoredStartTractor + fStartTractor,
                this._loads.FactoredEndTractor + fEndTractor);
        }

        /// <summary>
        /// Takes from's nested value by Clone, which returns the same instance. Both objects share
        /// it until one of them sets new loads.
        /// </summary>
        public virtual void Copy(AlmedexMbrLoads from)
        {
            if (from == null || this == from) { return; }

            this._loads = (UnitMemberLoads)from._loads.Clone();
        }

        /// <summary>
        /// The clone starts out sharing the nested value. Later setters on either object replace
        /// only that object's own reference.
        /// </summary>
        public virtual object Clone()
        {
            AlmedexMbrLoads clone = (AlmedexMbrLoads)this.MemberwiseClone();
            clone._loads = (UnitMemberLoads)this._loads.Clone();
            return clone;
        }
    }
}
