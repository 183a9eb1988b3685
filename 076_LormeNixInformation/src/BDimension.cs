using System;

namespace LormeNix.Information
{
   /// <summary>
   /// Summary description for BDimension.
   /// </summary>
   /// 
   [Serializable]
   public class BDimension : System.ICloneable
   {
      #region constant
      /// <summary>
      /// Upper bound for the number of these dimensions; this class never enforces it, so callers
      /// must.
      /// </summary>
      public const int      MAXBDIM = 60;
      #endregion

      #region	storage
      // Member variables.
      private bool _isUseCanCornerDimensions;
      #endregion

      // Construction / Destruction
      public BDimension()
      {
         Initialize();
      }

      #region	implementation
      /// <summary>
      /// Initializes the <see cref="BDimension"/> instace.
      /// </summary>
      public virtual void Initialize()
      {
         IsUseCanCornerDimensions = false;
      }
      #endregion	//	implementation

      #region	accessor/mutator methods for member variables
      /// <summary>
      /// Gets or sets a value indicating whether to use can corner dimension or not.
      /// </summary>
      public bool IsUseCanCornerDimensions
      {
         get { return _isUseCanCornerDimensions; }
         set { _isUseCanCornerDimensions = value; }
      }
      #endregion //accessor/mutator methods for member variables

      #region ICloneable members
      /// <summary>
      /// Memberwise copy is complete because the only field is a bool.
      /// </summary>
      public virtual object Clone()
      {
         return MemberwiseClone();
      }

      /// <summary>
      /// A null source or a self-copy leaves this instance unchanged.
      /// </summary>
      public virtual void Copy(BDimension from)
      {
         if (from == null) return;
         if (ReferenceEquals(this, from))
            return;

         IsUseCanCornerDimensions = from.IsUseCanCornerDimensions;
      }
      #endregion
   }
}
