namespace LormeNix.Reporting.Utilities.MathHelper
{
    /// <summary>A width and a height.</summary>
    public struct Size
    {
        public double Width;
        public double Height;

        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public Vector2 AsVector => new Vector2(Width, Height);

        public void Scale(double scale)
        {
            Width *= scale;
            Height *= scale;
        }
    }
}
