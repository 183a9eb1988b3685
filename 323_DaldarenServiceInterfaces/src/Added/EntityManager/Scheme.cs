namespace Daldaren.EntityManager
{
    /// <summary>
    /// A named set of saved settings (a scheme) of one settings type.
    /// </summary>
    public class Scheme
    {
        public Scheme(string name, object properties)
        {
            this.Name = name;
            this.Properties = properties;
        }

        public string Name { get; private set; }

        public object Properties { get; private set; }
    }
}
