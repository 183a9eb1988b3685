// Part of Daldaren.Security, which no part of the suite holds; written from its callers with only
// the members they use.
namespace Daldaren.Security
{
    /// <summary>
    /// The products a licence can be for; Basic is the product when no other is licensed.
    /// </summary>
    public enum LicensedProduct
    {
        Basic,
        DordatixCascadeSoftware,
        MiveLor,
        Supply,
        Viewer,
    }
}
