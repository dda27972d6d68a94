/*
 * Holds the bindable state of a search box: the typed text, the matching contract list, the chosen
 * contract, the tab types and their commands, and a set of brushes for styling. Almost every
 * setter raises PropertyChanged, so a bound WPF view refreshes on each assignment. FilterContract
 * is the entry point: a new text value sets IsShowFilter and is handed to ValueChangedEvent
 * listeners. Those listeners are expected to fill ListFilterContract.
 */
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using ZDUtility.Attributes;

namespace ZDModel
{
    /// <summary>
    /// Callback type for ValueChangedEvent; it receives the new search text.
    /// </summary>
    public delegate void ValueChanged(string value);
    public class SearchModel : AbstractBaseInfo
    {
        /// <summary>
        /// Raised only from the FilterContract setter, and only when the text actually changes.
        /// </summary>
        public event ValueChanged ValueChangedEvent;
        private ICommand _SearchCommand;
        private ICommand _SelectedCommand;
        private ICommand _ResultCommand;
        private ICommand _TabChangedCommand;
        /// <summary>
        /// Current result list; replacing the whole sequence is what triggers a view refresh, since
        /// an IEnumerable raises no events of its own.
        /// </summary>
        public IEnumerable<SearchContractModel> ListFilterContract
        {
            get { return listFilterContract; }
            set
            {
                listFilterContract = value; NotifyPropertyChanged("ListFilterContract");
            }
        }
        /// <summary>
        /// Second result list, kept apart from ListFilterContract and notified under its own name;
        /// this class never copies between the two.
        /// </summary>
        public IEnumerable<SearchContractModel> OldListFilterContract
        {
            get { return oldListFilterContract; }
            set
            {
                oldListFilterContract = value; NotifyPropertyChanged("OldListFilterContract");
            }
        }
        public SearchContractModel SelectedFilterContract
        {
            get { return selectedFilterContract; }
            set 
            { 
                selectedFilterContract = value; NotifyPropertyChanged("SelectedFilterContract");
            }
        }
        /// <summary>
        /// Set from outside; this class never changes it itself, so callers decide when "nothing
        /// found" is shown.
        /// </summary>
        public bool IsNoFindFilter
        {
            get { return isNoFindFilter; }
            set { isNoFindFilter = value; NotifyPropertyChanged("IsNoFindFilter"); }
        }
        public bool IsShowFilter
        {
            get { return isShowFilter; }
            set
            {
                // Notifies only on a real change. Setting false when it is already false raises
                // nothing.
                if (value != isShowFilter)
                { 
                    isShowFilter = value;
                    NotifyPropertyChanged("IsShowFilter");
                }
                
            }
        }
        /// <summary>
        /// Setting the text drives the rest of the model. Steps run in this order: store the text,
        /// update IsShowFilter, call ValueChangedEvent, then notify FilterContract.
        /// </summary>
        public string FilterContract
        {
            get { return filterContract; }
            set
            {
                string _value = value;
                // Same text as before does nothing: no visibility change, no event, no
                // notification.
                if (_value != filterContract)
                {
                    filterContract = _value;
                    // Any non-empty text shows the filter and empty text hides it. For example,
                    // "IF" makes IsShowFilter true, and clearing to "" makes it false.
                    if (value.Length > 0)
                    {
                        IsShowFilter = true;
                    }
                    else
                    {
                        IsShowFilter = false;
                    }
                    // Listeners run before PropertyChanged for FilterContract, so a handler that
                    // sets ListFilterContract has its list notification go out first.
                    if (ValueChangedEvent != null)
                    {
                        ValueChangedEvent(_value);
                    }
                    // With no argument, the CallerMemberName parameter of NotifyPropertyChanged is
                    // filled by the compiler with "FilterContract". The same holds for each bare
                    // call below.
                    NotifyPropertyChanged();
                }
            }
        }
        public SearchTabType SearchTabType
        {
            get { return searchTabType; }
            set
            {
                searchTabType = value;
                NotifyPropertyChanged();
            }
        }
        public LanType LanType
        {
            get { return lanType; }
            set
            {
                lanType = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Command slots are assigned by the owner of the model. Each assignment notifies so that a
        /// binding set up earlier picks up a command assigned later.
        /// </summary>
        public ICommand SearchCommand
        {
            get { return _SearchCommand; }
            set
            {
                _SearchCommand = value;
                NotifyPropertyChanged();
            }
        }
        public ICommand SelectedCommand
        {
            get { return _SelectedCommand; }
            set
            {
                _SelectedCommand = value;
                NotifyPropertyChanged();
            }
        }
        public ICommand ResultCommand
        {
            get { return _ResultCommand; }
            set
            {
                _ResultCommand = value;
                NotifyPropertyChanged();
            }
        }
        public ICommand TabChangedCommand
        {
            get { return _TabChangedCommand; }
            set
            {
                _TabChangedCommand = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Brush properties only carry colours for the view, and each one notifies on every set.
        /// </summary>
        private Brush _TabFontColor;
        public Brush TabFontColor
        {
            get
            {
                return _TabFontColor;
            }
            set
            {
                _TabFontColor = value;
                NotifyPropertyChanged();
            }
        }
        private Brush _TabFontActionColor;
        public Brush TabFontActionColor
        {
            get
            {
                return _TabFontActionColor;
            }
            set
            {
                _TabFontActionColor = value;
                NotifyPropertyChanged();
            }
        }
        private Brush _BackGround;
        public Brush BackGround
        {
            get { return _BackGround; }
            set
            {
                _BackGround = value;
                NotifyPropertyChanged();
            }
        }

        private Brush _ListFontBrush;

        public Brush ListFontBrush
        {
            get { return _ListFontBrush; }
            set { _ListFontBrush = value; NotifyPropertyChanged(); }
        }
        private Brush _ListFontEXBrush;

        public Brush ListFontEXBrush
        {
            get { return _ListFontEXBrush; }
            set { _ListFontEXBrush = value; NotifyPropertyChanged(); }
        }
        private Brush _SelectedFontBrush;

        public Brush SelectedFontBrush
        {
            get { return _SelectedFontBrush; }
            set { _SelectedFontBrush = value; NotifyPropertyChanged(); }
        }
        private Brush _MouseMoveFontBrush;

        public Brush MouseMoveFontBrush
        {
            get { return _MouseMoveFontBrush; }
            set { _MouseMoveFontBrush = value; NotifyPropertyChanged(); }
        }
        private Brush _BorderColor;
        public Brush BorderColor 
        {
            get { return _BorderColor; }
            set { _BorderColor = value; NotifyPropertyChanged(); }
        }

        private IEnumerable<SearchContractModel> oldListFilterContract;
        private SearchTabType searchTabType;
        private LanType lanType;
        private string filterContract;
        private bool isShowFilter;
        private bool isNoFindFilter;
        private SearchContractModel selectedFilterContract;
        /// <summary>
        /// Tab types offered to the view; an assigned array is kept by reference, not copied.
        /// </summary>
        private SearchTabType[] searchTabTypes;
        private IEnumerable<SearchContractModel> listFilterContract;

        public SearchTabType[] SearchTabTypes
        {
            get { return searchTabTypes; }
            set
            {
                searchTabTypes = value;
                NotifyPropertyChanged();
            }
        }
    }
}
