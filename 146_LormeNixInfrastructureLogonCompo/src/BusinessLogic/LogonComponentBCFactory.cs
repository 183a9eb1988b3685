using LormeNix.Infrastructure.BC;

namespace LormeNix.Infrastructure.LogonComponent.BusinessLogic
{
    /// <summary>
    /// BC for <c>Logon Component</c>
    /// </summary>
    public class LogonComponentBCFactory : BaseBCFactory
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public LogonComponentBCFactory()
        { }

        #endregion
    }
}
