/*
 * Holds one recent-job entry for the backstage list: its stored record plus the actions offered
 * for it, each with a label, button style, tooltip, image and click handler.
 */
using LormeNix.Foundation;
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;

namespace Daldaren.UI.LocalCommandHandlers
{
  internal sealed class MRUBackstageItem
  {
    public MruObject MRUObject { get; set; }
    /// <summary>
    /// Reads through MRUObject, so MRUObject must be set before this is read.
    /// </summary>
    public string FileLocation { get { return MRUObject.JobLocation; } }

    //events
    public List<MRUBackstageEvent> Events { get; set; }
  }
  internal sealed class MRUBackstageEvent
  {
    public string Label { get; set; }
    public DevComponents.DotNetBar.eButtonStyle Style { get; set; }
    public string ToolTip { get; set; }
    public string ImageName { get; set; }
    public EventHandler Handler { get; set; }
  }
}
