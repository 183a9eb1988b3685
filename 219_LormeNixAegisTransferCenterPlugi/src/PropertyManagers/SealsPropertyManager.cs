/*
 * Builds the on-screen property set for Seals jobs, then, on each update, shows or hides its
 * dependent fields and flags required ones that are still empty. CreateProperties returns a
 * leading label followed by three vertical groups. Each group holds a Yes/No radio pair in which
 * No starts selected and Yes lists the IDs of the fields tied to it. UpdateProperties reaches
 * those same properties through jobInfo.Properties.Find by numeric ID, so the enum values are the
 * only link between the two methods. The OtherFileGrid property is not built by CreateProperties
 * and is reached only through the job's properties.
 */
namespace LormeNix.Aegis.TransferCenterPlugin.PropertyManagers
{
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.Windows.Controls;

  using LormeNix.Aegis.TransferCenterPlugin.Properties;
  using LormeNix.TransferCenter.SharedTypes;
  using LormeNix.TransferCenter.SharedTypes.MetaData;

  /// <summary>
  /// Manages the transmittal and building of properties related to Seals jobs.
  /// </summary>
  internal sealed class SealsPropertyManager : PropertyManager
  {
    /// <summary>
    /// Enumerator for Property IDs.
    /// </summary>
    public enum PropertyIds
    {
      /// <summary>
      /// These values are the IDs given to each property's constructor and later passed to Find.
      /// Yes and No in each pair get separate IDs, and changing a value changes which property
      /// UpdateProperties reads.
      /// </summary>
      ProjectDetails_Yes = 0,
      ProjectDetails_No = 1,
      ProjectDetails = 2,

      SealsRevision_Yes = 3,
      SealsRevision_No = 4,
      PreviousTrussA_Numbers = 5,
      RevisionComments = 6,
      RevisedTrussA_Numbers = 7,

      LayoutProvided_Yes = 8,
      LayoutProvided_No = 9,

      /// <summary>
      /// Appears only as the dependency of LayoutProvided_Yes and as a Find key in
      /// UpdateProperties.
      /// </summary>
      OtherFileGrid = 1152
    }

