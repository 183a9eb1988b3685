/*
 * Input methods: None is 0 and the default, Shape is 1 and Detail is 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum InputMethod
    {
        None,
        Shape,
        Detail
    }
}
