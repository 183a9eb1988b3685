namespace Daldaren.ServiceInterfaces
{
    public partial interface IJob
    {
        /// <summary>
        /// The job's grid of option pictures that part 324's option review grid command fills and
        /// clears.
        /// </summary>
        Daldaren.ServiceInterfaces.Options.IOptionReviewGridContainer OptionReviewContainer { get; }
    }
}
