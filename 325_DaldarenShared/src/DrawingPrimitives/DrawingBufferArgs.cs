// In namespace Daldaren.ServiceInterfaces, where parts 193 and 204 name it (every other caller imports both).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What an entity is asked to draw into a view's drawing buffer; Default asks for its usual
    /// drawing.
    /// </summary>
    public class DrawingBufferArgs
    {
        public static DrawingBufferArgs Default
        {
            get { return new DrawingBufferArgs(); }
        }
    }
}
