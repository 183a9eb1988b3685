/*
 * Declares an empty view-model class that has no members and no behavior.
 */
namespace LormeNix.Reporting.ViewModel
{
    public class CommandLineHelpViewModel
    {
    }
}
