/*
 * Supplies the PropertyStrings string set, built from two empty arrays and keyed by the enum's
 * full type name.
 */
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.DisplayProperties {
    public class DisplayPropertyStringFactory : StringFactory {
        public override AliasedStrings GetStrings() {
            return new AliasedStrings<PropertyStrings>(new PropertyStrings[0], new PropertyStrings[0], typeof( PropertyStrings ).FullName);
        }
    }
}
