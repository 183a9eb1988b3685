using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    /// <summary>
    /// A colour that the frame image settings name, so that schemes and styles can give it by name;
    /// the supplier's named colours are not user defined.
    /// </summary>
    public class NamedColour
    {
        public NamedColour(string name, Colour definition, bool isUserDefined)
        {
            Name = name;
            Definition = definition;
            IsUserDefined = isUserDefined;
        }

        public string Name { get; }

        public Colour Definition { get; }

        public bool IsUserDefined { get; }

        public override string ToString() => Name;
    }
}
