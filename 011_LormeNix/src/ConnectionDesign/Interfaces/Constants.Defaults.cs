/*
 * Holds a fixed upper display value of 9999, read at run time through a property.
 */
namespace LormeNix.ConnectionDesign.Interfaces
{
    public static class Constants
    {
        public static System.Single MaxDisplayValue
        {
            get { return 9999f; }
        }
    }
}
