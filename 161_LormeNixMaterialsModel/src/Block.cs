using System;

namespace LormeNix.Materials.Model
{
  public class Block
  {
    private readonly Guid _id;
    public Guid Id { get { return _id; } }

    public Block(Guid id)
    {
      _id = id;
    }

    /// <summary>
    /// Distinct instances count as the same when their ids match.
    /// </summary>
    public bool Same(Block item)
    {
      // If both are the same instance, return success
      if(this == item)
      {
        return true;
      }

      return _id == item._id;
    }
  }
}
