// SerializationHelper names this namespace in its usings; no type of it is called yet.
namespace LormeNix.Foundation.Utilities.IO
{
}
