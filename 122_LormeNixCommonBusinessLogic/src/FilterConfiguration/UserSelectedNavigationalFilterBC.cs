using LormeNix.Infrastructure.BC;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic.FilterConfiguration
{
    public class UserSelectedNavigationalFilterBC : RootEntityBC<UserSelectedNavigationalFilter>
    {
        public UserSelectedNavigationalFilterBC()
        {
        }

        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            UserSelectedNavigationalFilter newEntity = new UserSelectedNavigationalFilter();
            newEntity.UsersId = parent.Id;
            return newEntity;
        }
    }
}
