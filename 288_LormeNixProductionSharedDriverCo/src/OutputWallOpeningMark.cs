namespace LormeNix.ProductionShared.DriverControlImplementations
{
   using LormeNix.ProductionShared.DriverControlInterfaces.Common;

   /// <summary>
   /// Opening mark on a piece. The base OutputMark copy constructor copies the inherited mark data
   /// before this type's own fields are copied.
   /// </summary>
   [System.Serializable()]
   public class OutputWallOpeningMark : OutputMark, IOutputWallOpeningMark
   {
      /// <summary>
      /// Initializes the default instance of the <see cref="OutputWallOpeningMark" />
      /// class.
      /// </summary>
      public OutputWallOpeningMark()
      {

      }

      /// <summary>
      /// Initializes the instance of the <see cref="OutputWallOpeningMark" />
      /// class as duplicate copy of another instance.
      /// </summary>
      /// <param name="openingMark">The other <see cref="OutputWallOpeningMark" />
      /// instance.</param>
      public OutputWallOpeningMark(OutputWallOpeningMark openingMark)
         : base(openingMark)
      {
         // Every field here is a string or a double, so plain assignment is enough to keep the
         // copy independent.
         OpeningName   = openingMark.OpeningName;
         LocationLeft  = openingMark.LocationLeft;
         LocationRight = openingMark.LocationRight;
      }

      /// <summary>
      /// Gets or sets the opening name.
      /// </summary>
      /// <value>The opening name.</value>
      public string OpeningName { get; set; }

      /// <summary>
      /// Gets or sets the left location.
      /// </summary>
      /// <value>The left location.</value>
      public double LocationLeft { get; set; }

      /// <summary>
      /// Gets or sets the right location.
      /// </summary>
      /// <value>The right location.</value>
      public double LocationRight { get; set; }

      #region Implementation of IClonable<out IOutputPieceFeature>

      /// <summary>
      /// Returns IOutputPieceFeature, so a caller that needs the opening fields has to cast the
      /// result back.
      /// </summary>
      public IOutputPieceFeature Clone()
      {
         return new OutputWallOpeningMark(this);
      }

      #endregion
   }
}
