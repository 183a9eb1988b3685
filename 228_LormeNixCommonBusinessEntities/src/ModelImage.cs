using System;

namespace LormeNix.Common.BusinessEntities
{
    /// <summary>
    /// An image a job file keeps under its label (the job file reader, part 296); the label names
    /// its usage where it is one.
    /// </summary>
    public class ModelImage : IModelImage
    {
        public ModelImage(string label, Guid imageId, byte[] image)
        {
            Label = label;
            ImageId = imageId;
            Image = image;
            ImageUsages usage;
            Usage = Enum.TryParse(label, out usage) ? usage : ImageUsages.Invalid;
        }

        public string Label { get; private set; }

        public Guid ImageId { get; private set; }

        public byte[] Image { get; private set; }

        public ImageUsages Usage { get; private set; }
    }
}
