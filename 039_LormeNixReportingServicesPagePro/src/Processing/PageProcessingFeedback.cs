namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
  /// <summary>
  /// An encapsulation of the feedback for a PageProcessingPool Background report progress event.
  /// </summary>
  public class PageProcessingFeedback
  {
    /// <summary>
    /// Progress payload for one preview page; HasMorePage is false on the last page.
    /// </summary>
    private PageThumbnail _pageThumbnail;
    private bool _hasMorePage;

    /// <summary>
    /// The page thumbnail for this progress update event.
    /// </summary>
    public PageThumbnail PageThumbnail
    {
      get { return _pageThumbnail; }
    }

    public bool HasMorePage
    {
      get { return _hasMorePage; }
    }

    public PageProcessingFeedback()
    { }

    public PageProcessingFeedback(PageThumbnail pageThumbnail, bool hasMorePage)
    {
      _hasMorePage = hasMorePage;
      _pageThumbnail = pageThumbnail;
    }
  }
}
