/*
 * Answers a bus request for assembly drawings. For each requested management item it keeps the
 * file names that exist in that item's directory and reads each of those files into memory. It
 * then sends all collected files back to the requesting sender in one transfer. Any exception
 * while reading or sending makes the handler return false instead of true.
 */
namespace LormeNix.Management.ProductionIntegration.BusHandlers {
    using System.Collections.Generic;
    using System.IO;

    using LormeNix.IntegrationMessaging.Messages;
    using LormeNix.Management.Integration.Production;
    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.Client.BusIntegration;

    public class AssemblyDrawingFileRequestHandler : BaseBusPayloadHandler<AssemblyDrawingFileRequest> {
        protected override bool ProcessPayload(IIntegrationMessage message, AssemblyDrawingFileRequest payloadData) {
            List<AssemblyDrawingFileImportData> assemblyDrawings = new List<AssemblyDrawingFileImportData>();

            try {
                foreach (var managementItem in payloadData.RequestedDrawings) {
                    List<string> validFilenames = new List<string>();

                    // Names whose combined path does not exist are dropped silently, so the reply
                    // can hold fewer files than requested, or none.
                    foreach (string fileName in managementItem.FileNames) {
                        if (File.Exists(Path.Combine(managementItem.DirectoryPath, fileName))) {
                            validFilenames.Add(fileName);
                        }
                    }

                    foreach (string fileName in validFilenames) {
                        assemblyDrawings.Add(new AssemblyDrawingFileImportData { ManagementItemId = managementItem.ManagementItemId, FileName = fileName, File = File.ReadAllBytes(Path.Combine(managementItem.DirectoryPath, fileName)) });
                    }
                }

                IProductionBusMessageSender managementGatewayClientAPI = new ProductionBusMessageSender();
                // The reply goes to the incoming message's sender name.
                managementGatewayClientAPI.TransferAssemblyFiles(message.SenderName, assemblyDrawings);
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }
    }
}
