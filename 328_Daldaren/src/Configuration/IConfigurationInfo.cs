using System;
using System.Xml;
using System.Xml.Serialization;

namespace Daldaren.Configuration
{
    #region ElementNameXML Enum
    /// <summary>
    /// Used for getting/setting elements inside XmlNode tree
    /// </summary>
    public enum ElementNameXML
    {
        /// <summary>
        /// The numeric values 0 and 1 follow from declaration order; reordering changes them.
        /// </summary>
        OFS,    /* read-only */ // assign==0

        Lormenix   /* read/write */ // assign==1
    }
    #endregion

    #region IConfigurationInfo

    /// <summary>
    /// Contract for ConfigurationInfo class, one of the few to have read/write access
    /// Consumes the ConfigurationInfoDAC class in this assembly
    /// </summary>
    public interface IConfigurationInfo
    {
        ILormenixInfo Lormenix { get; }
        IDaldarenInfo Daldaren { get; }

        /// <summary>
        /// The directory given here decides where the configuration is written.
        /// </summary>
        void Save(string runtimeDirectory);

        IApplicationLinkInfo ApplicationLink { get; }
    }
    #endregion

    #region ILormenixInfo

    /// <summary>
    /// Shared contract for viewing lormenix info
    /// </summary>
    public interface ILormenixInfo
    {
        string DataPath { get; }
        string EngineeringPath { get; }
        string EngineeringExecutable { get; set; }
        string LocalDataPath { get; set; }
        string NetworkDataPath { get; set; }
    }
    #endregion

    #region IDaldarenInfo

	/// <summary>
	/// Shared contract for viewing daldaren info
	/// </summary>
	public interface IDaldarenInfo
	{
		IDaldarenPathInfo Paths { get; } 

		IDaldarenServerInfo ServerInfo { get; }
		IDaldarenNetworkSharingInfo NetworkSharing { get; }
	}
    #endregion

    #region IDaldarenNetworkSharingInfo
	public interface IDaldarenNetworkSharingInfo
	{
		NetworkShareCollection NetworkShares { get; }
	}
    #endregion

    #region IApplicationLinkInfo
    /// <summary>
    /// A collection of daldaren external application link properties
    /// </summary>
    public interface IApplicationLinkInfo
    {
        string DaldarenInstallPath { get; }
        string LormenixInstallPath { get; }
    }
    #endregion

    #region IApplicationLinkInfoUpdate
    /// <summary>
    /// A collection of daldaren external application link properties
    /// </summary>
    public interface IApplicationLinkInfoUpdate
    {
        /// <summary>
        /// A writable counterpart of IApplicationLinkInfo with the same property names, so one
        /// class can implement both.
        /// </summary>
        string DaldarenInstallPath { get; set; }
        string LormenixInstallPath { get; set; }
    }
    #endregion
}
