namespace Daldaren.Configuration
{
	/// <summary>
    /// Summary description for IDaldarenPathInfo.
	/// </summary>
	public interface IDaldarenPathInfo
	{
        /// <summary>
        /// Read-only through this interface; IUpdateDaldarenPathInfo is the contract that can
        /// change it.
        /// </summary>
        string  DataPath{    get;                        }

        string DefaultOpenJobLocation
        {
            get;
            set;
        }
	}
}
