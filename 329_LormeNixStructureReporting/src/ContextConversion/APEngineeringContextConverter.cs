using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Reporting.Interfaces;
using LormeNix.Reporting.ReportEngine.DataContext;
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Structure.Reporting.ContextConversion
{
    ///<summary>
    ///Converter for converting to AP Engineering compatible context items.
    ///</summary>
    public class APEngineeringContextConverter : BaseContextConverter
    {
        #region Private class for creating IAPEngineeringApplicationData

        /// <summary>
        /// Carries the structure id, entity id and job path to the engineering provider for one
        /// entity.
        /// </summary>
        private class APEngineeringFrameItemApplicationData : IAPEngineeringApplicationData
        {
            private readonly Guid? structureID;
            public Guid? StructureID
            {
                get { return structureID; }
            }

            private readonly Guid entityID = Guid.Empty;
            public Guid EntityID
            {
                get { return entityID; }
            }

            private readonly String mmdlPath = String.Empty;
            public String MMDLPath
            {
                get { return mmdlPath; }
            }

            private APEngineeringFrameItemApplicationData()
            {
            }

            public APEngineeringFrameItemApplicationData(Guid? structID, Guid itemID, String mmdlPath)
            {
                this.entityID = itemID;
                this.structureID = structID;
                this.mmdlPath = mmdlPath;
            }

        }
        #endregion
        #region Private Data

        /// <summary>
        /// Matched against the destination data provider, so it must equal that provider's full
        /// type name.
        /// </summary>
        private const String apEngTypeName = @"LormeNix.Reporting.APOutputDataProvider.EngineeringContextManager";

        #endregion

        /// <summary>
        /// A way to get the name of the data provider this converter should be used for.
        /// </summary>
        protected override string DestiniationProvider
        {
            get { return apEngTypeName; }
        }

        MultiMap<DataContextType, DataContextType> equivalenceMap;
        /// <summary>
        /// Creates a map of the types Framing can convert to the types ap eng can take.
        /// </summary>
        protected override MultiMap<DataContextType, DataContextType> EquivalenceMap
        {
            get
            {
                // The map is built lazily on first access and then reused.
                if (null == equivalenceMap)
                {
                    equivalenceMap = new MultiMap<DataContextType, DataContextType>();
                    // Only WoodWall, Member and Truss map directly, each to the same type.
                    equivalenceMap.Add(DataContextType.WoodWall, DataContextType.WoodWall);
                    equivalenceMap.Add(DataContextType.Member, DataContextType.Member);
                    equivalenceMap.Add(DataContextType.Truss, DataContextType.Truss);
                }
                return equivalenceMap;
            }
        }

        /// <summary>
        /// a way to handle items that need special converting based on specific rules.
        /// </summary>
        protected override bool CanComplexConvert(DataContextType originalContextType, List<DataContextType> potentialTypes, out DataContextType typeToUse)
        {
            // A WoodWall may instead be sent as Member. Every other type tries NoneObject, and the
            // conversion fails unless the chosen type is among potentialTypes.
            if (originalContextType == DataContextType.WoodWall)
            {
                // Since woodwalls are really a type of memberparent, we send convert to that.
                typeToUse = DataContextType.Member;
            }
            else
            {
                typeToUse = DataContextType.NoneObject;
            }
            return (potentialTypes.Contains(typeToUse));
        }

        /// <summary>
        /// A hook to insert the external application specific information into the context types.
        /// </summary>
        /// <returns>the new object, null if conversion does not make sense</returns>
        protected override object GetExternalDataProviderSpecificData(object objToConvey)
        {
            if (objToConvey is IEntity)
            {
                var ent = objToConvey as IEntity;
                // ContainingJob is dereferenced without a null check. The job's FullPath becomes
                // the MMDL path.
                return new APEngineeringFrameItemApplicationData(ent.ContainingJob.StructureId, ent.ID, ent.ContainingJob.FullPath);
            }
            // Returns null for non-entities, which the summary above says means conversion does
            // not make sense.
            return null;
        }
    }
}
