using LormeNix.Infrastructure.Resources.Strings;

namespace Lormenix.Design.Resources
{
    /// <summary>
    /// Factory class to instantiate a MemberDesignStrings resource object.
    /// </summary>
    public class MemberDesignStringFactory : StringFactory
    {
        /// <summary>
        /// CreatForm the strings resource object.
        /// </summary>
        public override AliasedStrings GetStrings()
        {
            // Do not forget to set these aliased objects to empty is this is a primary string resource.
            MemberDesignStrings[] aliasedResources = new MemberDesignStrings[] {};
            // Both alias arrays stay empty for a primary string resource, as the note above
            // requires.
            MemberDesignStrings[] tempOldAliases = new MemberDesignStrings[] {};
            // The last argument names the resource set these strings load from; changing it points
            // the factory at a different resource.
            return new AliasedStrings<MemberDesignStrings>(aliasedResources, tempOldAliases, "DesignInterface.Resources.MemberDesignStrings");
        }
    }
}
