namespace LormeNix.ProductionShared.DriverControlImplementations
{
   using LormeNix.ProductionShared.DriverControlInterfaces.Common;

   /// <summary>
   /// Pairs a position type with a center side. Both are copied by simple assignment, which gives a
   /// complete copy as long as both stay enum or value types.
   /// </summary>
   [System.Serializable()]
   public class PieceCenterRelativePosition : IPieceCenterRelativePosition
   {
      /// <summary>
      /// Initializes the default instance of the <see cref="PieceCenterRelativePosition"/>
      /// class.
      /// </summary>
      public PieceCenterRelativePosition()
      {
         
      }

      /// <summary>
      /// Initializes the instance of the <see cref="PieceCenterRelativePosition"/>
      /// class as duplicate copy of another instance.
      /// </summary>
      /// <param name="relativePosition">The other <see cref="PieceCenterRelativePosition"/>
      /// instance.</param>
      public PieceCenterRelativePosition(PieceCenterRelativePosition relativePosition)
      {
         // Only these two members exist, so a member added later has to be copied here as well, or
         // clones will reset it to its default.
         RelativePositionType = relativePosition.RelativePositionType;
         CenterSide           = relativePosition.CenterSide;
      }

      /// <summary>
      /// Gets or sets the center relative position type.
      /// </summary>
      /// <value>The center relative position type.</value>
      public PieceCenterRelativePositionType RelativePositionType { get; set; }

      /// <summary>
      /// Gets or sets the position of the center relative to the panel CenterLine line.
      /// </summary>
      /// <value>The center side.</value>
      public CenterRelativePosition CenterSide { get; set; }

      #region Implementation of IClonable<out IPieceCenterRelativePosition>

      /// <summary>
      /// Make a duplicate copy of the current instance of <see cref="PieceCenterRelativePosition"/>
      /// </summary>
      /// <returns>Return a duplicate copy of the current instance of <see cref="PieceCenterRelativePosition"/>.</returns>
      public IPieceCenterRelativePosition Clone()
      {
         // Returns a new instance, so a caller can change the copy without affecting the source.
         return new PieceCenterRelativePosition(this);
      }

      #endregion
   }
}
