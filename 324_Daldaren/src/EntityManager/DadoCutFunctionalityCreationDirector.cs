/*
 * Gathers every clickable dado-cut primitive for one truss and merges them into a single provider.
 * Existing dado-cut entities are taken from the truss's own entity list, and qualifying chord
 * members come from one level down inside components. Each cut gets an edit/delete provider and
 * each chord gets an add provider; all are built with the same commands and display properties
 * passed in here. The providers are combined in the order they are built: cut providers first,
 * then chord providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Geometry.Utilities;
using LormeNix.TrussDesignEngine.Commands;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Responsible for creating a dado cut DrawingPrimitives provider containing primitives corresponding to the dado cut operations of deleting,
    /// editing, and creating.
    /// </summary>
    internal sealed class DadoCutFunctionalityCreationDirector
    {
        private ITrussProfile _truss;
        private AddDadoCutCommand _addDadoCutCommand;
        private DeleteDadoCutCommand _deleteDadoCutCommand;
        private EditDadoCutCommand _editDadoCutCommand;
        private DisplayDadoCutProperties _displayProperties;

        public DadoCutFunctionalityCreationDirector(
            ITrussProfile truss,
            DeleteDadoCutCommand deleteDadoCutCommand,
            AddDadoCutCommand addDadoCutCommand,
            EditDadoCutCommand editDadoCutCommand,
            DisplayDadoCutProperties displayProperties)
        {
            _truss = truss ?? throw new ArgumentNullException("truss");
            _addDadoCutCommand = addDadoCutCommand ?? throw new ArgumentNullException("addDadoCutCommand");
            _deleteDadoCutCommand = deleteDadoCutCommand ?? throw new ArgumentNullException("deleteDadoCutCommand");
            _editDadoCutCommand = editDadoCutCommand ?? throw new ArgumentNullException("editDadoCutCommand");
            _displayProperties = displayProperties ?? throw new ArgumentNullException("displayProperties");
        }

        public DadoCutFunctionalityProvider CreateDadoCutFunctionalityProvider()
        {
            List<DadoCutFunctionalityProvider> builderProducts = new List<DadoCutFunctionalityProvider>();

            // Only the truss's direct entities are checked for dado cuts. The OfType/Cast chain
            // turns them into an EntityBase list so that chord members can be appended to the same
            // list.
            List<EntityBase> dadoEntities = _truss.TrussDesignEntities.OfType<TrussDesignDadoCut>().ToList<TrussDesignDadoCut>().Cast<EntityBase>().ToList<EntityBase>();

            dadoEntities.AddRange(GetChordMembers());

            // The two type checks below are independent rather than if/else, so each entity is
            // tested against both types.
            foreach (EntityBase entity in dadoEntities)
            {
                TrussDesignDadoCut dadoToEdit = entity as TrussDesignDadoCut;

                if (dadoToEdit != null)
                {
                    DadoCutEditFunctionalityCreator dadoEditCreator = new DadoCutEditFunctionalityCreator(
                        _truss,
                        dadoToEdit,
                        _deleteDadoCutCommand,
                        _editDadoCutCommand);

                    DadoCutFunctionalityProvider dadoEditProvider = dadoEditCreator?.CreateDadoCutFunctionalityProvider();

                    // A null provider is left out rather than passed to Combine.
                    if (dadoEditProvider != null)
                    {
                        builderProducts.Add(dadoEditProvider);
                    }
                }

                TrussDesignWoodMember chord = entity as TrussDesignWoodMember;

                if (chord != null)
                {
                    // Create members with click-areas corresponding to the edges of these relevant truss design members.
                    ChordMemberDadoCutFunctionalityCreator chordMemberCreator =
                        new ChordMemberDadoCutFunctionalityCreator(_truss, chord, _addDadoCutCommand, _displayProperties);

                    DadoCutFunctionalityProvider chordMemberProvider = chordMemberCreator?.CreateDadoCutFunctionalityProvider();
                    if (chordMemberProvider != null)
                    {
                        builderProducts.Add(chordMemberProvider);
                    }
                }
            }

            // Combine receives the providers in list order, which is edit providers for existing
            // cuts followed by add providers for chords.
            return DadoCutFunctionalityProvider.Combine(builderProducts);
        }

        /// <summary>
        /// Returns TrussDesignChordMember children of top-level TrussDesignComponent entities that
        /// are top or bottom chords, are not on flat, and have a non-empty polygon. Only one level
        /// of nesting is searched. Example: a component holding an on-flat top chord and a bottom
        /// chord with four polygon points yields only the bottom chord.
        /// </summary>
        private List<TrussDesignWoodMember> GetChordMembers()
        {
            List<TrussDesignWoodMember> woodMembers = new List<TrussDesignWoodMember>();

            foreach (IEntity entity in _truss.TrussDesignEntities)
            {
                TrussDesignComponent component = entity as TrussDesignComponent;

                if (component != null)
                {
                    foreach (IEntity childEntity in component.Entities)
                    {
                        TrussDesignChordMember tdcm = childEntity as TrussDesignChordMember;

                        if (tdcm != null)
                        {
                            if (tdcm.Member.MemberType == LormeNix.FabricatedItems.MemberType.TopChord
                                || tdcm.Member.MemberType == LormeNix.FabricatedItems.MemberType.BottomChord)
                            {
                                // The polygon must have points because the chord add creator
                                // builds its clickable outline from it.
                                if (tdcm.Member.IsOnFlat == false
                                    && tdcm.Member.Polygon.Count != 0)
                                {
                                    woodMembers.Add(tdcm);
                                }
                            }
                        }
                    }
                }
            }

            return woodMembers;
        }
    }
}
