namespace QualaRio.Connections
{
    public class SideLoadConnectionModel
    {
    }
}
