/*
 * A name and reason pair: the parameterless constructor leaves both null, and the other stores
 * both as given.
 */
namespace NorreDex.Core.Models.Error
{
    public class ErrorDetail
    {
        public string Name { get; set; }
        public string Reason { get; set; }

        public ErrorDetail()
        {
        }

        public ErrorDetail(string name, string reason)
        {
            Name = name;
            Reason = reason;
        }
    }
}
