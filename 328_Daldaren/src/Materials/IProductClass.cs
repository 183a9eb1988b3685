namespace Daldaren.Materials
{
	/// <summary>
	/// The public interface schema of the Miscellaneous Material Component Class
	/// </summary>
	public interface IProductClass
	{
		/// <summary>
		/// The Public Name of the Component Class
		/// </summary>
		string Name {get;}
		/// <summary>
		/// The list of Component Types the Class inherits
		/// </summary>
		IPropertyType[] PropertyTypes {get;}

	}
}
