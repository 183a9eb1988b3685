/*
 * Declares a contact container that adds, removes and looks up contacts by name or by object,
 * exposing them read-only as name and object pairs.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace LormeNix.Foundation.UI.Controls
{
    public interface IOutlookContactContainer
    {
        void AddContact(string contactName);
        bool RemoveContact(string contactName);
        bool Contains(string contactName);
        void AddContact(string contactName, Object contact);
        bool RemoveContact(object contact);
        bool Contains(object contact);

        ReadOnlyCollection<KeyValuePair<string, object>> Contacts { get; }
    }
}
