namespace LormeNix.MaterialManagement.BusinessManagers.SecurityLogic
{
    /// <summary>
    /// The materials' security registration: the functional areas whose resource keys
    /// (SecurityLogicAPI.GetResourceKey) the permissions of the materials are filed under.
    /// </summary>
    public sealed class MaterialSecurityRegistrar
    {
        /// <summary>
        /// The functional areas of the materials; the admin shell opens for a privilege in the
        /// user-defined fields area (key "MaterialFunctionalArea_UserDefinedFields").
        /// </summary>
        public enum MaterialFunctionalArea
        {
            UserDefinedFields,
        }
    }
}
