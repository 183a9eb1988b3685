/*
 * Fetches a row owner's model file bytes and file name through the management metadata API. An
 * error reported by the API and an exception end the same way: the message goes into Errors and
 * Content becomes an empty array.
 */
using System;
using LormeNix.Management.MobileIntegration.DTO;
using LormeNix.ManagementApp.Interfaces.Metadata;

namespace LormeNix.Management.MobileIntegration
{
    public class RetrieveModelFileHandler : BaseMobileHandler<ModelFileMessage, ModelFileResponse>
    {
        protected override ModelFileResponse ProcessMessage(ModelFileMessage query)
        {
            ModelFileResponse response = new ModelFileResponse();

            //Retrieve the FileContent from Project Management 
            IManagementMetadataAPI managementAPI = CreateManagementAPI<IManagementMetadataAPI>(response);
            if (managementAPI != null)
            {
                // Set either by GetModelFile's out parameter or by the catch, so it is assigned on
                // every path before the check below.
                string errorMessage;
                try
                {
                    response.Content = managementAPI.GetModelFile(query.Owner, out errorMessage,
                        out var fileName);
                    response.FileName = fileName;
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                }

                // Blank or whitespace messages count as success; FileName is not cleared on
                // failure.
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    //Put the error into the response and replace the content to a 0-length array
                    response.Errors = new[]{ errorMessage };
                    response.Content = new byte[0];
                }
            }

            return response;
        }

    }
}
