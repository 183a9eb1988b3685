/*
 * Holds an ordered, observable list of task galleries for a gallery editor and keeps each
 * gallery's Sequence equal to its index in that list. The constructor sorts the supplied galleries
 * by Sequence and renumbers them from zero. Add, Remove, Replace and the move-up and move-down
 * commands all rely on that match, because they index the list by Sequence. Changing
 * SelectedGallery re-evaluates whether the move commands can run, and each later list change
 * raises a Galleries property change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using Prism.Commands;

namespace LormeNix.Reporting.UI.OutputTasks
{
    public class OutputTaskGalleriesUCViewModel : EmptyViewModel
    {
        #region fields

        ObservableCollection<ReportingOutputTaskGallery> _galleries;
        ReportingOutputTaskGallery _selectedGallery;
        string _title;
        bool _allowEditing;

        #endregion //fields

        #region ctor

        public OutputTaskGalleriesUCViewModel(IList<ReportingOutputTaskGallery> galleries, string title, bool allowEditing)
        {
            this._title = title;
            this._allowEditing = allowEditing;

            if (galleries != null)
            {
                // This is a deferred query, so it is enumerated here and again when the collection
                // is built; because the renumbering below keeps the relative order, the second
                // sort gives the same order.
                IEnumerable<ReportingOutputTaskGallery> sortedGalleries = from gallery in galleries
                                                                          orderby gallery.Sequence
                                                                          select gallery;

                // Renumbers the galleries into a contiguous run from zero, so sequences 2, 5, 9
                // become 0, 1, 2; ties keep their input order because orderby is a stable sort.
                int expectedSequence = 0;

                foreach (var gallery in sortedGalleries)
                {
                    if (gallery.Sequence != expectedSequence)
                    {
                        //If the gap in sequence is large, other items between this and the previous need to move up.
                        gallery.Sequence = expectedSequence;
                    }

                    expectedSequence++;
                }

                this._galleries = new ObservableCollection<ReportingOutputTaskGallery>(sortedGalleries);
            }
            else
            {
                this._galleries = new ObservableCollection<ReportingOutputTaskGallery>();
            }

            MoveUpCommand = new DelegateCommand<object>(OnMoveUp, CanExecuteMoveUp);
            MoveDownCommand = new DelegateCommand<object>(OnMoveDown, CanExecuteMoveDown);
        }

        #endregion //ctor

        #region properties

        public string Title
        {
            get { return _title; }
        }

        public IEnumerable<ReportingOutputTaskGallery> Galleries
        {
            get { return this._galleries; }
        }

        public ReportingOutputTaskGallery SelectedGallery
        {
            get
            {
                return this._selectedGallery;
            }
            set
            {
                if (this._selectedGallery != value)
                {
                    this._selectedGallery = value;
                    // Raised before the property change so the move buttons reflect the position
                    // of the newly selected gallery.
                    MoveUpDownCanExecuteCommandChanged();
                    OnPropertyChanged("SelectedGallery");
                }
            }
        }

        public int NextSequenceValue
        {
            // Equals the Sequence the next appended gallery takes, since Sequence matches list
            // index.
            get { return this._galleries.Count; }
        }

        public bool AllowEditing
        {
            get { return this._allowEditing; }
        }

        public DelegateCommand<object> MoveUpCommand { get; private set; }

        public DelegateCommand<object> MoveDownCommand { get; private set; }

        /// <summary>
        /// Assigned by whoever owns this view model; nothing in this class sets or invokes it.
        /// </summary>
        public ICommand EditItemCommand { get; set; }

        #endregion //properties

        #region methods

        #region public methods

        public void AddGallery(ReportingOutputTaskGallery newGallery)
        {
            if (newGallery != null)
            {
                newGallery.Sequence = _galleries.Count;

                this._galleries.Add(newGallery);

                // Selecting the new gallery also refreshes the enabled state of the move commands
                // through the setter.
                SelectedGallery = newGallery;

                OnPropertyChanged("Galleries");
            }
        }

        public void RemoveGallery(ReportingOutputTaskGallery gallery)
        {
            // Example: removing Sequence 1 from four galleries renumbers the items at indexes 2
            // and 3 to 1 and 2, and the removal then shifts them into exactly those indexes.
            if (gallery != null && this._galleries.Contains(gallery))
            {
                //Decrement the sequence number of all subsequence task galleries so they 
                //are in valid sequence order.
                for (int seq = gallery.Sequence + 1; seq < this._galleries.Count; seq++)
                {
                    this._galleries[seq].Sequence--;
                }

                this._galleries.Remove(gallery);

                OnPropertyChanged("Galleries");
                MoveUpDownCanExecuteCommandChanged();
            }
        }

        public void ReplaceGallery(ReportingOutputTaskGallery oldGallery, ReportingOutputTaskGallery newGallery)
        {
            if (oldGallery != null && this._galleries.Contains(oldGallery))
            {
                // The old gallery's Sequence is its list index; newGallery is used without a null
                // check, so callers must pass a non-null one.
                int index = oldGallery.Sequence;

                newGallery.Sequence = index;

                this._galleries[index] = newGallery;

                OnPropertyChanged("Galleries");
            }
        }

        #endregion //public methods

        #region private methods

        private void MoveUpDownCanExecuteCommandChanged()
        {
            this.MoveUpCommand.RaiseCanExecuteChanged();
            this.MoveDownCommand.RaiseCanExecuteChanged();
        }

        private bool CanExecuteMoveUp(object parameter)
        {
            // Disabled with no selection and for the first gallery, whose Sequence is 0.
            if (this.SelectedGallery != null && this.SelectedGallery.Sequence > 0)
            {
                return true;
            }

            return false;
        }

        private void OnMoveUp(object parameter)
        {
            int prevIndex = this.SelectedGallery.Sequence - 1;

            int currentIndex = this.SelectedGallery.Sequence;

            // Swaps the two Sequence values and then the list positions: with the selection at 2,
            // it becomes 1, the gallery at 1 becomes 2, and Move(2, 1) puts both into matching
            // slots.
            this._galleries[prevIndex].Sequence++;
            this._galleries[currentIndex].Sequence--;

            this._galleries.Move(currentIndex, prevIndex);

            OnPropertyChanged("Galleries");
            MoveUpDownCanExecuteCommandChanged();
        }

        private bool CanExecuteMoveDown(object parameter)
        {
            // Disabled with no selection and for the last gallery, whose Sequence is Count - 1.
            if (this.SelectedGallery != null && this.SelectedGallery.Sequence < this._galleries.Count - 1)
            {
                return true;
            }

            return false;
        }

        private void OnMoveDown(object parameter)
        {
            int nextIndex = this.SelectedGallery.Sequence + 1;

            int currentIndex = this.SelectedGallery.Sequence;

            this._galleries[currentIndex].Sequence++;
            this._galleries[nextIndex].Sequence--;

            // Moving the next gallery up into the current slot is the same swap as moving the
            // selected gallery down one place.
            this._galleries.Move(nextIndex, currentIndex);

            OnPropertyChanged("Galleries");

            MoveUpDownCanExecuteCommandChanged();
        }

        #endregion //private methods

        #endregion //methods
    }
}
