/*
 * Base for mobile handlers that need a management API. CreateManagementAPI asks the factory for a
 * T, and when the factory returns null it appends the no-licenses error to the response, so
 * callers only need a null check.
 */
using System.Linq;
using LormeNix.Fusion.Resources;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.MessengerService.Client;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.Management.MobileIntegration
{
    public abstract class BaseMobileHandler<TMessage, TResponse> : BaseMessageHandler<TMessage, TResponse>
        where TMessage : Message
        where TResponse : Response
    {
        protected T CreateManagementAPI<T>(TResponse response) where T : class
        {
            //This should create a T unless no management licenses exist.
            T api = ManagementAPIFactory.Create<T>();
            if (api == null)
            {
                response.Errors = response.Errors.Append(Resource.NoManagementLicensesError).ToArray();
            }

            return api;
        }
    }
}
