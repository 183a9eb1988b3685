/*
 * Base for classes that open a logged-in cloud session. A factory builds a client for the
 * configured URI, LoginAsync picks email/password or token login by the config's runtime type, and
 * the two login helpers return the client only when the result reports no error. On a failed login
 * the error message is logged, the client is disposed and null is returned, so callers must check
 * for null. If login throws, the client is disposed before the exception is rethrown. The caller
 * owns and disposes any client returned.
 */
namespace BelvoDex.Gateways.Designer.Client.Common
{
    using System;
    using System.Threading.Tasks;
    using ClientFactory;
    using CloudConfig;
    using Interfaces;
    using Interfaces.CloudClient;

    public abstract class BelvoDexConnector
    {
        protected ILogger Logger { get; }

        private IBelvoDexClientFactory Factory { get; }

        /// <summary>
        /// Uses the default BelvoDexClientFactory.
        /// </summary>
        protected BelvoDexConnector(ILogger logger)
        {
            Logger = logger;

            Factory = new BelvoDexClientFactory();
        }

        /// <summary>
        /// Lets code in this assembly pass its own factory instead of a new BelvoDexClientFactory.
        /// </summary>
        internal BelvoDexConnector(ILogger logger, IBelvoDexClientFactory factory)
        {
            Logger = logger;

            Factory = factory;
        }

        internal async Task<IModel3dShareClient> LoginToModel3dShare(IBelvoDexConnectionConfig cloudConfig)
        {
            var client = Factory.GetModel3dShareClient(cloudConfig.Uri);
            BelvoDexResult loginResult;
            try
            {
                loginResult = await LoginAsync(client, cloudConfig);
            }
            catch
            {
                // Disposing here keeps a client whose login threw from being left open, including
                // on the InvalidOperationException for an unknown config type.
                client.Dispose();
                throw;
            }
            if (!loginResult.IsLoginSuccessful)
            {
                Logger.Log(loginResult.ErrorMessage);
                client.Dispose();
                return null;
            }

            return client;
        }

        internal async Task<IBelvoDexClient> LoginToCloud(IBelvoDexConnectionConfig cloudConfig)
        {
            var client = Factory.GetClient(cloudConfig.Uri);
            BelvoDexResult loginResult;
            try
            {
                loginResult = await LoginAsync(client, cloudConfig);
            }
            catch
            {
                client.Dispose();
                throw;
            }
            if (!loginResult.IsLoginSuccessful)
            {
                Logger.Log(loginResult.ErrorMessage);
                client.Dispose();
                return null;
            }

            return client;
        }

        internal async Task<BelvoDexResult> LoginAsync(ICloudClient client, IBelvoDexConnectionConfig cloudConfig)
        {
            switch (cloudConfig)
            {
                case BelvoDexConnectionConfig config:
                    return await client.LoginAsync(config.Email, config.Password);
                case BelvoDexTokenConnectionConfig tokenConfig:
                    return await client.LoginAsync(tokenConfig.Token);
                // A null config also lands here, because type patterns never match null.
                default:
                    throw new InvalidOperationException("Invalid belvodex connection config.");
            }
        }
    }
}
