namespace Daldaren.Interfaces
{
	/// <summary>
	/// Summary description for ISettingSaver.
	/// </summary>
	public interface ISettingSaver
	{
		/// <summary>
		/// Data is stored as raw bytes keyed by bucket number and section name; Read takes the same
		/// pair that Write used.
		/// </summary>
		void Write(int bucketNumber, string sectionName, byte[] objectData );
		byte[] Read(int bucketNumber, string sectionName);
	}
}
