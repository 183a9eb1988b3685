// The line ids of the CAD tools' entities (written from part 193's callers; 328's map puts
// Daldaren.Entity.CADToolID in ServiceInterfaces).
namespace Daldaren.Entity
{
    public enum CADToolID
    {
        Prism,
    }
}
