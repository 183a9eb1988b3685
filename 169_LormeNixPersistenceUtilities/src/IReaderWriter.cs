namespace LormeNix.Persistence.Utilities
{
	/// <summary>
	/// Reads and writes one kind of content: a reader and a writer of T in one.
	/// </summary>
	public interface IReaderWriter<T> : IReader<T>, IWriter<T>
	{
	}
}
