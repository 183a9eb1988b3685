/*
 * Declares a two-value enum that distinguishes a read request from a write request.
 */
namespace LormeNix.Foundation.OnlineHelpClient
{
  enum FileRequest { Read, Write }
}
