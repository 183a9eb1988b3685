using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The manager controller of numbering systems (a configuration block's reference numbering).
    /// </summary>
    public partial class NumberingSystemManagerBC : RootEntityManagerBC<NumberingSystem, NumberingSystemManagerBC>, INumberingSystemManagerBC
    {
        protected override bool Realize(NumberingSystem entity)
        {
            return true;
        }
    }
}
