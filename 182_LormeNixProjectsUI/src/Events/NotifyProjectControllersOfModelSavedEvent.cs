/*
 * Prism event passing a model save, with its save time, to project controllers.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public class NotifyProjectControllersOfModelSavedEvent : PubSubEvent<NotifyProjectControllersOfModelSavedEventArgs> { }
}
