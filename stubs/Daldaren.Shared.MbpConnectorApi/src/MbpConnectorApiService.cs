// Stand-in for the client of the connector makers' product service (MBP), which serves pictures of
// connectors by product id. The service can't be had here, so it holds no images for any connector.
using System;
using System.Collections.Generic;

namespace Daldaren.Shared.MbpConnectorApi
{
    public enum MbpConnectorImageSize
    {
        Large
    }

    public enum MbpConnectorImagetype
    {
        PNG
    }

    /// <summary>
    /// One picture of a connector: its name and the image file's bytes.
    /// </summary>
    public class MbpConnectorImageInformation
    {
        public MbpConnectorImageInformation(string name, byte[] imageData)
        {
            Name = name;
            ImageData = imageData;
        }

        public string Name { get; }

        public byte[] ImageData { get; }
    }

    public static class MbpConnectorApiService
    {
        /// <summary>
        /// The pictures of the connector at that size and file type: none, without the service.
        /// </summary>
        public static IEnumerable<MbpConnectorImageInformation> GetConnectorImages(Guid connectorId, MbpConnectorImageSize size, MbpConnectorImagetype imageType)
        {
            return new MbpConnectorImageInformation[0];
        }
    }
}
