using LormeNix.Foundation.Utilities;
using LormeNix.Materials.API;
using LormeNix.Materials.API.Substitution;
using LormeNix.Materials.ModelAccess;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.Substitution
{
    public class ManualSubstituteViewModel : HandleBase
    {
        #region Private Members

        private ManualSubstituteWindow _view = null;

        private readonly ConsiderMaterialHandle _givenConsiderMaterial = null;
        private readonly string _givenMaterialName = null;
        private readonly string _givenConsiderListName = null;
        private readonly string _applicationCategoryName = null;
        private readonly bool _showSkipAndCancelButtons;  // Determines if the skip skipall and cancel are shown

        /// <summary>
        /// Replaced in the constructor by a copy of the given lists.
        /// </summary>
        private readonly List<ConsiderMaterialCollection> _considerLists
            = new List<ConsiderMaterialCollection>();

        private ConsiderMaterialCollection _selectedConsiderList = null;
        private List<ConsiderMaterialHandle> _considerMaterials
            = new List<ConsiderMaterialHandle>();

        private ConsiderMaterialHandle _selectedConsiderMaterial = null;

        private bool _useTillExit = false;

        #endregion

        #region Public Properties

        public ManualSubstituteWindow View
        {
            get { return _view; }
        }

        public string GivenMaterialName
        {
            get { return _givenMaterialName; }
        }

        public string GivenConsiderListName
        {
            get { return _givenConsiderListName; }
        }

        public string GivenApplicationCategoryName
        {
            get { return _applicationCategoryName; }
        }

        public bool ShowSkipAndCancelButtons
        {
            get { return _showSkipAndCancelButtons; }
        }

        public IEnumerable<ConsiderMaterialCollection> ConsiderLists
        {
            get { return _considerLists; }
        }

        public ConsiderMaterialCollection SelectedConsiderList
        {
            get { return _selectedConsiderList; }
            // Changing the list rebuilds the materials and tries to keep the same material
            // selected.
            set
            {
                if (value == _selectedConsiderList)
                {
                    return;
                }

                _selectedConsiderList = value;
                OnPropertyChanged("SelectedConsiderList");

                UpdateConsiderMaterials();
            }
        }

        public IEnumerable<ConsiderMaterialHandle> ConsiderMaterials
        {
            get { return _considerMaterials; }
        }

        public ConsiderMaterialHandle SelectedConsiderMaterial
        {
            get { return _selectedConsiderMaterial; }
            set
            {
                if (value == _selectedConsiderMaterial)
                {
                    return;
                }

                _selectedConsiderMaterial = value;
                OnPropertyChanged("SelectedConsiderMaterial");
            }
        }

        public bool UseTillExit
        {
            get
            {
                return _useTillExit;
            }
            set
            {
                if (value == _useTillExit)
                {
                    return;
                }

                _useTillExit = value;
                OnPropertyChanged("UseTillExit");
            }
        }
        #endregion

        #region Construction

        public ManualSubstituteViewModel(
                    ManualSubstituteWindow view,
                    ConsiderMaterialHandle givenConsiderMaterial,
                    ConsiderMaterialCollection givenConsiderList,
                    string applicationCategoryName,
                    IEnumerable<ConsiderMaterialCollection> considerLists,
                    bool showSkipAndCancelButtons,
                    string nullMaterialName,
                    string nullMaterialListName)
        {
            _view = view;
            _givenConsiderMaterial = givenConsiderMaterial;

            _givenMaterialName = givenConsiderMaterial == null ? nullMaterialName : givenConsiderMaterial.Name;
            _givenConsiderListName = givenConsiderList == null ? nullMaterialListName : givenConsiderList.Name;

            _applicationCategoryName = applicationCategoryName;

            _considerLists = considerLists.ToList();
            if (givenConsiderList != null)
            {
                // Matched by Id because the candidates are separate collection objects from the
                // given list.
                _selectedConsiderList = _considerLists.FirstOrDefault(cl => cl.Id == givenConsiderList.Id);
            }

            // If finding the current ConsiderList failed (perhaps the selected consider material could not be
            // linked to a consider list), we still need to show something. So we select the first consider list
            // and make the best of the situation.
            if (_selectedConsiderList == null)
            {
                // Null when there are no candidate lists; UpdateConsiderMaterials then clears the
                // materials.
                _selectedConsiderList = _considerLists.FirstOrDefault();
            }

            // Runs while _selectedConsiderMaterial is still null, so the first selection is always
            // the similar-size or first material.
            UpdateConsiderMaterials();

            // Enabled by default
            _useTillExit = true;

            _showSkipAndCancelButtons = showSkipAndCancelButtons;
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Selection order: same MaterialID as the current pick, then similar size to the given
        /// material, then first item, else null.
        /// </summary>
        private void UpdateConsiderMaterials()
        {
            if (_selectedConsiderList == null)
            {
                // A new list object is needed so that bindings refresh when the change
                // notification is raised.
                _considerMaterials = new List<ConsiderMaterialHandle>();
                _selectedConsiderMaterial = null;
            }
            else
            {
                _considerMaterials = _selectedConsiderList.ConsiderMaterials.ToList();

                // Re-select the given consider material's equivalent in the new list, if there is one
                if (_selectedConsiderMaterial != null)
                {
                    _selectedConsiderMaterial = _considerMaterials
                        .FirstOrDefault(m => m.MaterialID == _selectedConsiderMaterial.MaterialID);
                }

                // If we have not been able to set the selected material, this means that what we're
                // substituting is not available in this list. In that case, we select the material that
                // has a size closest to the given's size.
                if (_selectedConsiderMaterial == null)
                {
                    _selectedConsiderMaterial = SubstitutionsHelper.GetSimilarSizeMaterial(
                        _givenConsiderMaterial, _considerMaterials);

                    // If that didn't find anything, we finally just select the first one listed.
                    if (_selectedConsiderMaterial == null)
                    {
                        _selectedConsiderMaterial = _considerMaterials.FirstOrDefault();
                    }
                }
            }

            OnPropertyChanged("ConsiderMaterials");
            // The CanClick names raised below match no property of this class.
            OnPropertyChanged("SelectedConsiderMaterial");

            OnPropertyChanged("CanClickNextSize");
            OnPropertyChanged("CanClickPrevSize");
        }
        #endregion
    }
}
