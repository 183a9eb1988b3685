using Daldaren.Geometry;
using Daldaren.ConstructionXML.WallData;


namespace Daldaren.Entity
{

}
