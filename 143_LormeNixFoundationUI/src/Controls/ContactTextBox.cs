namespace LormeNix.Foundation.UI.Controls
{
   using System;
   using System.Collections.ObjectModel;
   using System.Collections.Generic;
   using System.Windows;
   using System.Windows.Controls;
   using System.Windows.Documents;
   using System.Windows.Input;

   /// <summary>
   /// An Outlook-style rich text box to display, or allow selection, of contacts.
   /// </summary>
   public class ContactTextBox : RichTextBox, IOutlookContactContainer
   {
      /// <summary>
      /// Starts with one empty paragraph; every contact and "; " divider is appended to this first
      /// block, which the Paragraph property reads back.
      /// </summary>
      public ContactTextBox()
      {
         this.Document = new FlowDocument(new Paragraph());
         this.Loaded += this.ContactTextBox_Loaded;
      }

      private void ContactTextBox_Loaded(object sender, RoutedEventArgs e)
      {
         // Tag is set to the control itself once loaded; the handler then unhooks so this runs
         // only on the first load.
         this.Tag = this;
         this.Loaded -= this.ContactTextBox_Loaded;
      }

      /// <inheritdoc/>
      protected override void OnPreviewKeyDown(KeyEventArgs e)
      {
         // Only Backspace, Delete, Left and Right get through, so the user can remove or move
         // between contacts but never type text.
         switch (e.Key)
         {
         case Key.Back:
         case Key.Left:
         case Key.Right:
         case Key.Delete:
            break;
         default:
         {
               // Marking the key handled stops the base box from inserting characters or running
               // other editing keys.
               e.Handled = true;
               break;
         }
         }

         base.OnPreviewKeyDown(e);
      }

      private Paragraph Paragraph
      {
         // Null if the first block is not a Paragraph; every member below then fails on Inlines.
         get { return this.Document.Blocks.FirstBlock as Paragraph; }
      }

      /// <summary>
      /// Returns the first card whose text or tag matches, or null when none does; later duplicates
      /// are never found.
      /// </summary>
      private Inline GetInlineContainingItem(object contact)
      {
         if (contact == null)
         {
            throw new ArgumentNullException("Contact to check cannot be null!");
         }

         // A string is matched against the displayed name, anything else against the Tag object
         // via Equals.
         bool checkName = false;
         var checkNameContact = contact as string;
         if (checkNameContact != null)
         {
            checkName = true;
            if (checkNameContact.Length == 0)
            {
               throw new ArgumentException("Contact to check cannot be empty!");
            }
         }

         Inline result = null;
         foreach (var inline in this.Paragraph.Inlines)
         {
            var card = inline as InlineUIContainer;
            if (card != null)
            {
               var textBlock = card.Child as TextBlock;
               if (textBlock != null)
               {
                  // With two cards named "Ann", the first in document order wins.
                  if (contact.Equals(checkName ? textBlock.Text : textBlock.Tag))
                  {
                     result = card;
                     break;
                  }
               }
            }
         }

         return result;
      }

      /// <summary>
      /// Gets all the contacts contained within the container.
      /// </summary>
      public ReadOnlyCollection<KeyValuePair<string, object>> Contacts
      {
         get
         {
            var contacts = new List<KeyValuePair<string, object>>();
            // Only underlined cards are reported; the "; " divider runs are skipped.
            foreach (var inline in this.Paragraph.Inlines)
            {
               var card = inline as InlineUIContainer;
               if (card != null)
               {
                  var textBlock = card.Child as TextBlock;
                  if (textBlock != null)
                  {
                     contacts.Add(new KeyValuePair<string, object>(textBlock.Text, textBlock.Tag));
                  }
               }
            }

            return new ReadOnlyCollection<KeyValuePair<string, object>>(contacts);
         }
      }

      /// <summary>
      /// Adds the specified contact to the container.
      /// </summary>
      /// <param name="contactName">
      /// The name to display.
      /// </param>
      /// <param name="contact">
      /// The contact object.  It can be set to null, and the name will be used as the contact.
      /// </param>
      public void AddContact(string contactName, object contact)
      {
         // Make sure we're something
         if (contact == null && String.IsNullOrEmpty(contactName))
         {
            throw new ArgumentNullException("Contact doesn't have a string associated with it");
         }

         // Determine the string to show.  If the name is empty, simply use the ToString of the contact.
         if (String.IsNullOrEmpty(contactName))
         {
            // With both arguments checked above, contact is non-null here whenever the name is
            // empty.
            contactName = contact.ToString();
         }

         // If there we already have something in the box, add the divider first.
         if (new TextRange(this.Document.ContentStart, this.Document.ContentEnd).Text.Trim().Length > 0 ||
             this.Paragraph.Inlines.Count > 0)
         {
            // Any inline already present, or any non-blank text, means a card came before, so "; "
            // goes between them. Removing a card also removes one divider beside it.
            this.Paragraph.Inlines.Add(new Run("; "));
         }

         // The contact object rides in Tag so lookups and Contacts can return it next to the name.
         var card = new TextBlock { Text = contactName, Tag = contact };
         card.TextDecorations.Add(TextDecorations.Underline);
         this.Paragraph.Inlines.Add(new InlineUIContainer(card));
      }

      /// <summary>
      /// Removes an existing contact based on the underlying contact object.
      /// </summary>
      /// <param name="contact">
      /// The contact to remove.
      /// </param>
      public bool RemoveContact(object contact)
      {
         var cardToRemove = this.GetInlineContainingItem(contact);
         if (cardToRemove != null)
         {
            var divider = (cardToRemove.PreviousInline as Run) ?? (cardToRemove.NextInline as Run);
            if (divider != null)
            {
               this.Paragraph.Inlines.Remove(divider);
            }
         }

         // When no card matches, null is passed to Remove and the result is false.
         return this.Paragraph.Inlines.Remove(cardToRemove);
      }

      /// <summary>
      /// Checks to see if the contact exists in the container.
      /// </summary>
      /// <param name="contact">
      /// The contact to check.
      /// </param>
      /// <returns>
      /// True if the contact exists, false otherwise.
      /// </returns>
      public bool Contains(object contact)
      {
         return this.GetInlineContainingItem(contact) != null;
      }

      /// <summary>
      /// Adds the specified contact to the container.
      /// </summary>
      /// <param name="contactName">
      /// The name to display.
      /// </param>
      public void AddContact(string contactName)
      {
         this.AddContact(contactName, null);
      }

      /// <summary>
      /// Removes an existing contact based on the name.
      /// </summary>
      /// <param name="contactName">
      /// The name of the contact to remove.
      /// </param>
      public bool RemoveContact(string contactName)
      {
         // Casting to object reaches the general overload, which then matches the string against
         // names.
         return this.RemoveContact((object)contactName);
      }

      /// <summary>
      /// Checks to see if the contact with the given name exists in the container.
      /// </summary>
      /// <param name="contactName">
      /// The contact to check.
      /// </param>
      /// <returns>
      /// True if the contact exists, false otherwise.
      /// </returns>
      public bool Contains(string contactName)
      {
         // An empty name throws ArgumentException instead of returning false.
         return this.GetInlineContainingItem(contactName) != null;
      }
   }
}
