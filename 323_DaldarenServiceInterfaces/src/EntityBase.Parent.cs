using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    // Read through the drawing contract by the views and the dimension containers (parts 020, 196);
    // every entity that draws has it from the entities' base.
    public partial interface IDraw
    {
        ViewType ViewsNotValidForDrawing { get; }
    }
}
