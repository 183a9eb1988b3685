// Stand-in for Xbim.Ifc2x3 (xBIM toolkit), which no registry serves: the IFC2x3 element types
// that the IFC import (part 082) tells apart; like xBIM's, they answer to the IFC4 interfaces.
using System.Collections.Generic;
using Xbim.Ifc4.Kernel;
using Xbim.Ifc4.ProductExtension;

namespace Xbim.Ifc2x3.ElectricalDomain
{
    public class IfcElectricHeaterType : IfcElementType
    {
    }
}

namespace Xbim.Ifc2x3.HVACDomain
{
    public class IfcGasTerminalType : IfcElementType
    {
    }
}
