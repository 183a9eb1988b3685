namespace LormeNix.Foundation.UI.Themes
{
    /// <summary>
    /// A loaded theme, by the name the user's settings store it under.
    /// </summary>
    public sealed class Theme
    {
        public Theme(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
