namespace Daldaren.Shared
{
    /// <summary>
    /// Something that keeps a kind of settings (a job's common settings) and makes the display
    /// properties of one of them. Written from its callers (part 194's member length reduction).
    /// </summary>
    public interface IPropertiesContainer<TSettings>
    {
        TProperties CreatePropertiesType<TProperties>();
    }

    public static class PropertiesContainerExtensions
    {
        /// <summary>
        /// The display properties of the given type, made by the container as
        /// CreatePropertiesType of that type does (part 318 names the type at run time).
        /// </summary>
        public static object CreatePropertiesFromType<TSettings>(this IPropertiesContainer<TSettings> container, System.Type propertiesType)
        {
            return typeof(IPropertiesContainer<TSettings>).GetMethod("CreatePropertiesType").MakeGenericMethod(propertiesType).Invoke(container, null);
        }
    }
}
