namespace Daldaren.Configuration
{
    /// <summary>
    /// Summary description for IUpdateDaldarenPathInfo.
    /// </summary>
    public interface IUpdateDaldarenPathInfo : IDaldarenPathInfo
    {
        /// <summary>
        /// Writable here, while IDaldarenPathInfo exposes this path as read-only.
        /// </summary>
        string  DataPath{    get;   set; }

        string DefaultOpenJobLocation
        {
            get;
            set;
        }
    }
}
