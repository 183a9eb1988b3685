/// <summary>
/// Small generic helpers of the floating-point comparisons.
/// </summary>
public static class GenericUtilities
{
    /// <summary>
    /// Exchanges the values of a and b.
    /// </summary>
    public static void Swap<T>(ref T a, ref T b)
    {
        T temp = a;
        a = b;
        b = temp;
    }
}
