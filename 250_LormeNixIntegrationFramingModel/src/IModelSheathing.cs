namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Model item of a sheathing layout (Management imports its pieces into the structure, part
    /// 182).
    /// </summary>
    public interface IModelSheathing : IModelEntityItem
    {
    }
}
