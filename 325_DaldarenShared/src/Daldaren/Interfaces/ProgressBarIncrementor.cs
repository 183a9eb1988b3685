namespace Daldaren.Interfaces
{
    /// <summary>
    /// The progress of a task of Maximum steps, stepped Step at a time: its value, its message and
    /// whether it runs; Owner is what shows it (a job portal, a window).
    /// </summary>
    public partial class ProgressBarIncrementor
    {
        public ProgressBarIncrementor(int maximum, int step)
        {
            Maximum = maximum;
            Step = step;
        }

        public ProgressBarIncrementor(object owner, int maximum) : this(maximum, 1)
        {
            Owner = owner;
        }

        public ProgressBarIncrementor(object owner, int maximum, int step) : this(maximum, step)
        {
            Owner = owner;
        }

        public object Owner { get; }

        public int Maximum { get; }

        public int Step { get; }

        public int Value { get; private set; }

        public string Message { get; private set; }

        public bool IsRunning { get; private set; }

        public void Start(string message)
        {
            Value = 0;
            Message = message;
            IsRunning = true;
        }

        public void Increment(int value, string message)
        {
            Value = value;
            Message = message;
        }

        public void Finished()
        {
            Value = Maximum;
            IsRunning = false;
        }
    }
}
