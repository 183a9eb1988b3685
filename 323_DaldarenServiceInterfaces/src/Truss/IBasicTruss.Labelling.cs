namespace Daldaren.ServiceInterfaces.Truss
{
    public partial interface IBasicTruss
    {
        /// <summary>The depth of the truss's material as its labels give it (its bottom chord's; part
        /// 204's wall reads a bearing truss's contact at a header side by it).</summary>
        float MaterialDepthForLabelling { get; }
    }
}
