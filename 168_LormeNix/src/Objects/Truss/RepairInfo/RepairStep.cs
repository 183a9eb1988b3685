/*
 * Abstract base for repair steps; each step carries only a title.
 */
namespace LormeNix.Objects.Truss.RepairInfo
{
    public abstract class RepairStep
    {
        string _stepTitle;

		public string StepTitle
		{
			get { return _stepTitle; }
			set { _stepTitle = value; }
		}
    }
}
