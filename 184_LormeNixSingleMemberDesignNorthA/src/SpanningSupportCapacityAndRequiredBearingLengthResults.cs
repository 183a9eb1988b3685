namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    /// <summary>
    /// Holds the results of a spanning support capacity and required bearing length check.
    /// </summary>
    internal class SpanningSupportCapacityAndRequiredBearingLengthResults
    {
        /// <summary>
        /// The stored values cannot change after construction; the reported forces may differ from
        /// the control and design forces used in the check.
        /// </summary>
        private readonly bool designPassed;
        private readonly float controlForce;
        private readonly float reportControlForce;
        private readonly float designForce;
        private readonly float reportDesignForce;
        private readonly float brgLengthRequired;
        private readonly float supportStrengthForce;

        /// <summary>
        /// Initializes a new instance with separate reported forces.
        /// </summary>
        public SpanningSupportCapacityAndRequiredBearingLengthResults(bool designPassed, float controlForce, float designForce,
            float brgLengthRequired, float supportStrengthForce, float reportControlForce, float reportDesignForce)
        {
            this.designPassed = designPassed;
            this.controlForce = controlForce;
            this.designForce = designForce;
            this.brgLengthRequired = brgLengthRequired;
            this.supportStrengthForce = supportStrengthForce;
            this.reportControlForce = reportControlForce;
            this.reportDesignForce = reportDesignForce;
        }

        /// <summary>
        /// Initializes a new instance whose reported forces equal the control and design forces.
        /// </summary>
        public SpanningSupportCapacityAndRequiredBearingLengthResults(bool designPassed, float controlForce, float designForce,
            float brgLengthRequired, float supportStrengthForce)
            : this(designPassed, controlForce, designForce, brgLengthRequired, supportStrengthForce, controlForce, designForce)
        {
        }

        /// <summary>
        /// Gets whether the design passed.
        /// </summary>
        public bool DesignPassed
        {
            get { return this.designPassed; }
        }

        /// <summary>
        /// Gets the control force.
        /// </summary>
        public float ControlForce
        {
            get { return this.controlForce; }
        }

        /// <summary>
        /// Gets the design force.
        /// </summary>
        public float DesignForce
        {
            get { return this.designForce; }
        }

        /// <summary>
        /// Gets the required bearing length.
        /// </summary>
        public float BrgLengthRequired
        {
            get { return this.brgLengthRequired; }
        }

        /// <summary>
        /// Gets the support strength force.
        /// </summary>
        public float SupportStrengthForce
        {
            get { return this.supportStrengthForce; }
        }

        /// <summary>
        /// Gets the reported control force.
        /// </summary>
        public float ReportControlForce
        {
            // Equal to ControlForce unless the constructor with seven arguments was used.
            get { return this.reportControlForce; }
        }

        /// <summary>
        /// Gets the reported design force.
        /// </summary>
        public float ReportDesignForce
        {
            // Equal to DesignForce unless the constructor with seven arguments was used.
            get { return this.reportDesignForce; }
        }
    }
}
