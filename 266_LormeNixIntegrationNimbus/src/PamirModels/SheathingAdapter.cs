/*
 * Board material for sheathing whose Type is boardType.ToString(), fixed at construction, while
 * width and length stay settable.
 */
using BelvoDex.Gateways.Designer.Client.Export;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class SheathingAdapter : MaterialAdapter, IBoardAdapter
    {
        public SheathingAdapter(BoardType boardType)
        {
            Type = boardType.ToString();
        }

        public string Type { get; }

        public decimal Width { get; set; }

        public decimal Length { get; set; }
    }
}