    /// <inheritdoc />
    public override System.Collections.Generic.List<IProperty> CreateProperties(Scheme scheme, SchemeFactors schemeFactors)
    {
      // A new list is built on every call, and the properties are added in the order the caller
      // receives them.
      System.Collections.Generic.List<IProperty> propertyList = new System.Collections.Generic.List<IProperty>();

      // The comment label comes first, ahead of the three groups.
      propertyList.Add(new LabelProperty { Name = Resources.Seals_CommentLabel });

      // No starts with Value = true, so on a fresh job ProjectDetails_Yes is not true and
      // UpdateProperties keeps the description hidden.
      propertyList.Add(new PropertyGroup
      {
        Name = Resources.Seals_ProjectDetails,
        Orientation = Orientation.Vertical,
        Properties = new ObservableCollection<IProperty>
        {
          new LabelProperty { Name = Resources.Seals_ProjectDetails_Label },
          new RadioButtonGroup
          {
            Orientation = Orientation.Vertical,
            Properties = new ObservableCollection<BooleanProperty>
            {
              new BooleanProperty((int)PropertyIds.ProjectDetails_Yes)
              {
                // Names the ID 2 description field, which UpdateProperties shows and validates
                // only while this option is true.
                DependencyIds = new ObservableCollection<int> { (int)PropertyIds.ProjectDetails },
                Name = Resources.Seals_Yes,
              },
              new BooleanProperty((int)PropertyIds.ProjectDetails_No)
              {
                Name = Resources.No,
                Value = true
              }
            }
          },

          new TextProperty<string>((int)PropertyIds.ProjectDetails)
          {
            Name = Resources.Seals_DescriptionLabel,
            Orientation = Orientation.Horizontal,
            IsReadOnly = false,
            MaxLines = 5,
            Value = string.Empty
          }
        }
      });

      // Mirrors the project-details group, except that Yes governs three text fields instead of
      // one.
      propertyList.Add(new PropertyGroup
      {
        Name = Resources.Seals_Revision,
        Orientation = Orientation.Vertical,
        Properties = new ObservableCollection<IProperty>
        {
          new RadioButtonGroup
          {
            Orientation = Orientation.Vertical,
            Properties = new ObservableCollection<BooleanProperty>
            {
              new BooleanProperty((int)PropertyIds.SealsRevision_Yes)
              {
                // All three IDs listed here are shown or hidden together in UpdateProperties.
                DependencyIds = new ObservableCollection<int>
                {
                  (int)PropertyIds.PreviousTrussA_Numbers,
                  (int)PropertyIds.RevisionComments,
                  (int)PropertyIds.RevisedTrussA_Numbers
                },
                Name = Resources.Seals_Yes,
              },
              new BooleanProperty((int)PropertyIds.SealsRevision_No)
              {
                Name = Resources.No,
                Value = true
              }
            }
          },

          new TextProperty<string>((int)PropertyIds.PreviousTrussA_Numbers)
          {
            Name = Resources.SealsRevision_PreviousANumbers,
            Orientation = Orientation.Horizontal,
            IsReadOnly = false,
            MaxLines = 1,
            Value = string.Empty
          },
          new TextProperty<string>((int)PropertyIds.RevisionComments)
          {
            Name = Resources.SealsRevision_Description,
            Orientation = Orientation.Horizontal,
            IsReadOnly = false,
            MaxLines = 5,
            Value = string.Empty
          },
          new TextProperty<string>((int)PropertyIds.RevisedTrussA_Numbers)
          {
            Name = Resources.SealsRevision_RevisedANumbers,
            Orientation = Orientation.Horizontal,
            IsReadOnly = false,
            MaxLines = 5,
            Value = string.Empty
          }
        }
      });

      // This group holds only the radio pair; the grid it depends on is not added here.
      propertyList.Add(new PropertyGroup
      {
        Name = Resources.Seals_LayoutLabel,
        Orientation = Orientation.Vertical,
        Properties = new ObservableCollection<IProperty>
        {
          new RadioButtonGroup
          {
            Orientation = Orientation.Vertical,
            Properties = new ObservableCollection<BooleanProperty>
            {
              new BooleanProperty((int)PropertyIds.LayoutProvided_Yes)
              {
                // Ties the Yes option to the file grid, which UpdateProperties checks for at least
                // one selected row.
                DependencyIds = new ObservableCollection<int> { (int)PropertyIds.OtherFileGrid },
                Name = Resources.Yes,
              },
              new BooleanProperty((int)PropertyIds.LayoutProvided_No)
              {
                Name = Resources.No,
                Value = true
              }
            }
          }
        }
      });

      return propertyList;
    }

