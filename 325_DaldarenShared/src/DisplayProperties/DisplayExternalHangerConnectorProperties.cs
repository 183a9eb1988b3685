/*
 * Combines an external connector property set and a hanger symbol property set into one composite
 * grid object. The composite list is built lazily on the first GetProperties call and cleared
 * whenever either part is replaced, so the next read rebuilds it. SetModeledTrussInfo stores the
 * truss, connection, merge flag and design engine that AppearingMerged needs. When several
 * selections are merged, the first sibling groups every sibling's connection by truss, asks the
 * engine's edit-external-connectors command for one shared property set, and gives it to all
 * siblings. Under the SCAN configuration the symbol part is dropped at construction.
 */
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.TrussDesignEngine;
using LormeNix.TrussDesignEngine.Commands;
using Daldaren.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DisplayExternalHangerConnectorProperties : LormeNix.DisplayProperties.CompositeDisplayProperties
    {
        #region Fields
        private IDisplayProperties externalConnectorProperties;
        private DisplayHangerSymbolProperties symbolProperties;

        /// <summary>
        /// These fields are skipped by serialization and come back null or false, so merging does
        /// nothing until SetModeledTrussInfo is called again.
        /// </summary>
        [NonSerialized]
        private IModeledTrussFrame modeledTruss = null;
        [NonSerialized]
        private IExternalConnectionInfo externalConnector = null;
        [NonSerialized]
        private bool fullMerge;
        [NonSerialized]
        private ITrussDesignEngine trussDesignEngine = null;

        #endregion
        private void SetCompositeProperties()
        {
            // Order is connector first, symbol second, and null parts are skipped; with both null
            // the list stays empty and is rebuilt on every GetProperties call.
            this.CompositeProperties.Clear();
            if (this.ExternalConnectorProperties != null)
            {
                this.CompositeProperties.Add(this.ExternalConnectorProperties);
            }
            if (this.SymbolProperties != null)
            {
                this.CompositeProperties.Add(this.SymbolProperties);
            }
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            // Rebuilds lazily because the setters only clear the list.
            if (this.CompositeProperties.Count == 0)
            {
                this.SetCompositeProperties();
            }
            return base.GetProperties();
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            if (this.CompositeProperties.Count == 0)
            {
                this.SetCompositeProperties();
            }
            return base.GetProperties(attributes);
        }

        #region Constructor
        public DisplayExternalHangerConnectorProperties()
        {
        }

        public DisplayExternalHangerConnectorProperties(IDisplayProperties externalProps, DisplayHangerSymbolProperties symbolProps)
        {
            // Removes the DisplayHangerSymbolProperties when a SCAN task is passed
            this.externalConnectorProperties = externalProps;
            // The SCAN check runs only here; the SymbolProperties setter can still assign a symbol
            // set later.
            this.symbolProperties = ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SCAN) ? null: symbolProps;
        }
        #endregion

        #region DisplayProperties
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "External Connection"; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return "External Connection"; }
        }
        #endregion

        [Browsable(false)]
        public IDisplayProperties ExternalConnectorProperties
        {
            get { return this.externalConnectorProperties; }
            set 
			{
				this.externalConnectorProperties = value;
				// Clearing defers the rebuild to the next GetProperties call instead of doing it
				// here.
				this.CompositeProperties.Clear();
            }
        }

        [Browsable(false)]
        public DisplayHangerSymbolProperties SymbolProperties
        {
            get { return this.symbolProperties; }
            set 
			{
				this.symbolProperties = value;
                this.CompositeProperties.Clear();
            }
        }

        #region Required Data
        [Browsable(false)]
        public IModeledTrussFrame ModeledTruss
        {
            get { return this.modeledTruss; }
        }

        [Browsable(false)]
        public IExternalConnectionInfo ExternalConnector
        {
            get { return this.externalConnector; }
        }

        [Browsable(false)]
        public bool FullMerge
        {
            get { return this.fullMerge; }
        }

        [Browsable(false)]
        public ITrussDesignEngine TrussDesignEngine
        {
            get { return this.trussDesignEngine; }
            }

        /// <summary>
        /// Must be called on each sibling before merging; only the first sibling's engine is used,
        /// but every sibling's truss and connection are read.
        /// </summary>
        public void SetModeledTrussInfo(IModeledTrussFrame modeledTruss, IExternalConnectionInfo externalConnector, bool fullMerge, ITrussDesignEngine trussDesignEngine)
        {
            this.modeledTruss = modeledTruss;
            this.externalConnector = externalConnector;
            this.fullMerge = fullMerge;
            this.trussDesignEngine = trussDesignEngine;
        }
        #endregion
        #region Appearing Merged

        public override void AppearingMerged(DisplayPropertiesBase[] mergeSibling)
        {
            // Only the first sibling does the work, so the engine is queried once per merge; an
            // empty array throws here.
            if (this != mergeSibling[0])
            {
                return;
            }


            // Without an engine on the first sibling, no sibling's properties change.
            if (this.trussDesignEngine != null)
            {
                Dictionary<IModeledTrussFrame, List<IExternalConnectionInfo>> siblings = new Dictionary<IModeledTrussFrame, List<IExternalConnectionInfo>>();

                for (int cnt = 0; cnt < mergeSibling.Length; cnt++)
                {
                    // A sibling of another type gives null here, and the next line then throws.
                    DisplayExternalHangerConnectorProperties displayExternalHangerConnectorProperties = mergeSibling[cnt] as DisplayExternalHangerConnectorProperties;

                    List<IExternalConnectionInfo> externalConnectionList;
                    // Groups by truss using the dictionary's key equality. For example, siblings
                    // (T1,c1), (T1,c1), (T2,c2) give {T1:[c1], T2:[c2]}. A null truss key throws.
                    if (siblings.TryGetValue(displayExternalHangerConnectorProperties.ModeledTruss, out externalConnectionList))
                    {
                        bool addConnection = true;

                        // A connection already in the list by Equals is not added again; the loop
                        // still runs to the end.
                        foreach(var v in externalConnectionList)
                        {
                            if (v.Equals(displayExternalHangerConnectorProperties.externalConnector))
                            {
                                addConnection = false;
                            }
                        }

                        if (addConnection)
                        {
                            externalConnectionList.Add(displayExternalHangerConnectorProperties.externalConnector);
                        }
                    }
                    else
                    {
                        externalConnectionList = new List<IExternalConnectionInfo>();
                        externalConnectionList.Add(displayExternalHangerConnectorProperties.externalConnector);
                        siblings.Add(displayExternalHangerConnectorProperties.ModeledTruss, externalConnectionList);
                    }
                }

                IDisplayProperties newProps;

                // Include FullMerge as part of request here.  Don't request siblings if FullMerge = false.
                try
                {
                    // The merge flag comes only from the first sibling.
                    bool fullMerge = (mergeSibling[0] as DisplayExternalHangerConnectorProperties).FullMerge;
                    newProps = trussDesignEngine.GetCommand<EditConnectorsCommand>(TrussDesignEngineCommandIdentifier.EditExternalConnectors).GetDisplayProperties(siblings, fullMerge);
                }
                catch
                {
                    // Any failure, including a missing command, leaves every sibling's existing
                    // connector properties unchanged.
                    newProps = null;
                }

                if (newProps != null)
                {
                    // All siblings receive the same instance, and each setter clears its composite
                    // list, so the next read rebuilds it around the shared set.
                    for (int cnt = 0; cnt < mergeSibling.Length; cnt++)
                    {
                        (mergeSibling[cnt] as DisplayExternalHangerConnectorProperties).ExternalConnectorProperties = newProps;
                    }
                }
            }
        }
        #endregion
    }
}
