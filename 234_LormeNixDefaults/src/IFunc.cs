namespace LormeNix.Defaults
{
	/// <summary>
	/// A wrapper for the 2nd degree polynomial function f(x) = Ax^2+Bx+C
	/// </summary>
	public interface IFunc
	{
		/// <summary>
		/// Gets the value for the the variable x.
		/// </summary>
		/// <param name="x">The value to evaluate</param>
		/// <returns>The results.</returns>
		double Eval(double x);

		/// <summary>
		/// Gets or Sets the A constant in the formula
		/// </summary>
		double A{get; set;}
		/// <summary>
		/// Gets or Sets the B constant in the formula.
		/// </summary>
		double B{get;set;}
		/// <summary>
		/// Gets or Sets the C constant in the formula.
		/// </summary>
		double C{get;set;}
	}
}
