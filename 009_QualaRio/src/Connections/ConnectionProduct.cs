/*
 * Minimal IProductModel for connection checks, built from a material ID, cut or catalog depth and
 * width, and a ply count. Width can be multiplied by the ply count, but depth never is. The class
 * ID decides whether the product is a joist (1) or a type accepted for connections (2 or 3).
 */
using QualaRio.Interfaces;
using System;

namespace QualaRio.Connections
{
    [Serializable]
    internal class ConnectionProduct : QualaRio.Interfaces.IProductModel
    {
        internal double Depth { get; set; }
        internal double Width { get; set; }
        internal int Quantity { get; set; }
        internal int ClassID { get; set; }

        double QualaRio.Interfaces.IProductModel.TotalWidth(bool withQuantity)
        {
            if (!withQuantity) { return this.Width; }
            // With quantity, width is the sum over plies: three plies of 0.045 give 0.135.
            return this.Quantity * this.Width;
        }

        double QualaRio.Interfaces.IProductModel.TotalDepth(bool withQuantity)
        {
            // The flag is ignored; depth is the same whatever the quantity.
            return this.Depth;
        }

        int QualaRio.Interfaces.IProductModel.ProductQuantity()
        {
            return this.Quantity;
        }

        bool QualaRio.Interfaces.IProductModel.IsJoistType()
        {
            return (this.ClassID == 1);
        }

        bool QualaRio.Interfaces.IProductModel.IsTypeValidForConnection()
        {
            return (this.ClassID == 2 || this.ClassID == 3);
        }
    }
}
