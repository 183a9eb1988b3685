/*
 * A serializable DependencyData that adds a settable string identifier, DataId.
 */
using System;

namespace LormeNix.Infrastructure.Entity
{
  [Serializable]
  public sealed class CustomDependencyData : DependencyData
  {
    public string DataId
    {
      get { return _dataId; }
      set { _dataId = value; }
    }

    private string _dataId;
  }
}