    /// <inheritdoc />
    public override void UpdateProperties(JobInfo jobInfo, Scheme scheme, SchemeFactors schemeFactors, bool refresh)
    {
      // Each cast assumes Find returns the type CreateProperties used for that ID; a property of
      // another type throws InvalidCastException.
      BooleanProperty projectDetails = (BooleanProperty)jobInfo.Properties.Find((int)PropertyIds.ProjectDetails_Yes);
      TextProperty<string> projectDetailsDescription = (TextProperty<string>)jobInfo.Properties.Find((int)PropertyIds.ProjectDetails);

      BooleanProperty sealsRevision = (BooleanProperty)jobInfo.Properties.Find((int)PropertyIds.SealsRevision_Yes);
      TextProperty<string> previousTrussA_Numbers = (TextProperty<string>)jobInfo.Properties.Find((int)PropertyIds.PreviousTrussA_Numbers);
      TextProperty<string> revisionComments = (TextProperty<string>)jobInfo.Properties.Find((int)PropertyIds.RevisionComments);
      TextProperty<string> revisedTrussA_Numbers = (TextProperty<string>)jobInfo.Properties.Find((int)PropertyIds.RevisedTrussA_Numbers);

      BooleanProperty layoutProvided = (BooleanProperty)jobInfo.Properties.Find((int)PropertyIds.LayoutProvided_Yes);
      GridProperty otherFiles = (GridProperty)jobInfo.Properties.Find((int)PropertyIds.OtherFileGrid);

      // Only the Yes option's value is read, and any value other than true, including a fresh job
      // where No is selected, takes the hiding branch.
      if (projectDetails.Value == true)
      {
        projectDetailsDescription.IsVisible = true;
        // Same ID as projectDetailsDescription, so the required-field error lands on the field
        // just made visible.
        TextProperty<string> property = (TextProperty<string>)jobInfo.Properties.Find((int)PropertyIds.ProjectDetails);
        if (string.IsNullOrEmpty(property.Value))
        {
          // A null or empty value gets the required message; a non-empty value leaves
          // ValidationError untouched by this method.
          property.ValidationError = Resources.ValidationError_Required;
        }
      }
      else
      {
        // Hiding leaves the typed text in place and skips validation, so a hidden description is
        // never flagged.
        projectDetailsDescription.IsVisible = false;
      }

      // The three revision fields follow the same rule as the description: visible and required
      // only while Yes is true.
      if (sealsRevision.Value == true)
      {
        previousTrussA_Numbers.IsVisible = true;
        TextProperty<string> previousTrussANumberTextProperty = (TextProperty<string>)jobInfo.Properties.Find((int)PropertyIds.PreviousTrussA_Numbers);
        // Each field is checked separately, so a blank field among filled ones still receives its
        // own error.
        if (string.IsNullOrEmpty(previousTrussANumberTextProperty.Value))
        {
          previousTrussANumberTextProperty.ValidationError = Resources.ValidationError_Required;
        }

        revisionComments.IsVisible = true;
        TextProperty<string> revisionCommentsTextProperty = (TextProperty<string>)jobInfo.Properties.Find((int)PropertyIds.RevisionComments);
        if (string.IsNullOrEmpty(revisionCommentsTextProperty.Value))
        {
          revisionCommentsTextProperty.ValidationError = Resources.ValidationError_Required;
        }

        revisedTrussA_Numbers.IsVisible = true;
        TextProperty<string> revisedTrussA_NumbersTextProperty = (TextProperty<string>)jobInfo.Properties.Find((int)PropertyIds.RevisedTrussA_Numbers);
        if (string.IsNullOrEmpty(revisedTrussA_NumbersTextProperty.Value))
        {
          revisedTrussA_NumbersTextProperty.ValidationError = Resources.ValidationError_Required;
        }
      }
      else
      {
        // All three are hidden together and none is validated while No is selected.
        previousTrussA_Numbers.IsVisible = false;
        revisionComments.IsVisible = false;
        revisedTrussA_Numbers.IsVisible = false;
      }

      // No visibility is changed for the grid here; only its validation depends on this option.
      if (layoutProvided.Value == true)
      {
        GridProperty otherFilesGridProperty = (GridProperty)jobInfo.Properties.Find((int)PropertyIds.OtherFileGrid);
        // The accessor reads the IsSelected flag of each row's ResourceInfo for the filter below.
        var isSelectedValue = GridRow<ResourceInfo>.GetAccessor(resource => resource.IsSelected);

        // There must be at least 1 file.
        if (otherFilesGridProperty.Rows.Where(row => isSelectedValue.Get(row))
                                       .Select(row => row.ToObject<ResourceInfo>())
                                       .Select(resource => resource.FileName)
                                       .ToArray()
                                       .Count() < 1)
        {
          // The count covers selected rows only, so three rows with none ticked gives 0 and sets
          // the error. A selected row whose FileName is null still counts toward the one required.
          otherFilesGridProperty.ValidationError = Resources.ValidationError_Required;
        }
      }
    }
  }
}
