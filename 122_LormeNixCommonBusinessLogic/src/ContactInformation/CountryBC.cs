/*
 * Adds nothing to RootEntityBC beyond an empty constructor, so Country handling is inherited.
 */
using LormeNix.Infrastructure.BC;
using LormeNix.Common.BusinessEntities.ContactInformation;

namespace LormeNix.Common.BusinessLogic.ContactInformation
{
    public class CountryBC : RootEntityBC<Country>
    {
        public CountryBC()
        {
        }
    }
}
