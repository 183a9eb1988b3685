using System;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// Class for an LormeNix Access Layer (MAL) handle which encapsulates an underlying
  /// model's provider class.
  /// </summary>
  /// <typeparam name="TProvider">The type of the underlying model's provider class.</typeparam>
  public abstract class HandleBase<TProvider> : HandleBase where TProvider : class
  {
    #region Fields

    /// <summary>
    /// Each new handle gets a fresh id; handles built from a provider may replace it.
    /// </summary>
    private Guid _id = Guid.NewGuid();
    private TProvider _provider = null;

    #endregion

    #region Public Properties

    /// <summary>
    /// Unique identifier.
    /// </summary>
    public Guid Id
    {
      get { return _id; }
      protected set { _id = value; }
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Provider property.
    /// </summary>
    protected TProvider Provider
    {
      get { return _provider; }
      set { _provider = value; }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Default constructor.
    /// </summary>
    public HandleBase()
    {
    }

    /// <summary>
    /// Constructor which takes a provider handle.
    /// </summary>
    /// <param name="provider">The underlying model's provider.</param>
    public HandleBase(TProvider provider)
    {
      _provider = provider;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Overrides the default equality operator.
    /// </summary>
    /// <param name="obj">The comparee object.</param>
    /// <returns>True if they are the same.</returns>
    public override bool Equals(object obj)
    {
      // Equality needs an exact runtime type match and the same id, so two subclasses never
      // compare equal even with one id.
      if (obj == null || obj.GetType() != GetType())
      {
        return false;
      }

      var other = (HandleBase<TProvider>)obj;

      // The provider is ignored, so a handle stays equal to itself after a commit swaps its
      // provider.
      return _id.Equals(other._id);
    }

    /// <summary>
    /// Overrides the default hash code function.
    /// </summary>
    /// <returns>A hash code.</returns>
    public override int GetHashCode()
    {
      return _id.GetHashCode();
    }

    /// <summary>
    /// Overrides the default ToString function.
    /// </summary>
    /// <returns>The id string.</returns>
    public override string ToString()
    {
      return _id.ToString();
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Called on completion of provider commit.
    /// </summary>
    /// <param name="arg">The updated provider.</param>
    protected void OnCommitComplete(TProvider arg)
    {
      // The committed provider becomes the new baseline that later rollbacks and diffs use.
      _provider = arg;

      // Reset the altered flag.
      Altered = false;
    }

    #endregion
  }
}
