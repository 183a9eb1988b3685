/*
 * Holds the APIenvironment enum; numbering starts at 1, so 0 names no environment.
 */
namespace NorreDex.DesktopAPI.Models
{
    public class Enums
    {
        public enum APIenvironment
        {
            Dion = 1,
            DALTATO_Dev, 
            DALTATO_QA,
            DALTATO_Production
        }
    }
}
