/*
 * Holds the state of a tab strip: the top-level items, a second item list, the colours the view
 * binds to, and the current selection. IsSelected is the one setter with logic. It unchecks the
 * previous TabItemModel and checks the new one. Because TabItemModel.IsChecked climbs to parents,
 * that also updates each ancestor menu. All other setters store the value and notify under a
 * literal name.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace ZDModel
{
    public class TabModel : AbstractBaseInfo
    {
        /// <summary>
        /// 标题列表
        /// </summary>
        public ObservableCollection<TabItemModel> TabItems
        {
            get { return tabItems; }
            set
            {
                tabItems = value;
                NotifyPropertyChanged("TabItems");
            }
        }
        /// <summary>
        ///窗口是否显示全部账户 版块显示在右边
        /// </summary>
        public bool IsShowAll
        {
            get { return isShowAll; }
            set
            {
                isShowAll = value;
                NotifyPropertyChanged("IsShowAll");
            }
        }
       
        
        /// <summary>
        /// 点击版块，出现的版块分类
        /// </summary>
        public Brush BgBrush
        {
            get { return bgBrush; }
            set
            {
                bgBrush = value;
                NotifyPropertyChanged("BgBrush");
            }
        }
        /// <summary>
        /// 标题字体颜色
        /// </summary>
        public Brush FBrush
        {
            get { return fBrush; }
            set
            {
                fBrush = value;
                NotifyPropertyChanged("FBrush");
            }
        }
        /// <summary>
        /// 鼠标移动状态下字体颜色
        /// </summary>
        public Brush OverBrush
        {
            get { return overBrush; }
            set
            {
                overBrush = value;
                NotifyPropertyChanged("OverBrush");
            }
        }
        /// <summary>
        /// 显示模式
        /// </summary>
        public Brush AppearanceBrush
        {
            get { return appearanceBrush; }
            set
            {
                appearanceBrush = value;
                NotifyPropertyChanged("AppearanceBrush");
            }
        }
        /// <summary>
        /// 鼠标点击
        /// </summary>
        public Brush SelectedBrush
        {
            get { return selectedBrush; }
            set
            {
                selectedBrush = value;
                NotifyPropertyChanged("SelectedBrush");
            }
        }
        /// <summary>
        /// 鼠标点击
        /// </summary>
        public Brush SelectedForBrush
        {
            get { return selectedForBrush; }
            set
            {
                selectedForBrush = value;
                NotifyPropertyChanged("SelectedForBrush");
            }
        }
        /// <summary>
        /// 当前选择项
        /// </summary>
        public TabItemModel IsSelected
        {
            get { return isSelected; }
            set
            {
                if (value !=isSelected && value!=null)
                {
                    // Uncheck runs before check on purpose. If the old and new items share a
                    // Parent, the uncheck first sets that parent false and the check then sets it
                    // back to true. With the order reversed, the shared parent would end up false.
                    if (isSelected != null)
                    {
                        isSelected.IsChecked = false;
                    }
                    if (value != null)
                    {
                        // Via TabItemModel.IsChecked this also marks every ancestor of the new
                        // item as checked.
                        value.IsChecked = true;
                    }
                    isSelected = value;
                    // Notification goes out only after both items have changed their IsChecked
                    // state, so a handler sees the final state.
                    NotifyPropertyChanged("IsSelected");

                }
            }
        }
        /// <summary>
        /// 窗口是否显示在外
        /// </summary>
        public bool IsTop
        {
            get { return isTop; }
            set { isTop = value;
            NotifyPropertyChanged("IsTop");
            }
        }

        private ObservableCollection<TabItemModel> tabItems;
        /// <summary>
        /// Second item list, separate from tabItems; this class never fills it or links it to the
        /// selection.
        /// </summary>
        private ObservableCollection<TabItemModel> tabItemItems;
        private bool isShowAll;
        private bool isTop;
        private Brush bgBrush;
        private Brush fBrush;
        private Brush overBrush;
        private Brush selectedForBrush;
        private Brush selectedBrush;
        private Brush appearanceBrush;
        private TabItemModel isSelected;

        /// <summary>
        /// Notifies only when the collection reference is replaced.
        /// </summary>
        public ObservableCollection<TabItemModel> TabItemItems
        {
            get { return tabItemItems; }
            set
            {
                tabItemItems = value;
                NotifyPropertyChanged("TabItemItems");
            }
        }
    }
}
