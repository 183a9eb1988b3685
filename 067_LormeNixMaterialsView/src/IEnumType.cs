/*
 * Contract exposing a Name and an ItemDisplayString as read-only strings.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.View
{
    public interface IEnumType
    {
        string Name { get; }
        string ItemDisplayString { get; }
    }
}
