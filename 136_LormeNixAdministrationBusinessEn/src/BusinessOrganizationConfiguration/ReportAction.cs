namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    /// <summary>
    /// Represents the param that a user can provide when creating a
    /// new <see cref="ReportAction"/> configurations.
    /// </summary>
    public class ReportAction : ActionConfiguration
    {
        #region Fields

        private System.Guid _outputSchemesId;
        private string _outputSchemeName;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the Output Schemes Id.
        /// </summary>
        public System.Guid OutputSchemesId
        {
            get
            {
                return _outputSchemesId;
            }
            set
            {
                // Set receives the property name so that change notification is raised under
                // "OutputSchemesId".
                this.Set(ref _outputSchemesId, value, "OutputSchemesId");
            }
        }

        /// <summary>
        /// Gets or sets the Output Scheme name.
        /// </summary>
        public string OutputSchemeName
        {
            get
            {
                return _outputSchemeName;
            }
            set
            {
                this.Set(ref _outputSchemeName, value, "OutputSchemeName");
            }
        }

        /// <summary>
        /// Gets or sets the Output Scheme image.
        /// </summary>
        public byte[] OutputSchemeImage
        {
            get
            {
                return _outputSchemeImage;
            }
            set
            {
                // The array reference is stored as given. Callers that later change its bytes also
                // change this action's image.
                this.Set(ref _outputSchemeImage, value, "OutputSchemeImage");
            }
        }
        private byte[] _outputSchemeImage;
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportAction"/> class.
        /// </summary>
        public ReportAction()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportAction"/> class.
        /// </summary>
        /// <param name="triggerConfiguration_Id">
        /// The trigger configuration_ id.
        /// </param>
        /// <param name="outputSchemesId">
        /// The output schemes id.
        /// </param>
        public ReportAction(long triggerConfiguration_Id, System.Guid outputSchemesId)
        {
            // This is stored through the inherited property, while the scheme id is written
            // straight to the field, so only the base class sees the trigger id assignment.
            this.TriggerConfigurationDatabaseId = triggerConfiguration_Id;
            _outputSchemesId = outputSchemesId;
        }

        #endregion Constructor

        #region ActionConfiguration Overrides

        /// <summary>
        /// Creates a shallow copy of the given action.
        /// </summary>
        /// <returns>
        /// The action.
        /// </returns>
        public override ActionConfiguration Copy()
        {
            // The trigger database id is not carried into the copy; only the output scheme values
            // are. The image array is shared with the source, not duplicated.
            return new ReportAction
                       {
                           OutputSchemesId = this.OutputSchemesId, 
                           OutputSchemeName = this.OutputSchemeName, 
                           OutputSchemeImage = this.OutputSchemeImage
                       };
        }
        #endregion ActionConfiguration Overrides
    }
}
