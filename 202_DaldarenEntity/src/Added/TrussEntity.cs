using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using LormeNix.ModeledTruss;

// The base of the suite's truss entities, which no part holds: written from its roof truss
// (RoofTrussEntity, this part) and the callers of parts 088, 186 and 207, with only the members called.
namespace Daldaren.Entity
{
    /// <summary>
    /// A truss placed in the model: its three plan lines, its chord planes and ends, and its hoist zones.
    /// </summary>
    [Serializable]
    public abstract partial class TrussEntity : EntityBase, IOptionBase, ISerializable
    {
        private readonly List<IHoistZoneTrussData> hoistZones = new List<IHoistZoneTrussData>();

        public override string EntityName
        {
            get { return Strings.Text(Strings.ID.MM_Text_Truss); }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.MM_Text_Truss); }
        }

        /// <summary>
        /// The truss's first line in plan (the reference line its chords are built from).
        /// </summary>
        public LineSeg tLineA { get; protected set; }

        /// <summary>
        /// The truss's second line in plan, parallel to the first, at the far face of its plies.
        /// </summary>
        public LineSeg tLineB { get; protected set; }

        /// <summary>
        /// The truss's centre line in plan.
        /// </summary>
        public LineSeg tLineC { get; protected set; }

        /// <summary>
        /// The cap truss that sits on this one in its piggyback set, or null.
        /// </summary>
        public ITruss GetPiggybackCapInSet { get; set; }

        /// <summary>
        /// Whether the truss carries a piggyback cap in its set.
        /// </summary>
        public bool IsPiggybackInSet
        {
            get { return GetPiggybackCapInSet != null; }
        }

        public ITrussDesignDataCache DesignDataCache { get; protected set; }

        public string ChangedInOption { get; set; }

        public OptionChangeType ChangeTypeInOption { get; set; }

        /// <summary>
        /// The hoist zones the truss lies in.
        /// </summary>
        public IEnumerable<IHoistZoneTrussData> HoistZones
        {
            get { return hoistZones; }
        }

        /// <summary>
        /// Builds the truss again from its lines, planes and ends; false when it cannot be built.
        /// </summary>
        public abstract bool ReBuildTruss();

        /// <summary>
        /// The lumber of the truss's members as the analyzer names it.
        /// </summary>
        public abstract List<string> GetAnalyzerLumberStrings();

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ID", ID);
            info.AddValue("tLineA", tLineA);
            info.AddValue("tLineB", tLineB);
            info.AddValue("tLineC", tLineC);
        }
    }
}
