/*
 * Mutable color string paired with a transparency value, convertible to the DTO sent to the
 * server.
 */
namespace BelvoDex.Gateways.Designer.Client.Common
{
    public class ColorAlpha
    {
        public string Color { get; set; }

        public double Transparency { get; set; }

        public ColorAlpha(string color, double transparency)
        {
            Color = color;

            Transparency = transparency;
        }

        /// <summary>
        /// Defaults to "#000000" with transparency 0.0.
        /// </summary>
        public ColorAlpha() : this("#000000", 0.0)
        {
            
        }

        /// <summary>
        /// Copies both values into a new ColorAlphaDto, so later changes to this object do not
        /// affect it.
        /// </summary>
        internal ColorAlphaDto ToDto()
        {
            return new ColorAlphaDto
            {
                Transparency = Transparency,
                Color = Color
            };
        }
    }
}
