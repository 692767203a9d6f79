/*
 * A WPF folder picker shows a tree of FolderData nodes rooted at a special folder, keeps the
 * chosen path in SelectFolder and raises bubbling OK and Cancel routed events for its host. A node
 * with subfolders first holds only a placeholder child, and expanding it in the tree reads the
 * real subfolders. The new-folder button creates a folder on disk under the selected node and puts
 * it in edit mode; when its name box loses focus, the folder is renamed or created again on disk.
 * SelectFolder follows the tree through root changes, expansion, selection and renames.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows;
using System.Diagnostics;
using System.Windows.Media;

namespace QFolder.Dialog
{
    public partial class FolderDialog : UserControl
    {
        #region 事件設計
        /// <summary>確認事件註冊
        /// 
        /// </summary>
        public static readonly RoutedEvent OKEvent =
            EventManager.RegisterRoutedEvent("OnOK", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FolderDialog));
        /// <summary>確認事件
        /// 
        /// </summary>
        public event RoutedEventHandler OnOK
        {
            // Handlers are stored by the routed-event system, so an element above this control can
            // also catch OnOK as it bubbles up.
            add { AddHandler(OKEvent, value); }
            remove { RemoveHandler(OKEvent, value); }
        }

        /// <summary>取消事件註冊
        /// 
        /// </summary>
        public static readonly RoutedEvent CancelEvent =
            EventManager.RegisterRoutedEvent("OnCancel", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FolderDialog));
        /// <summary>取消事件
        /// 
        /// </summary>
        public event RoutedEventHandler OnCancel
        {
            add { AddHandler(CancelEvent, value); }
            remove { RemoveHandler(CancelEvent, value); }
        }
        #endregion

        #region 相依性屬性
        /// <summary>根目錄
        /// 
        /// </summary>
        public static DependencyProperty RootProperty = DependencyProperty.Register(
            "Root", typeof(Environment.SpecialFolder), typeof(FolderDialog), new PropertyMetadata(Environment.SpecialFolder.DesktopDirectory, new PropertyChangedCallback(RootPropertyChange)));
        /// <summary>根目錄
        /// 
        /// </summary>
        [Category("FolderDialog")]
        public Environment.SpecialFolder Root
        {
            get { return (Environment.SpecialFolder)this.GetValue(RootProperty); }
            set { this.SetValue(RootProperty, value); }
        }
        /// <summary>
        /// Runs on every change of Root, but BuildRoot does nothing until the control has loaded;
        /// UserControl_Loaded then builds the tree from the current Root.
        /// </summary>
        static void RootPropertyChange(object obj, DependencyPropertyChangedEventArgs args)
        {
            FolderDialog dialog = obj as FolderDialog;
            if (dialog != null)
            {
                dialog.BuildRoot((Environment.SpecialFolder)args.NewValue);
            }
        }

        /// <summary>顯示增加按鈕
        /// 
        /// </summary>
        public static DependencyProperty IsShowAddFolderButtonProperty = DependencyProperty.Register(
            "IsShowAddFolderButton", typeof(bool), typeof(FolderDialog),new PropertyMetadata(true,new PropertyChangedCallback(IsShowAddFolderButtonPropertyChange)));
        /// <summary>顯示增加按鈕
        /// 
        /// </summary>
        [Category("FolderDialog")]
        public bool IsShowAddFolderButton
        {
            get { return (bool)this.GetValue(IsShowAddFolderButtonProperty); }
            set { this.SetValue(IsShowAddFolderButtonProperty, value); }
        }
        static void IsShowAddFolderButtonPropertyChange(object obj, DependencyPropertyChangedEventArgs args)
        {
            FolderDialog dialog = obj as FolderDialog;
            bool visibilty = (bool)args.NewValue;

            // Collapsed rather than Hidden, so the hidden button gives up its layout space.
            dialog.button_newfolder.Visibility = (visibilty) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>顯示確認按鈕
        /// 
        /// </summary>
        public static DependencyProperty IsShowConfirmButtonProperty = DependencyProperty.Register(
            "IsShowConfirmButton", typeof(bool), typeof(FolderDialog), new PropertyMetadata(true, new PropertyChangedCallback(IsShowConfirmButtonPropertyChange)));
        /// <summary>顯示確認按鈕
        /// 
        /// </summary>
        [Category("FolderDialog")]
        public bool IsShowConfirmButton
        {
            get { return (bool)this.GetValue(IsShowConfirmButtonProperty); }
            set { this.SetValue(IsShowConfirmButtonProperty, value); }
        }
        static void IsShowConfirmButtonPropertyChange(object obj, DependencyPropertyChangedEventArgs args)
        {
            FolderDialog dialog = obj as FolderDialog;
            bool visibilty = (bool)args.NewValue;

            // One flag drives both buttons, so OK and Cancel are shown or hidden together.
            dialog.button_cancel.Visibility = (visibilty) ? Visibility.Visible : Visibility.Collapsed;
            dialog.button_ok.Visibility = (visibilty) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>已選定路徑
        /// 
        /// </summary>
        public static DependencyProperty SelectFolderProperty = DependencyProperty.Register(
            "SelectFolder", typeof(string), typeof(FolderDialog), new PropertyMetadata(""));
        /// <summary>已選定路徑
        /// 
        /// </summary>
        [Category("FolderDialog")]
        public string SelectFolder
        {
            get { return (string)this.GetValue(SelectFolderProperty); }
            set { this.SetValue(SelectFolderProperty, value); }
        }
        #endregion

        /// <summary>資料集
        /// 
        /// </summary>
        public ObservableCollection<FolderData> FolderList { get; set; }

        /// <summary>建構式
        /// 
        /// </summary> 
        public FolderDialog()
        {
            FolderList = new ObservableCollection<FolderData>();

            InitializeComponent();
        }

        /// <summary>設定路徑起始點
        /// 
        /// </summary>
        /// <param name="root"></param>
        void BuildRoot(Environment.SpecialFolder root)
        {
            // Only a loaded control builds its tree, because the root's item container is looked
            // up below.
            if (this.IsLoaded == true)
            {
                string folder = Environment.GetFolderPath(root);
                // If the special folder has no existing directory, the tree and SelectFolder stay
                // as they were.
                if (System.IO.Directory.Exists(folder) == true)
                {
                    SelectFolder = folder;
                    // The tree holds one root node at a time, and at first its only child is the
                    // PartsQuery placeholder, if it has subfolders.
                    FolderList.Clear();
                    FolderList.Add(new FolderData(folder, false));

                    if (treeview.HasItems == true)
                    {
                        // Expanding the root container raises its Expanded event, which
                        // treeview_Expanded answers by selecting the root and reading its real
                        // subfolders; with no container generated yet, the root stays collapsed.
                        TreeViewItem item = treeview.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                        if (item != null)
                        {
                            item.IsExpanded = true;
                        }
                    }
                }
            }
        }

        #region UI Event
        /// <summary>確認按下
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_ok_Click(object sender, RoutedEventArgs e)
        {           
            // The event carries no path; the host reads SelectFolder when it handles OnOK.
            this.RaiseEvent(new RoutedEventArgs(OKEvent));
        }

        /// <summary>取消按下
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_cancel_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(CancelEvent));
        }

        /// <summary>展開
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeview_Expanded(object sender, RoutedEventArgs e)
        {
            // Expanded bubbles, so OriginalSource is the item actually opened, which can sit deep
            // in the tree.
            TreeViewItem item = e.OriginalSource as TreeViewItem;
            if (item != null)
            {
                FolderData header = item.Header as FolderData;
                // Expanding a folder also makes it the selected one and the current path.
                header.IsSelected = true;
                SelectFolder = header.FullName;

                // A list with items but IsQuery false holds only the placeholder, so the real
                // subfolders are read once; a folder with no subfolders has an empty list and is
                // skipped, and a folder already read is not read again.
                if(header.SubList.Count > 0 && header.IsQuery == false)
                {
                    header.AllQuery();
                }
            }
        }

        /// <summary>初始化完成
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // BuildRoot ignored Root changes made before load, so the root is built here from the
            // current value.
            BuildRoot(Root);

            if (FolderList.Count > 0)
            {
                var first = FolderList.First();
                first.IsSelected = true;
            }
        }

        /// <summary>選取變更
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeview_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A value that is not a FolderData, such as null when the selection clears, leaves
            // SelectFolder as it was.
            FolderData select = e.NewValue as FolderData;
            if (select != null)
            {
                SelectFolder = select.FullName;
            }
        }

        /// <summary>增加資料夾
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_newfolder_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected the button does nothing; otherwise the new folder goes under
            // the selected node, which is then opened to show it.
            FolderData parent = treeview.SelectedItem as FolderData;
            if (parent != null)
            {
                parent.AddNewFolder();
                parent.IsExpand = true;
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree: each child is tested before its own descendants,
        /// so the first match in that order wins, and a null start or no match returns null.
        /// </summary>
        public T GetFirstVisualChild<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);

                    if (child != null && child is T)
                    {
                        return (T)child;
                    }
                    T item = GetFirstVisualChild<T>(child);
                    if (item != null)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        private void textbox_newfoldername_LostFocus(object sender, RoutedEventArgs e)
        {
            // Once focus leaves, the box goes back to read-only.
            if (textbox_newfoldername.IsReadOnly == false)
            {
                textbox_newfoldername.IsReadOnly = true;
            }
        }

        /// <summary>
        /// Commits an edited name: Name is joined to the folder's parent path, and if that differs
        /// from FullName the folder is moved on disk. Example: C:\A\New Folder with Name set to
        /// Music moves to C:\A\Music.
        /// </summary>
        private void textbox_foldernameedit_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box != null)
            {
                FolderData target = box.DataContext as FolderData;
                if (target != null)
                {
                    DirectoryInfo temp = new DirectoryInfo(target.FullName);
                    if (temp.Exists == true)
                    {
                        string newpath = temp.Parent.FullName + "\\" + target.Name;
                        if (newpath != target.FullName)
                        {
                            try
                            {
                                System.IO.Directory.Move(target.FullName, newpath);
                                target.FullName = newpath;
                                // SelectFolder follows the rename only when the renamed node is
                                // the selected one.
                                if (target.IsSelected == true)
                                {
                                    SelectFolder = newpath;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A name that exists, is empty or is not valid renames nothing,
                                // and the folder shows its own name again.
                                Trace.WriteLine(ex.Message);
                                target.Name = temp.Name;
                            }
                        }
                    }
                    else
                    {
                        // A node whose folder is gone from disk gets it created again at its old
                        // path; the edited name is not applied.
                        System.IO.Directory.CreateDirectory(target.FullName);
                    }
                    // Edit mode ends whether the rename worked, failed or was not needed.
                    target.IsEdit = false;
                }             
            }
        }

        private TreeViewItem GetTreeViewitem(object sender)
        {
            // Walks up the visual parents from sender, sender included, and returns the nearest
            // TreeViewItem, or null past the top of the tree.
            DependencyObject control = (DependencyObject)sender;
            while (control != null)
            {
                if(control is TreeViewItem)
                {
                    return control as TreeViewItem;
                }
                control = VisualTreeHelper.GetParent(control);
            }
            return null;
        }

        private void textbox_foldernameedit_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box != null)
            {
                FolderData target = box.DataContext as FolderData;
                if (target != null)
                {
                    // Only a box bound to a node in edit mode takes keyboard focus, as with the
                    // one AddNewFolder just made; its LostFocus then commits the name.
                    if (target.IsEdit == true)
                    {
                        box.Focus();
                    }
                }
            }
        }
        #endregion
    }
    /// <summary>資料類別
    /// 
    /// </summary>
    public class FolderData : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by all nodes: one decoded image per icon number, so folders with the same number
        /// reuse one BitmapImage.
        /// </summary>
        private static Dictionary<int, System.Windows.Media.Imaging.BitmapImage> m_IconMap; //內建Icon集合
        private string m_Name;//檔案名稱
        private System.IO.DirectoryInfo m_Info; //檔案資訊
        private System.Windows.Media.Imaging.BitmapImage m_ICon;//Icon            
        /// <summary>
        /// These three flags reach bindings only through their property setters, which raise
        /// PropertyChanged.
        /// </summary>
        private bool m_IsSelected; //指示選擇            
        private bool m_IsEdit; //指示編輯
        private bool m_IsExpand; //指示展開

        /// <summary>子集
        /// 
        /// </summary>
        public ObservableCollection<FolderData> SubList { get; set; }
        /// <summary>名稱
        /// Setting it also points m_Info at the path, so a renamed folder is queried at its new place.
        /// </summary>
        public string FullName
        {
            get
            {
                return m_FullName;
            }
            set
            {
                m_FullName = value;
                m_Info = new System.IO.DirectoryInfo(value);
            }
        }
        private string m_FullName;
        /// <summary>指示查詢
        /// 
        /// </summary>
        public bool IsQuery { get; set; }

        /// <summary>建構式
        /// 
        /// </summary>
        static FolderData()
        {
            m_IconMap = new Dictionary<int, System.Windows.Media.Imaging.BitmapImage>();        
        }
        /// <summary>建構式
        /// 
        /// </summary>
        public FolderData()
        {
            // Builds the empty placeholder node that PartsQuery puts under a folder; it has no
            // path, name or icon.
            m_IsExpand = false;
            IsQuery = false;
            SubList = new ObservableCollection<FolderData>();
        }
        /// <summary>
        /// Builds a node for a folder path: name and icon come from the folder, then either all
        /// subfolders are read or, by default, only whether any exist.
        /// </summary>
        public FolderData(string fullname,bool allquery=false)
        {
            SubList = new ObservableCollection<FolderData>();
            FullName = fullname;
            m_Info = new System.IO.DirectoryInfo(FullName);
            m_Name = m_Info.Name;
            GetIcon();
            if(allquery == true)
            {
                AllQuery();
                IsQuery = true;
            }
            else
            {
                PartsQuery();
                IsQuery = false;
            }            
        }

        /// <summary>
        /// Adds a single empty placeholder when the folder has any subfolder, so the tree can show
        /// an expander without reading them all; a folder that can't be listed, such as one the
        /// user may not open, is traced and shows no children.
        /// </summary>
        public void PartsQuery()
        {
            try
            {
                if (m_Info.GetDirectories().Count() > 0)
                {
                    SubList.Add(new FolderData());
                }
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

        }
        /// <summary>
        /// Replaces the placeholder with one node per subfolder, each of which runs PartsQuery
        /// itself, so each expand reads only one level deeper.
        /// </summary>
        public void AllQuery()
        {
            SubList.Clear();
            foreach (var item in m_Info.GetDirectories())
            {
                SubList.Add(new FolderData(item.FullName, false));
            }
            IsQuery = true;
        }

        public void AddNewFolder()
        {
            // A folder never read holds at most the placeholder, so its subfolders are read first,
            // before the new one exists. An expand then does not read them again over the new
            // entry and its edit state.
            if (IsQuery == false)
            {
                AllQuery();
            }

            // Example: with New Folder and New Folder1 present, count 1 finds New Folder1 taken,
            // and count 2 gives New Folder2, which is created.
            string fullname = this.FullName + "\\New Folder";
            if (System.IO.Directory.Exists(fullname) == true)
            {
                int count = 1;
                do
                {
                    fullname = this.FullName + "\\New Folder" + count.ToString();
                    count++;
                } while (System.IO.Directory.Exists(fullname) == true);
            }

            System.IO.Directory.CreateDirectory(fullname);

            this.SubList.Add(new FolderData(fullname,false));

            // The new node is selected and put in edit mode, so its name box can take focus for
            // renaming.
            this.SubList.Last().IsSelected = true;
            this.SubList.Last().IsEdit = true;
        }

        /// <summary>Icon
        /// 
        /// </summary>
        private void GetIcon()
        {
            int number;
            // The number given out alongside the icon is the cache key; only the first node with a
            // given number converts its icon.
            System.Drawing.Icon icon = ExtractIcon.GetIcon(FullName, false, out number);

            if (m_IconMap.ContainsKey(number) == false)
            {
                // The icon becomes a WPF image by saving it as PNG to memory and decoding it from
                // that stream, which is rewound to the start first.
                System.Drawing.Bitmap bitmap = icon.ToBitmap();
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                var target = new System.Windows.Media.Imaging.BitmapImage();
                target.BeginInit();
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                target.StreamSource = stream;
                target.EndInit();

                m_IconMap.Add(number, target);
            }

            // The icon is disposed whether or not it was cached, since only the decoded image is
            // kept.
            icon.Dispose();
            ICon = m_IconMap[number];
        }

        #region 屬性
        /// <summary>指示展開
        /// 
        /// </summary>
        public bool IsExpand
        {
            get
            {
                return m_IsExpand;
            }
            set
            {
                m_IsExpand = value;
                Update("IsExpand");
            }
        }
        /// <summary>指示編輯
        /// 
        /// </summary>
        public bool IsEdit
        {
            get
            {
                return m_IsEdit;
            }
            set
            {
                m_IsEdit = value;
                Update("IsEdit");
            }
        }
        /// <summary>指示選取中
        /// 
        /// </summary> 
        public bool IsSelected
        {
            get
            {
                return m_IsSelected;
            }
            set
            {
                m_IsSelected = value;
                Update("IsSelected");
            }
        }
        /// <summary>Icon
        /// 
        /// </summary> 
        public System.Windows.Media.Imaging.BitmapImage ICon
        {
            get
            {
                return m_ICon;
            }
            set
            {
                m_ICon = value;
                Update("ICon");
            }
        }
        /// <summary>名稱
        /// 
        /// </summary> 
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                Update("Name");
            }
        }
        #endregion

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Notifies bindings by property name; the setters call it on every set, even when the
        /// value did not change, and it does nothing while no handler is attached.
        /// </summary>
        private void Update(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
    }
}
