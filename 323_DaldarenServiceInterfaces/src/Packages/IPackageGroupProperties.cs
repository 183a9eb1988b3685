using System;

namespace Daldaren.ServiceInterfaces.Packages
{
    /// <summary>
    /// The settings of a truss group made from a package: the package's ID (the framing model
    /// export, part 185, gives the group the package's type).
    /// </summary>
    public interface IPackageGroupProperties : Daldaren.ServiceInterfaces.UniversalTrussGrouping.ITrussGroupProperties
    {
        Guid PackageID { get; }
    }
}
