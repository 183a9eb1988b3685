using LormeNix.SortEngine.Shared;

namespace LormeNix.SortEngine.UI.Shared
{
    /// <summary>
    /// A UI sort provider: a sort provider whose schemes the sort scheme editor edits. It stands in
    /// the namespace that both its users import (the admin screens' sort scheme view model, part
    /// 135, and the management sort provider, part 153).
    /// </summary>
    public interface ISortProviderUI : ISortProvider
    {
    }
}
