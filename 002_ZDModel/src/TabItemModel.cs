/*
 * Describes one tab or menu entry that can hold a child list, forming a two-level tree through
 * TabItems and the Parent back link. Each setter stores its value and raises PropertyChanged with
 * the literal property name, even when the value is unchanged. IsChecked is the only setter with
 * side effects: it pushes the same value up through every ancestor. The two links are independent,
 * because adding a child to TabItems does not set its Parent, and the reverse is also true.
 */
using System.Collections.ObjectModel;
using ZDUtility;
using ZDUtility.Attributes;

namespace ZDModel
{
    public class TabItemModel : AbstractBaseInfo
    {
        /// <summary>
        /// 用于二级菜单
        /// </summary>
        public ObservableCollection<TabItemModel> TabItems
        {
            // Children for the second-level menu; null when the entry has no submenu.
            get { return tabItems; }
            set
            {
                tabItems = value;
                NotifyPropertyChanged("TabItems");
            }
        }
        /// <summary>
        /// 标题Name
        /// </summary>
        public string Key
        {
            get { return key; }
            set
            {
                key = value;
                NotifyPropertyChanged("Key");
            }
        }
        /// <summary>
        /// 标题内容
        /// </summary>
        public string Value
        {
            // Inside a getter there is no implicit value parameter, so the bare name reads the
            // field.
            get { return value; }
            set
            {
                // In a setter the bare name means the incoming parameter, so the field must be
                // written through this.
                this.value = value;
                NotifyPropertyChanged("Value");
            }
        }
        /// <summary>
        /// 全部用户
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
        /// 是否被选中
        /// </summary>
        public bool IsChecked
        {
            // Checking or unchecking a child also sets each ancestor, one level per recursive
            // call. For example, child.IsChecked = true sets its Parent, then that parent's
            // Parent, and so on. Ancestors raise their notifications before this item raises its
            // own.
            get { return isChecked; }
            set
            {
                isChecked = value;
                if (Parent != null)
                {
                    // Goes through the parent's setter, not its field, so the change keeps
                    // climbing and each ancestor notifies.
                    Parent.IsChecked = value;
                }
                NotifyPropertyChanged("IsChecked");
            }
        }
        /// <summary>
        /// 来源
        /// </summary>
        public object Source
        {
            get { return source; }
            set
            {
                source = value;
                NotifyPropertyChanged("Source");
            }
        }
        /// <summary>
        /// 二级菜单的父菜单
        /// </summary>
        public TabItemModel Parent
        {
            get { return parent; }
            set 
            { 
                parent = value;
                NotifyPropertyChanged("Parent");
            }
        }
        /// <summary>
        /// 属于二级菜单的菜单集合名
        /// 例如： TabType的TabItems为null
        /// </summary>
        public string Plate
        {
            get { return plate; }
            set { plate = value;
            NotifyPropertyChanged("Plate");
            }
        }
        /// <summary>
        /// 不选中项
        /// </summary>
        public bool IsNoSelected
        {
            get { return isNoSelected; }
            set { isNoSelected = value;
            NotifyPropertyChanged("IsNoSelected");
            }
        }

        /// <summary>
        /// Backing fields; the field named value is why the Value setter needs this.
        /// </summary>
        private string key;
        private string value;
        private bool isShowAll;
        private object source;
        private bool isChecked;
        private ObservableCollection<TabItemModel> tabItems;
        private TabItemModel parent;
        private string plate;
        private bool isNoSelected;
    }
}
