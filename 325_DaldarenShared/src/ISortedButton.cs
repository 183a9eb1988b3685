namespace Daldaren.Shared
{
    /// <summary>
    /// A command's button or menu item that sorts by its command's order (part 020's tool bar
    /// buttons and menu items): the major order starts a new group, the minor order sorts within
    /// it; the command ID is kept in Tag.
    /// </summary>
    public interface ISortedButton
    {
        bool Enabled { get; set; }

        bool Active { get; set; }

        bool Checked { get; set; }

        int CommandOrder { get; set; }

        int OrderMajor { get; set; }

        int OrderMinor { get; set; }

        string Name { get; set; }

        object Tag { get; set; }
    }
}
