namespace Daldaren.Entity
{
    /// <summary>
    /// Contains base modification id information for each option
    /// </summary>
    public partial class WoodWallOptionState : CommonWallOptionState
    {
        /// <summary>
        /// The state modification events.
        /// </summary>
        public enum WoodWallModificationID
        {
            /// <summary>
            /// The Id for a 'ModifyFoolHoldbackAtStartEvent' state script event.
            /// </summary>
            TopPlateHoldbackStart = 100,

            /// <summary>
            /// The Id for a 'ModifyFoolHoldbackAtEndEvent' state script event.
            /// </summary>
            TopPlateHoldbackEnd = 101,

            /// <summary>
            /// The Id for a 'UpdateSheetingPropertiesEvent' state script event.
            /// </summary>
            SheetProperties = 102
        }
    }
}
