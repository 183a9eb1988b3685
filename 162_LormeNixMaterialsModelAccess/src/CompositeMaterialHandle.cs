/*
 * Keeps an editable, in-memory copy of one user-defined composite material. It holds the
 * consumer-modifiable flag and three child collections: property values, members and
 * configurations. The public collection properties load their collection from the provider the
 * first time they are read, while the copy constructors fill detached copies straight away.
 * CommitShape writes the material record first, then commits every collection that exists against
 * the resulting provider, and last deletes the members that were dropped. RollbackShape reloads or
 * resets the flag first and then rolls back each existing collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class CompositeMaterialHandle : UserDefinedMaterialHandle<ICompositeMaterialProvider>,
        IComposite,
        ICompositePackage,
        IUserDefinedComposite
    {
        /// <summary>
        /// Mirrors CompositeMaterial.IsConsumerModifiable; CommitShape and GetModel write it into
        /// the model they build.
        /// </summary>
        private bool _isConsumerModifiable;
        /// <summary>
        /// These three fields stay null until the matching property is first read or a copy
        /// constructor fills them; CommitShape and RollbackShape skip the ones still null.
        /// </summary>
        private CompositePropertyValueCollection _compositePropertyValueCollection;
        private CompositeConfigurationCollection _compositeConfigurationCollection;
        private CompositeMemberCollection _compositeMemberCollection;

        //*********************************************************************
        public override MaterialType MaterialType => MaterialType.CompositeUDM;

        public bool IsConsumerModifiable
        {
            get { return _isConsumerModifiable; }
            set
            {
                // Returning early on an equal value keeps PropertyChanged from firing when nothing
                // changed.
                if (value == _isConsumerModifiable)
                {
                    return;
                }

                _isConsumerModifiable = value;
                OnPropertyChanged( "IsConsumerModifiable" );
            }
        }

        public CompositePropertyValueCollection CompositePropertyValueCollection
        {
            get
            {
                // Loads on first read from the current Provider; for the member and property-value
                // collections a null provider gives an empty collection.
                if (_compositePropertyValueCollection == null)
                {
                    _compositePropertyValueCollection = new CompositePropertyValueCollection( Provider );
                }

                return _compositePropertyValueCollection;
            }
        }

        public IEnumerable<ICompositePropertyValue> CompositePropertyValues => CompositePropertyValueCollection;
 
        public CompositeConfigurationCollection CompositeConfigurationCollection
        {
            get
            {
                if (_compositeConfigurationCollection == null)
                {
                    _compositeConfigurationCollection = new CompositeConfigurationCollection( Provider );
                }

                return _compositeConfigurationCollection;
            }
        }

        public CompositeMemberCollection CompositeMemberCollection
        {
            get
            {
                if (_compositeMemberCollection == null)
                {
                    _compositeMemberCollection = new CompositeMemberCollection( Provider );
                }

                return _compositeMemberCollection;
            }
        }

        //*********************************************************************
        public override bool IsComposite => true;

        IEnumerable<ICompositePropertyValue> ICompositePackage.CompositeMaterialPropertyValues => _compositePropertyValueCollection;

        IEnumerable<ICompositeMemberItem> IComposite.CompositeMembers => _compositeMemberCollection;

        /// <summary>
        /// Goes through the lazy property, so asking this question loads the configurations from
        /// the provider if they were not read yet.
        /// </summary>
        bool IUserDefinedComposite.HasCompositeConfigurations => CompositeConfigurationCollection.Count > 0;

        //*********************************************************************
        internal CompositeMaterialHandle( ICompositeMaterialProvider compositeMaterialProvider )
            : base( compositeMaterialProvider )
        {
            // Takes the starting flag from the provider's stored model; the collections still load
            // only when first read.
            CompositeMaterial material = compositeMaterialProvider.CompositeMaterial;
            _isConsumerModifiable = material.IsConsumerModifiable;
        }

        public CompositeMaterialHandle( MaterialKey key )
            : base( key, MaterialType.CompositeUDM )
        {
            // A handle created from a key starts as not consumer-modifiable.
            _isConsumerModifiable = false;
        }

        public CompositeMaterialHandle( CompositeMaterialHandle material )
            : base( material )
        {
            _isConsumerModifiable = material._isConsumerModifiable;
            // Reading the source through its properties makes the source load its own collections
            // before they are copied item by item.
            _compositePropertyValueCollection = CopyProperties(material.CompositePropertyValueCollection);
            _compositeMemberCollection = CopyMembers(material.CompositeMemberCollection);
            _compositeConfigurationCollection = CopyConfigurations(material.CompositeConfigurationCollection);
        }

        public CompositeMaterialHandle( string name, CompositeMaterialHandle material )
            : base( name, material )
        {
            _isConsumerModifiable = material._isConsumerModifiable;
            _compositePropertyValueCollection = CopyProperties(material.CompositePropertyValueCollection);
            _compositeMemberCollection = CopyMembers(material.CompositeMemberCollection);
            _compositeConfigurationCollection = CopyConfigurations(material.CompositeConfigurationCollection);
        }

        /// <summary>
        /// Unlike the other copy constructors, this one gives every copied child the source child's
        /// Id, so the copy's children can later be matched to the originals by Id.
        /// CopyForDelayedEdit relies on this.
        /// </summary>
        internal CompositeMaterialHandle( Guid id, CompositeMaterialHandle material )
            : base( id, material )
        {
            _isConsumerModifiable = material._isConsumerModifiable;
            // Collections built without a provider start empty and are then filled by hand with
            // id-preserving copies.
            _compositePropertyValueCollection = new CompositePropertyValueCollection();
            foreach (CompositePropertyValueHandle propertyValue in material.CompositePropertyValueCollection)
            {
                _compositePropertyValueCollection.Add( new CompositePropertyValueHandle( propertyValue.Id, propertyValue) );
            }

            _compositeMemberCollection = new CompositeMemberCollection();
            foreach (CompositeMemberHandle memberItem in material.CompositeMemberCollection)
            {
                _compositeMemberCollection.Add( new CompositeMemberHandle( memberItem.Id, memberItem ) );
            }

            _compositeConfigurationCollection = new CompositeConfigurationCollection();
            foreach (CompositeConfigurationHandle configurationItem in material.CompositeConfigurationCollection)
            {
                _compositeConfigurationCollection.Add( new CompositeConfigurationHandle( configurationItem.Id, configurationItem ) );
            }
        }

        //*********************************************************************
        private void Initialize()
        {
            // Sets the flag through the property, so a listener sees the change when it was true.
            InitializeMaterial();
            IsConsumerModifiable = false;
        }

        //*********************************************************************
        public void Set( CompositeMaterial material )
        {
            // The base updates the shared material fields first, then the composite-only flag is
            // taken from the same model.
            SetMaterial( material );
            IsConsumerModifiable = material.IsConsumerModifiable;
        }

        //*********************************************************************
        protected override void SetShape( UserDefinedMaterialHandle userMaterial )
        {
            // The cast throws InvalidCastException if the source is not a composite handle. Each
            // collection's Set merges the source into the existing handles instead of swapping
            // collection objects; members are matched by Id and property values by property type
            // id.
            CompositeMaterialHandle composite = (CompositeMaterialHandle)userMaterial;
            IsConsumerModifiable = composite.IsConsumerModifiable;
            CompositePropertyValueCollection.Set(composite.CompositePropertyValueCollection);
            CompositeMemberCollection.Set(composite.CompositeMemberCollection);
            CompositeConfigurationCollection.Set(composite.CompositeConfigurationCollection);
        }

        /// <summary>
        /// Returns a new detached collection holding a copy of each handle made by its copy
        /// constructor; null input gives null.
        /// </summary>
        private CompositePropertyValueCollection CopyProperties(IEnumerable<CompositePropertyValueHandle> propertyDataCollection)
        {
            if (propertyDataCollection == null)
            {
                return null;
            }

            CompositePropertyValueCollection valueCollection = new CompositePropertyValueCollection();
            foreach (CompositePropertyValueHandle value in propertyDataCollection)
            {
                valueCollection.Add(new CompositePropertyValueHandle(value));   
            }
            return valueCollection;
        }

        /// <summary>
        /// Same pattern as CopyProperties; the member copy constructor does not carry the Id
        /// across.
        /// </summary>
        private CompositeMemberCollection CopyMembers( IEnumerable<CompositeMemberHandle> memberCollection)
        {
            if (memberCollection == null)
            {
                return null;
            }

            CompositeMemberCollection compositeMemberCollection = new CompositeMemberCollection();
            foreach (CompositeMemberHandle member in memberCollection)
            {
                compositeMemberCollection.Add( new CompositeMemberHandle(member) );
            }
            return compositeMemberCollection;
        }

        private CompositeConfigurationCollection CopyConfigurations( IEnumerable<CompositeConfigurationHandle> configurationCollection)
        {
            if (configurationCollection == null)
            {
                return null;
            }

            CompositeConfigurationCollection configurations = new CompositeConfigurationCollection();
            foreach (CompositeConfigurationHandle configuration in configurationCollection)
            {
                configurations.Add( new CompositeConfigurationHandle(configuration) );
            }
            return configurations;
        }

        //*********************************************************************
        protected override void RollbackShape()
        {
            // A handle with a provider goes back to the stored model; one without a provider goes
            // back to defaults.
            if (Provider != null)
            {
                Set(Provider.CompositeMaterial);
            }
            else
            {
                Initialize();
            }

            // Only collections that were loaded or copied have edits to undo; a null collection
            // will load fresh data when it is next read.
            if (_compositePropertyValueCollection != null)
            {
                _compositePropertyValueCollection.Rollback();
            }
            if (_compositeConfigurationCollection != null)
            {
                _compositeConfigurationCollection.Rollback();
            }
            if (_compositeMemberCollection != null)
            {
                _compositeMemberCollection.Rollback();
            }
        }

        //*********************************************************************
        protected override IUserDefinedMaterialProvider CommitShape( Transaction transaction, IUserDefinedMaterialCategoryProvider parentProviderBase, DataSyncInfo syncInfo )
        {
            ICompositeMaterialProvider provider;
            List<ICompositeMemberProvider> deletableMemberProviders;
            // The material record is written only when it was edited or has never been stored.
            // Otherwise the existing provider is reused so the children can still be committed
            // under it.
            if (Altered || Provider == null)
            {
                // The cast happens only in this branch and throws if the parent is not a composite
                // category provider.
                ICompositeMaterialCategoryProvider parentProvider = (ICompositeMaterialCategoryProvider)parentProviderBase;
                CompositeMaterial compositeMaterial = new CompositeMaterial( Key, OriginalName, Description, ApplicationGroup, IsObsolete, _isConsumerModifiable );

                // An existing record is updated; a new one is inserted under the parent category,
                // and the returned provider becomes the parent for the children below.
                provider = Provider != null ?
                    Provider.Update( transaction.Provider, compositeMaterial ) :
                    parentProvider.InsertComposite( transaction.Provider, compositeMaterial );

                syncInfo.SetHasChanges();
                // Hands OnCommitComplete and the new provider to the transaction, so the handle is
                // tied to the provider the commit produced.
                transaction.AddCallback( OnCommitComplete, provider );
            }
            else
            {
                provider = Provider;
            }

            // Children are committed in the order property values, members, configurations,
            // against the provider from this commit; a collection that was never created is
            // skipped through the null-conditional call.
            _compositePropertyValueCollection?.Commit( transaction, provider, syncInfo );
            // The member commit returns the originally loaded member providers that no longer have
            // an active handle. ToList takes a copy of that dictionary view before any deletion
            // runs.
            deletableMemberProviders = _compositeMemberCollection?.Commit( transaction, provider, syncInfo ).ToList();
            _compositeConfigurationCollection?.Commit( transaction, provider, syncInfo );

            // Example: members A, B and C were loaded and the active list now holds A and C, so
            // B's provider is deleted here after the configurations have been committed, and the
            // sync info is marked changed.
            if (deletableMemberProviders != null && deletableMemberProviders.Any())
            {
                foreach (ICompositeMemberProvider memberProvider in deletableMemberProviders)
                {
                    memberProvider.Delete( transaction.Provider, memberProvider );
                }
                syncInfo.SetHasChanges();
            }

            return provider;
        }

        //*********************************************************************
        public CompositeMaterial GetModel()
        {
            // A stored handle returns the provider's model, which does not show edits that are not
            // yet committed; an unsaved handle gets a new model built from its current fields.
            if (Provider != null)
            {
                return (CompositeMaterial)Provider.Material;
            }
            return new CompositeMaterial( Key, OriginalName, Description, ApplicationGroup, IsObsolete, _isConsumerModifiable );
        }

        //*********************************************************************
        public override UserDefinedMaterialHandle Copy()
        {
            return new CompositeMaterialHandle( this );
        }

        //*********************************************************************
        public override UserDefinedMaterialHandle Copy( string name )
        {
            return new CompositeMaterialHandle( name, this );
        }

        //*********************************************************************
        public CompositeMaterialHandle CopyForDelayedEdit()
        {
            // Keeps this handle's Id and, through the id-preserving constructor, every child Id,
            // so the edited copy can be merged back by Id.
            return new CompositeMaterialHandle( Id, this );
        }

        //*********************************************************************
        public bool IsConfiguredAsPackage()
        {
            // Counts as a package if any configuration has a selection, any member has a length or
            // quantity formula, or any property value has a formula; Guid.Empty means no formula.
            // Reading the three properties loads all three collections.
            if (this.CompositeConfigurationCollection.Any( config =>  config.SelectionList.Any())) 
            {
                return true;
            }

            if (this.CompositeMemberCollection.Any( m => m.LengthFormulaId != Guid.Empty || m.QuantityFormulaId != Guid.Empty))
            {
                return true;
            }

            if(this.CompositePropertyValueCollection.Any( p => p.FormulaId != Guid.Empty))
            {
                return true;
            }

            return false;
        }

    }
}
