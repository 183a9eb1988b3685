namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The type of action taken.
    /// </summary>
    public enum ActionType
        : byte
    {
        /// <summary>
        /// No Action.
        /// </summary>
        None,

        /// <summary>
        /// Recost.
        /// </summary>
        Recost,

        /// <summary>
        /// Report.
        /// </summary>
        Report,

        /// <summary>
        /// External.
        /// </summary>
        External,

        /// <summary>
        /// CommunicateWithProduction.
        /// </summary>
        CommunicateWithProduction,

        /// <summary>
        /// Notify users.
        /// </summary>
        NotifyUsers,
        // A trigger's action that hands the data to the third-party Agility provider (part 135), appended.
        Agility
    }
}
