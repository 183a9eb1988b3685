// The count of the job's entities that the UDLR manager's offset rules read (an empty job puts the
// first point at the origin); the part's files read it and none declares it.
namespace Daldaren.EntityManager.Assistant
{
	internal partial class UDLRManager
	{
		private int JobEntityCount
		{
			get { return JobPortal.Job.Entities.Count; }
		}
	}
}
