/*
 * Lets the user pick a cloud job attribute and, where possible, replaces the pick with the
 * attribute stored on the model's existing sales item. SelectJobAttribute loads every attribute
 * from a new CloudService, sorts them and shows them in a picker. On OK it hands the chosen id to
 * GetJobAttribute. GetJobAttribute resolves the sales item from the model file path, then looks up
 * the attribute by id and the sales item's Reference. Any dialog result other than OK returns
 * null.
 */
using System;
using System.Linq;
using LormeNix.Integration.Nimbus.DisplayProperties;
using LormeNix.Integration.Nimbus.Manager.JobAttributes;
using LormeNix.Integration.Nimbus.Models;
using Daldaren.ServiceInterfaces.Nimbus;

namespace LormeNix.Integration.Nimbus.Manager
{
  #pragma warning disable 1591

  public class NimbusApiExternal : INimbusApi
  {
      public INimbusJobAttribute SelectJobAttribute(string modelFilePath)
      {
          var cs = new CloudService(NimbusIntegrationProperties.ProgramSettings);
          var jobAttributes = cs.GetJobAttributes().ToList();
          // Sorts with an ordinal-insensitive CompareTo on DisplayName, so the picker lists
          // attributes alphabetically by display name.
          jobAttributes.Sort((a1, a2) => a1.DisplayName.CompareTo(a2.DisplayName));

          using (var picker = new AttributePicker())
          {
              picker.AddItems(jobAttributes);

              if (picker.ShowDialog() == System.Windows.Forms.DialogResult.OK)
              {
                  var selectedItem = picker.SelectedItem;
                  // Gives the picked item a placeholder value, such as "[Colour]" for display name
                  // "Colour"; this is returned only when no sales item attribute is found.
                  selectedItem.Value = "[" + selectedItem.DisplayName + "]";

                  var attr = GetJobAttribute(modelFilePath, selectedItem.Id);

                  //Adding and updating info, if an existing sales item is found
                  return attr ?? selectedItem;
              }
          }

          return null;
      }

      public INimbusJobAttribute GetJobAttribute(string modelFilePath, string attributeId)
      {
          JobAttribute attr = null;
          var cs = new CloudService(NimbusIntegrationProperties.ProgramSettings);
          var salesItem = cs.GetExistingSalesItem(modelFilePath);
          if (salesItem != null)
          {
              attr = cs.GetJobAttribute(attributeId, salesItem.Reference);
              // A found attribute with a null Value gets a single space, so a returned attribute
              // never has a null Value.
              if (attr != null && attr.Value == null)
              {
                  attr.Value = " ";
              }
          }

          return attr;
      }
  }

  #pragma warning restore 1591
}
