/*
 * Presents a flat list of INode entries for binding. Each ListItemViewModel wraps one node, turns
 * its drawing icon into a frozen WPF image the first time it is read, and reports selection
 * changes to its owning ListViewModel. AddItems adds nodes one by one but skips any whose name
 * already appears in the list, comparing case-insensitively in the current culture.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.DataManagement.Addin.UI.Currency;

namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
    public class ListItemViewModel : NotifyPropertyChanged
    {
        #region members

        protected readonly INode m_data;
        private ListViewModel m_listVM;
        private ImageSource m_icon;
        private bool m_IsSelected;

        #endregion members
        #region constructors

        /// <summary>
        /// Only data is checked for null; listVM is used without a check by the IsSelected setter.
        /// </summary>
        internal ListItemViewModel(INode data, ListViewModel listVM)
        {
            if (data == null)
            {
                throw new System.ArgumentNullException(nameof(data), "entity data can't be null");
            }

            m_data = data;
            m_listVM = listVM;
        }

        #endregion constructors
        #region properties

        public string DisplayName
        {
            get { return m_data.Name; }
        }

        public ImageSource Icon
        {
            get
            {
                // A null source icon is not cached, so each read checks m_data.Icon again until
                // one appears.
                if (m_icon == null)
                {
                    if (m_data.Icon == null)
                    {
                        return null;
                    }
                    // These steps are necessary for the cross thread execution.
                    MemoryStream memoryStream = new MemoryStream();
                    m_data.Icon.Save(memoryStream, ImageFormat.Png);
                    // Save leaves the stream at its end; rewinding lets BitmapImage decode from
                    // the start.
                    memoryStream.Position = 0;

                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.StreamSource = memoryStream;
                    image.EndInit();
                    image.Freeze();
                    m_icon = image;
                }
                return m_icon;
            }
        }

        public INode Data
        {
            get { return m_data; }
        }

        public bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                // Only a real change raises the event and touches the list. Deselecting clears the
                // list's SelectedItem whichever item it holds at that moment.
                if (value != m_IsSelected)
                {
                    m_IsSelected = value;
                    RaisePropertyChanged("IsSelected");
                    if (m_IsSelected)
                    {
                        m_listVM.SelectedItem = this;
                    }
                    else
                    {
                        m_listVM.SelectedItem = null;
                    }
                }
            }
        }

        #endregion properties
    }

    internal class ListViewModel : NotifyPropertyChanged
    {
        #region Members

        private INavigationModel m_navigationModel;

        private readonly ObservableCollection<ListItemViewModel> m_items;
        private ListItemViewModel m_selectedItem;

        #endregion Members
        #region Constructors

        public ListViewModel(INavigationModel navigationModel)
        {
            m_navigationModel = navigationModel;
            m_items = new ObservableCollection<ListItemViewModel>();
        }

        #endregion Constructors
        #region Properties

        public ObservableCollection<ListItemViewModel> Items
        {
            get { return m_items; }
        }

        public INavigationModel NavigationModel
        {
            get { return m_navigationModel; }
        }

        /// <summary>
        /// HasSelection is computed from this field and raises no change notification of its own.
        /// </summary>
        public ListItemViewModel SelectedItem
        {
            get { return m_selectedItem; }
            set
            {
                m_selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        public bool HasSelection
        {
            get { return m_selectedItem != null; }
        }
        #endregion Properties
        #region privates

        /// <summary>
        /// Names such as "Part" and "PART" count as equal, so the later one is dropped silently;
        /// the public overload still returns its new wrapper.
        /// </summary>
        private void AddItem(ListItemViewModel newItem)
        {
            ListItemViewModel sameName = Items.FirstOrDefault(item => string.Compare(item.DisplayName, newItem.DisplayName, StringComparison.CurrentCultureIgnoreCase) == 0);

            if (sameName == null)
            {
                Items.Add(newItem);
            }
        }

        #endregion privates
        #region publics

        public ListItemViewModel AddItem(INode newItem)
        {
            ListItemViewModel newVMItem = new ListItemViewModel(newItem, this);
            AddItem(newVMItem);
            return newVMItem;
        }

        public void ClearItems()
        {
            Items.Clear();
        }

        /// <summary>
        /// A null list is ignored. ObservableCollection raises its own event on each add, and the
        /// extra "Items" notification is raised once at the end.
        /// </summary>
        public void AddItems(List<INode> items)
        {
            if (items != null)
            {
                items.ForEach(iND =>
                {
                    this.AddItem(iND);
                });

                this.RaisePropertyChanged("Items");
            }
        }

        #endregion publics
    }
}
