/*
 * Kind of a review message, numbered from Invalid (0) to All (5).
 */
namespace LormeNix.TrussBase
{
    [System.Serializable]
    public enum ReviewMessageType
{
  Invalid = 0,
  Success = 1,
  Fatal = 2,
  Warning = 3,
  Information = 4,
  All = 5,
}
}
