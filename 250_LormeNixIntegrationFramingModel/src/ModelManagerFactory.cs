using System;

namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Creates IModelManager instances from names specified in the configuration.
    /// </summary>
    public static class ModelManagerFactory
    {
        /// <summary>
        /// Gets or sets the configuration settings used to create IModelManager instances.
        /// Setting this will override the default configuration settings, and allow
        /// different clients of this factory to choose different configurations
        /// (this could perhaps be useful in an excel based version of the model
        /// manager implementation, where the user may have opened several models
        /// with different configuration settings open all at the same time).
        /// </summary>
        public static IConfig Config { get; set; }

        /// <summary>
        /// Static initializer for the property - sets the property to default, standard implementation.
        /// </summary>
        static ModelManagerFactory()
        {
            // Every caller shares this one static instance, so assigning Config changes which
            // names and types later Create calls resolve, for all clients at once.
            Config = new SettingsConfig();
        }

        /// <summary>
        /// Creates a new model manager of the matching type for the given 'model name'.  The
        /// Model names to be used with this factory may be configured in a *.config file (using the
        /// 'ModelNames' named configuration item), so the user may select the specific
        /// IModelManager implementation they would like to use in conjunction with their *.FramingModel.
        /// The types referenced by the Model configuration item must all implement
        /// IModelManager.  The type names are provided in a separate configuration
        /// item aptly named 'ModelTypes'.
        /// 
        /// Configuration examples:
        /// 
        ///     To use the 'SimpleModelManager'
        ///         <string>SimpleModelManagerAssemblyName</string>
        ///         <string>LormeNix.Integration.FramingModel.Implementation.SimpleModelManager</string>
        /// 
        ///     To use the 'IndexingModelManager' (which must implement IModelManager)
        ///         <string>IndexingModelManagerAssemblyName</string>
        ///         <string>MyNameSpace.MyNameClass.MyIndexingModelManager</string>
        /// 
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public static IModelManager Create(string modelName)
        {
            // Check that the configuration makes sense.
            if (Config.ModelNames.Count != Config.ModelTypes.Count)
                throw new FactoryException(
                    String.Format(
                    "The number of configured ModelNames ({0}) and ModelTypes ({1}) elements do not match",
                    Config.ModelNames.Count, Config.ModelTypes.Count));

            // Get the index of the given modelname
            int index = Config.ModelNames.IndexOf(modelName);
            // IndexOf is case-sensitive and returns -1 for a null or unlisted name, so lookups
            // must match the configured text exactly.
            if (index < 0)
                throw new FactoryException(String.Format("Model name '{0}' not found in configured ModelNames", modelName));

            // Get the type name
            string typeName = Config.ModelTypes[index];

            // Return an instance of the type.
            try
            {
                // The second argument makes GetType throw rather than return null, so an
                // unresolvable name reaches the catch below. The type needs a public parameterless
                // constructor, and the cast fails if it does not implement IModelManager.
                return (IModelManager)Activator.CreateInstance(Type.GetType(typeName, true));
            }
            catch (Exception ex)
            {
                // Any failure to resolve, construct or cast is rethrown as a FactoryException,
                // with the original kept as the inner exception.
                throw new FactoryException(String.Format("Exception occurred creating model type '{0}'", typeName), ex);
            }
        }
    }
}
