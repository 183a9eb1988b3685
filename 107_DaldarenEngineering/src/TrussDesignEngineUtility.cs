namespace Daldaren.Engineering
{
    using System.Collections.Generic;
    using System.Linq;

    using LormeNix.ModeledTruss;
    using LormeNix.TrussDesignEngine;
    using LormeNix.TrussDesignEngine.Commands;

    using Daldaren.ServiceInterfaces;

    /// <summary>
    /// The program's access to the truss design engine: the engine the program loaded (none until
    /// it is handed one), the commands the analysis runs through it, and the reactions of a design.
    /// </summary>
    public static partial class TrussDesignEngineUtility
    {
        private static readonly TrussDesignEngineCommands commands = new TrussDesignEngineCommands();

        public static ITrussDesignEngine Engine { get; set; }

        /// <summary>
        /// Whether the program has loaded an engine.
        /// </summary>
        public static bool EngineExists => Engine != null;

        public static TrussDesignEngineCommands Commands
        {
            get { return commands; }
        }

        /// <summary>
        /// Whether trusses are read and written through the loaded engine's reader-writer: only when
        /// the engine offers one.
        /// </summary>
        public static bool UseTrussDesignEngineReadingAndWriting(out ITrussDesignEngineReaderWriter readerWriter)
        {
            readerWriter = Engine as ITrussDesignEngineReaderWriter;
            return readerWriter != null;
        }

        /// <summary>
        /// The support reactions of a truss's design; none without a design.
        /// </summary>
        public static IEnumerable<ITrussReaction> GetReactionDesignEngineData(IDesignTruss trussDesign)
        {
            return trussDesign == null ? Enumerable.Empty<ITrussReaction>() : trussDesign.TrussReactions() ?? Enumerable.Empty<ITrussReaction>();
        }

        /// <summary>
        /// The profile of a modeled truss: the entity whose member problem it is.
        /// </summary>
        /// <summary>
        /// The inventory list a designed truss's members of the kind choose from: the facility's
        /// list for truss wood members (the kind part 318 asks for), other kinds the facility's
        /// list for generically modeled members. The truss does not narrow it.
        /// </summary>
        public static Daldaren.Materials.ConsiderList GetConsiderList(IDesignTruss designTruss, LormeNix.EntityTypes.EntityTypeMember memberType, LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            var category = memberType == LormeNix.EntityTypes.EntityTypeMember.WoodMember
                ? Daldaren.Materials.MaterialApplicationCategory.Truss
                : Daldaren.Materials.MaterialApplicationCategory.GenericallyModeledMember;
            return Daldaren.Materials.DataMap.GetConsiderLists(facilityAccessor).GetDefault(category);
        }

        /// <summary>
        /// Whether a point can be drawn in a truss's elevation view (part 204's wall truss details
        /// skip the others): a real point no further from the origin, either way, than the
        /// longest line the drawing draws.
        /// </summary>
        public static bool IsWithinValidElevationViewExtents(Daldaren.Geometry.FPoint location)
        {
            if (location == null || float.IsNaN(location.X) || float.IsNaN(location.Y) || float.IsInfinity(location.X) || float.IsInfinity(location.Y))
                return false;
            float limit = Daldaren.Shared.DrawingPrimitives.LinePrimitive3D.MaxInfiniteLineLength;
            return System.Math.Abs(location.X) <= limit && System.Math.Abs(location.Y) <= limit;
        }
    }

    /// <summary>
    /// The engine's commands the analysis runs: null while no engine is loaded or the engine has
    /// no such command.
    /// </summary>
    public class TrussDesignEngineCommands
    {
        public DistributeModeledLoadingCommand LoadDistributionCommand
        {
            get { return Get<DistributeModeledLoadingCommand>(TrussDesignEngineCommandIdentifier.DistributeModeledLoading); }
        }

        public DesignWithModeledLoadingCommand IntegratedDesignCommand
        {
            get { return Get<DesignWithModeledLoadingCommand>(TrussDesignEngineCommandIdentifier.DesignWithModeledLoading); }
        }

        public ValidateModeledLoadingDesignCommand IntegratedValidationCommand
        {
            get { return Get<ValidateModeledLoadingDesignCommand>(TrussDesignEngineCommandIdentifier.ValidateModeledLoadingDesign); }
        }

        /// <summary>
        /// The full rebuild of a truss design (part 088 rebuilds a gap truss it reversed).
        /// </summary>
        public RebuildTrussCommand RebuildTrussCommand
        {
            get { return Get<RebuildTrussCommand>(TrussDesignEngineCommandIdentifier.RebuildTruss); }
        }

        private static T Get<T>(TrussDesignEngineCommandIdentifier commandID) where T : TrussDesignEngineCommand
        {
            ITrussDesignEngine engine = TrussDesignEngineUtility.Engine;
            return engine == null ? null : engine.GetCommand<T>(commandID);
        }
    }
}

namespace Daldaren.Engineering
{
    using System;
    using System.Collections.Generic;

    using LormeNix.ModeledTruss;
    using LormeNix.TrussBase;
    using LormeNix.Foundation.Utilities.Collections;
    using LormeNix.TrussDesignEngine;

    public static class TrussDesignEngineUnpacking
    {
        /// <summary>
        /// Unpacks a truss file's trusses into the job (not a truss library's), adding the trusses
        /// that fail to unpack to the errors already gathered (part 295's import).
        /// </summary>
        public static MultiMap<ITruss, Guid> UnpackTrusses(this ITrussDesignEngine engine, ITrussList list, IModeledTrussContainer job, bool isTrussOnlyJob, ref List<(ITruss, Exception)> erroredTrusses)
        {
            List<(ITruss Truss, Exception Exception)> errors;
            MultiMap<ITruss, Guid> unpacked = engine.UnpackTrusses(list, job, isTrussOnlyJob, false, out errors);
            (erroredTrusses ?? (erroredTrusses = new List<(ITruss, Exception)>())).AddRange(errors);
            return unpacked;
        }
    }
}
