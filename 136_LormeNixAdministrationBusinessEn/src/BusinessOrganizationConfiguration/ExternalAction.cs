using System;
using LormeNix.ManagementApp.Interfaces.Production;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    /// <summary>
    /// Action that names an assembly file and an action id, together with the type of data it
    /// exports.
    /// </summary>
    public class ExternalAction : ActionConfiguration
    {
        #region Fields
        private Guid _actionId;
        private string _assemblyFile;
        private ExportDataType _exportDataType;
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ExternalAction()
            : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ExternalAction(long triggerConfiguration_Id, string assemblyFile, Guid actionId, ExportDataType exportDataType)
            : this()
        {
            // Sets the database id of the trigger configuration this action belongs to, which is
            // stored by the base class.
            TriggerConfigurationDatabaseId = triggerConfiguration_Id;
            _assemblyFile = assemblyFile;
            _actionId = actionId;
            _exportDataType = exportDataType;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the ActionId for the Action.
        /// </summary>
        public Guid ActionId
        {
            get
            {
                return _actionId;
            }
            set
            {
                Set(ref _actionId, value, "ActionId");
            }
        }

        /// <summary>
        /// Gets or sets the AssemblyFile for the Action.
        /// </summary>
        public string AssemblyFile
        {
            get
            {
                return _assemblyFile;
            }
            set
            {
                Set(ref _assemblyFile, value,"AssemblyFile");
            }
        }

        /// <summary>
        /// Gets or sets the ExportDataType for the Action.
        /// </summary>
        public ExportDataType ExportDataType
        {
            get
            {
                return _exportDataType;
            }
            set
            {
                Set(ref _exportDataType, value, "ExportDataType");
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Used to create an object of the same derived type.
        /// </summary>
        /// <returns>A new Action of the same derived type.</returns>
        public override ActionConfiguration Copy()
        {
            // TriggerConfigurationDatabaseId is not copied, so the copy belongs to no trigger
            // configuration until one is assigned.
            ExternalAction copiedAction = new ExternalAction()
            {
                ActionId = this.ActionId,
                AssemblyFile = this.AssemblyFile,
                ExportDataType = this.ExportDataType
            };
            return copiedAction;
        }
        #endregion
    }
}
