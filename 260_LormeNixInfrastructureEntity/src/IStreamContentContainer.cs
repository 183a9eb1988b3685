using System.Diagnostics.CodeAnalysis;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// Keeps the interface name despite the prefix analysis rule.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix", MessageId = "I", Justification = "APS Standard")]
	public interface IStreamContentContainer
	{
		/// <summary>
		/// Gets or sets the value of the ContentBlob from the subject class.
		/// </summary>
		MemoryBlob StreamContent { get; set;  }

		/// <summary>
		/// Type of the content held in StreamContent, needed to interpret its bytes.
		/// </summary>
		ContentType ContentType { get; }
	}
}
