namespace LormeNix.Materials.View.Composite
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;

  using LormeNix.Materials.Common;
  using LormeNix.Materials.ModelAccess;
  using LormeNix.MaterialManagement.Resources;

  /// <summary>
  /// Provides a viewmodel and data member handle for a CompositeMaterial.
  /// </summary>
  public class CompositeMaterialItem : HandleBase
  {
    private readonly List<MaterialPropertyType> _materialPropertyTypes;
    private readonly CompositeMaterialHandle _materialHandle;
    private readonly CompositeMaterialHandle _data;
    private readonly string _materialTypeDisplay;

    private List<PropertyEditHandle>? _materialProperties;

    /// <summary>Gets the material.</summary>
    /// <value>The material.</value>
    public CompositeMaterialHandle Material
    {
      get => this._materialHandle;
    }

    /// <summary>Gets the identifier.</summary>
    /// <value>The identifier.</value>
    public Guid Id
    {
      get => this._materialHandle.Id;
    }

    /// <summary>Gets the type of the material class.</summary>
    /// <value>The type of the material class.</value>
    public MaterialType MaterialClassType
    {
      get => this._data.MaterialType;
    }

    /// <summary>Gets the material class type display.</summary>
    /// <value>The material class type display.</value>
    public string MaterialClassTypeDisplay
    {
      get => this._materialTypeDisplay;
    }

    /// <summary>Gets or sets the name of the original.</summary>
    /// <value>The name of the original.</value>
    public string OriginalName
    {
      get => this._data.OriginalName;
      set
      {
        if (value == this._data.OriginalName)
        {
          return;
        }

        // The stored name is trimmed, so it can differ from the incoming value; the equality check
        // above compares the untrimmed input.
        this._data.OriginalName = value.Trim();
        this.OnPropertyChanged("OriginalName");
      }
    }

    /// <summary>Gets or sets the description.</summary>
    /// <value>The description.</value>
    public string Description
    {
      get => this._data.Description;
      set
      {
        if (value == this._data.Description)
        {
          return;
        }

        this._data.Description = value;
        this.OnPropertyChanged("Description");
      }
    }

    /// <summary>Gets or sets a value indicating whether this instance is consumer modifiable.</summary>
    /// <value>
    /// <c>true</c> if this instance is consumer modifiable; otherwise, <c>false</c>.
    /// </value>
    public bool IsConsumerModifiable
    {
      get => this._data.IsConsumerModifiable;
      set
      {
        if (value == this._data.IsConsumerModifiable)
        {
          return;
        }

        this._data.IsConsumerModifiable = value;
        this.OnPropertyChanged("IsConsumerModifiable");
      }
    }

    /// <summary>Gets the material properties.</summary>
    /// <value>The material properties.</value>
    public IEnumerable<PropertyEditHandle> MaterialProperties
    {
      get
      {
        // The edit list is built once on first read and cached, so Apply only touches properties
        // that were actually shown or read.
        return this._materialProperties ??= this._data.GetEditProperties(this._materialPropertyTypes, false).ToList();
      }
    }

    /// <summary>Gets the composite material property values.</summary>
    /// <value>The property values.</value>
    public IEnumerable<CompositePropertyValueHandle> CompositePropertyValues
    {
      get => this._data.CompositePropertyValueCollection;
    }

    /// <summary>Gets the composite material configurations.</summary>
    /// <value>The configurations.</value>
    public IEnumerable<CompositeConfigurationHandle> CompositeConfigurations
    {
      get => this._data.CompositeConfigurationCollection;
    }

    /// <summary>Gets the members of the composite material.</summary>
    /// <value>The composite members.</value>
    public IEnumerable<CompositeMemberHandle> CompositeMembers
    {
      get => this._data.CompositeMemberCollection;
    }

    /// <summary>Initializes a new instance of the <see cref="CompositeMaterialItem"/> class.</summary>
    /// <param name="materialPropertyTypes">The material property types.</param>
    /// <param name="materialHandle">The material handle.</param>
    /// <param name="data">The data.</param>
    private CompositeMaterialItem(
      List<MaterialPropertyType> materialPropertyTypes,
      CompositeMaterialHandle materialHandle,
      CompositeMaterialHandle data)
    {
      this._materialPropertyTypes = materialPropertyTypes;

      this._materialHandle = materialHandle;
      this._data = data;

      // Looks up the display text by a key built from the enum name, such as "MaterialClassType_"
      // followed by the type; a missing key gives null.
      this._materialTypeDisplay = Resource.ResourceManager.GetString($"MaterialClassType_{this._data.MaterialType}");
    }

    /// <summary>Creates the existing.</summary>
    /// <param name="viewModel">The view model.</param>
    /// <param name="materialHandle">The material handle.</param>
    /// <returns></returns>
    public static CompositeMaterialItem CreateExisting(
      CompositeMaterialViewModel viewModel,
      CompositeMaterialHandle materialHandle)
    {
      // Existing materials are edited on a delayed-edit copy, so changes reach the stored handle
      // only when Apply runs.
      CompositeMaterialItem item = new(viewModel.MaterialPropertyTypes, materialHandle, materialHandle.CopyForDelayedEdit());
      item.PropertyChanged += viewModel.OnMaterialItemPropertyChanged;

      return item;
    }

    /// <summary>Creates the new.</summary>
    /// <param name="viewModel">The view model.</param>
    /// <param name="materialHandle">The material handle.</param>
    /// <returns></returns>
    public static CompositeMaterialItem CreateNew(CompositeMaterialViewModel viewModel, CompositeMaterialHandle materialHandle)
    {
      // New materials use the same handle for both roles, so edits land on it at once and Apply
      // skips the copy-back step.
      CompositeMaterialItem item = new(viewModel.MaterialPropertyTypes, materialHandle, materialHandle);
      item.PropertyChanged += viewModel.OnMaterialItemPropertyChanged;

      return item;
    }

    /// <summary>Creates the existing.</summary>
    /// <param name="materialPropertyTypes">The material property types.</param>
    /// <param name="materialHandle">The material handle.</param>
    /// <returns></returns>
    public static CompositeMaterialItem CreateExisting(List<MaterialPropertyType> materialPropertyTypes, CompositeMaterialHandle materialHandle) =>
      new(materialPropertyTypes, materialHandle, materialHandle.CopyForDelayedEdit());

    /// <summary>Makes copy of this composite material item.</summary>
    /// <param name="viewModel">The view model.</param>
    /// <param name="name">The name.</param>
    /// <returns>The newly created composite material item.</returns>
    public CompositeMaterialItem Copy(CompositeMaterialViewModel viewModel, string name)
    {
      // The copy is built from the working data, not the stored handle, so it includes edits that
      // have not been applied yet.
      CompositeMaterialHandle materialHandle = new(this._data)
      {
        OriginalName = name,
      };

      // A copy is a new material, so like CreateNew it edits its own handle directly.
      CompositeMaterialItem item = new(this._materialPropertyTypes, materialHandle, materialHandle);
      item.PropertyChanged += viewModel.OnMaterialItemPropertyChanged;

      return item;
    }

    /// <summary>Adds the composite material property value.</summary>
    /// <param name="compositePropertyValue">The composite property value.</param>
    public void AddCompositePropertyValue(CompositePropertyValueHandle compositePropertyValue) => this._data.CompositePropertyValueCollection.Add(compositePropertyValue);

    /// <summary>Removes the composite material property value.</summary>
    /// <param name="compositePropertyValue">The composite property value.</param>
    public void RemoveCompositePropertyValue(CompositePropertyValueHandle compositePropertyValue) =>
      this._data.CompositePropertyValueCollection.Remove(compositePropertyValue);

    /// <summary>Adds the composite material configuration.</summary>
    /// <param name="compositeConfiguration">The composite configuration.</param>
    public void AddCompositeConfiguration(CompositeConfigurationHandle compositeConfiguration) => this._data.CompositeConfigurationCollection.Add(compositeConfiguration);

    /// <summary>Removes the composite material configuration.</summary>
    /// <param name="compositeConfiguration">The composite configuration.</param>
    public void RemoveCompositeConfiguration(CompositeConfigurationHandle compositeConfiguration) =>
      this._data.CompositeConfigurationCollection.Remove(compositeConfiguration);

    /// <summary>Adds the composite material member.</summary>
    /// <param name="compositeMember">The composite member.</param>
    public void AddCompositeMember(CompositeMemberHandle compositeMember) => this._data.CompositeMemberCollection.Add(compositeMember);

    /// <summary>Removes the composite material member.</summary>
    /// <param name="compositeMember">The composite member.</param>
    public void RemoveCompositeMember(CompositeMemberHandle compositeMember) => this._data.CompositeMemberCollection.Remove(compositeMember);

    /// <summary>Applies this instance.</summary>
    public void Apply()
    {
      if (this._materialProperties is not null)
      {
        foreach (PropertyEditHandle editItem in this._materialProperties)
        {
          editItem.Apply();
        }
      }

      // Property edits are applied first so they land in the working data before that data is
      // copied to the stored handle; when both fields point to one handle, no copy is needed.
      if (!ReferenceEquals(this._materialHandle, this._data))
      {
        this._materialHandle.Set(this._data);
      }
    }
  }
}
