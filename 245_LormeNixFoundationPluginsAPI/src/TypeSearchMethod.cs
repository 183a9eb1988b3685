/*
 * Tags how a TypeSearchQuery was built: FindByName by SearchByTypeName, FindByInheritance by
 * SearchByInheritance; neither factory uses None.
 */
using System.Diagnostics.CodeAnalysis;
namespace LormeNix.Foundation.PluginsAPI {
  internal enum TypeSearchMethod {
    [SuppressMessage(Constants.SA_SUPPRESS, CommonRules.EnumWordingRule)]
    None,

    [SuppressMessage(Constants.SA_SUPPRESS, CommonRules.EnumWordingRule)]
    FindByName,

    [SuppressMessage(Constants.SA_SUPPRESS, CommonRules.EnumWordingRule)]
    FindByInheritance,
  }
}
