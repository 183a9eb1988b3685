namespace LormeNix.Persistence.Utilities
{
    /// <summary>
    /// An annotation a job file keeps under its label (the job file reader, part 296): its data as
    /// stored.
    /// </summary>
    public class AnnotationData : IAnnotation
    {
        public AnnotationData(string label, object data)
        {
            Label = label;
            Data = data;
        }

        public string Label { get; private set; }

        public object Data { get; private set; }
    }
}
