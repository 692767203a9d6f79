/*
 * A WPF user control that shows the devices from DataControl in a grid grouped by ParentID and
 * lets the user play, upload or reset alert sounds. Per-row buttons act on one device, and the
 * toolbar handlers act on the current selection. Whenever an NVR/DVR parent is involved, the user
 * must confirm, because the change spreads to all its channels. Every change is followed by
 * LoadDevice so the grid shows the fresh database state. Row clicks toggle selection instead of
 * replacing it, unless the mouse is over a button.
 */
using System;
using VMS.CustomMessageBox.WPFControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Microsoft.Win32;

namespace DeviceAlertSound
{
    /// <summary>
    /// Interaction logic for DeviceList.xaml
    /// </summary>
    public partial class DeviceList : UserControl
    {
        /// <summary>
        /// Folder prefix for the MP3 files. It is concatenated directly with file names and passed
        /// to new Uri, so it must be absolute and end with a separator.
        /// </summary>
        private string StrUploadPath;

        private DataControl DC;

        /// <summary>
        /// One player is shared by all rows, so starting a new sound or changing any setting stops
        /// the one playing.
        /// </summary>
        private MediaPlayer MPlayer;

        /// <summary>
        /// Set while the mouse is over a row button, so the row-toggle handler leaves the click to
        /// the button.
        /// </summary>
        private Boolean IsOverButton = false;

        /// <summary>
        /// DataControl's constructor already queries the database, so the device list is loaded
        /// before UserControl_Loaded runs.
        /// </summary>
        public DeviceList(string strUploadPath)
        {
            InitializeComponent();
            this.StrUploadPath = strUploadPath;
            DC = new DataControl();
            MPlayer = new MediaPlayer();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {            
            LoadDevice();
        }

        /// <summary>
        /// Playback stops whenever the control is shown or hidden.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            MPlayer.Stop();
        }

        /// <summary>
        /// Reloads ListDevice in place and wraps it in a fresh view grouped by ParentID. Plain
        /// devices share group 0, and NVR/DVR channels group under their parent id.
        /// </summary>
        private void LoadDevice()
        {
            DC.LoadDeviceList();
            ListCollectionView lcv = new ListCollectionView(DC.ListDevice);
            lcv.GroupDescriptions.Add(new PropertyGroupDescription("ParentID"));
            dgDevice.ItemsSource = lcv;
            dgDevice.Items.Refresh();
        }

        /// <summary>
        /// Replaces the grid's select-all corner button content with a checkbox once the grid's
        /// visual tree exists.
        /// </summary>
        private void dgDevice_Loaded(object sender, RoutedEventArgs e)
        {
            this.StyleSelectAllButton(this.dgDevice, true);
        }

        /// <summary>
        /// A single click on a row flips that row's selection. Marking the event handled stops the
        /// DataGrid from applying its own click selection, which would drop the other selected
        /// rows.
        /// </summary>
        private void dgDevice_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!this.IsOverButton && e.ClickCount == 1)
            {
                var dependencyObject = (DependencyObject)e.OriginalSource;
                // Walks up from the clicked element to its DataGridRow. Clicks on headers or empty
                // space end at null and are ignored.
                while (dependencyObject != null && !(dependencyObject is DataGridRow))
                {
                    dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
                }

                if (dependencyObject == null) return;

                if (dependencyObject is DataGridRow)
                {
                    var row = dependencyObject as DataGridRow;
                    row.IsSelected = !row.IsSelected;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Recursively searches the visual tree and stops descending at each Button it meets. Each
        /// Button found has the content of its first child Grid replaced with either a select-all
        /// checkbox or an empty border.
        /// </summary>
        private void StyleSelectAllButton(DependencyObject dependencyObject, Boolean isNeedSelectAll)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
            {
                var children = VisualTreeHelper.GetChild(dependencyObject, i);
                if (children != null && children is Button)
                {
                    // Assumes the button's first visual child is a Grid; any other type makes this
                    // cast throw.
                    var grid = (Grid)VisualTreeHelper.GetChild(children, 0);
                    grid.Children.Clear();
                    if (isNeedSelectAll)
                    {
                        var selectAllCheckBox = new CheckBox
                        {
                            VerticalAlignment = VerticalAlignment.Center,
                            HorizontalAlignment = HorizontalAlignment.Center
                        };
                        selectAllCheckBox.Click += OnDeviceCheckBoxClicked;
                        selectAllCheckBox.ToolTip = "Select/unselect all";
                        grid.Children.Add(selectAllCheckBox);
                    }

                    else
                    {
                        var selectAllBorder = new Border
                        {
                            VerticalAlignment = VerticalAlignment.Center,
                            HorizontalAlignment = HorizontalAlignment.Center
                        };
                        grid.Children.Add(selectAllBorder);
                    }

                }
                else
                    this.StyleSelectAllButton(children, isNeedSelectAll);
            }
        }

        /// <summary>
        /// The checkbox state drives the whole grid: checked selects every row, unchecked clears
        /// the selection.
        /// </summary>
        private void OnDeviceCheckBoxClicked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox == null)
                return;

            if (checkBox.IsChecked == true)
            {
                this.dgDevice.SelectAll();
            }
            else
                this.dgDevice.UnselectAll();

        }

        private void btn_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.IsOverButton = true;
        }

        private void btn_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.IsOverButton = false;
        }

        /// <summary>
        /// Selects only this row and plays its stored sound from the upload folder. A device with
        /// no custom sound yields a path of just the folder plus ".mp3".
        /// </summary>
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            dgDevice.UnselectAll();
            CMSDataModel.Device device = (sender as Button).DataContext as CMSDataModel.Device;
            dgDevice.SelectedItem = device;

            MPlayer.Stop();

            // The file name comes from the database at click time rather than from the loaded
            // Device, so it reflects the latest upload.
            String soundFilePath = StrUploadPath + DC.GetSound(device) + ".mp3";
            MPlayer.Open(new Uri(soundFilePath));
            MPlayer.Play();
        }

        /// <summary>
        /// Resets the clicked device's sound. A parent needs confirmation first, because the reset
        /// applies to every device sharing its IP.
        /// </summary>
        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            dgDevice.UnselectAll();
            CMSDataModel.Device device = (sender as Button).DataContext as CMSDataModel.Device;
            dgDevice.SelectedItem = device;

            MPlayer.Stop();

            if (device.IsParent)
            {
                WPFMessageBoxResult result = WPFMessageBox.Show("Confirmation", "Default sound will be set for all channels under NVR/DVR. Continue?", WPFMessageBoxButtons.YesNo, WPFMessageBoxImage.Warning);
                if (result == WPFMessageBoxResult.Yes)
                {
                    DC.ResetSound(device, StrUploadPath);

                    LoadDevice();
                }
            }
            else
            {
                DC.ResetSound(device, StrUploadPath);
                LoadDevice();
            }

        }

        /// <summary>
        /// Same confirmation rule as the reset, then opens the file picker through UploadSingle.
        /// </summary>
        private void btnUpload_Click(object sender, RoutedEventArgs e)
        {
            dgDevice.UnselectAll();
            CMSDataModel.Device device = (sender as Button).DataContext as CMSDataModel.Device;
            dgDevice.SelectedItem = device;

            MPlayer.Stop();

            if (device.IsParent)
            {
                WPFMessageBoxResult result = WPFMessageBox.Show("Confirmation", "New sound will be set for all channels under NVR/DVR. Continue?", WPFMessageBoxButtons.YesNo, WPFMessageBoxImage.Warning);
                if (result == WPFMessageBoxResult.Yes)
                {
                    UploadSingle(device);
                }
            }
            else
            {
                UploadSingle(device);
            }

        }

        /// <summary>
        /// Nothing changes unless the user picks an existing MP3 and confirms the dialog.
        /// Cancelling leaves both the database and the folder untouched.
        /// </summary>
        private void UploadSingle(CMSDataModel.Device device)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Filter = "MP3 Files (*.mp3)|*.mp3;";
            openFileDialog.Multiselect = false;
            openFileDialog.Title = "Select Alert Sound";
            openFileDialog.ValidateNames = true;

            if (openFileDialog.ShowDialog() == true)
            {
                DC.SetSound(device, openFileDialog.FileName, StrUploadPath);
                LoadDevice();
            }
        }

        /// <summary>
        /// Uploads one sound for all selected rows. An empty selection only shows a message, and
        /// any parent in the selection triggers a single confirmation for the whole batch.
        /// </summary>
        private void btnSetAudio_Click(Object sender, RoutedEventArgs e)
        {
            MPlayer.Stop();

            if (this.dgDevice.SelectedItems.Count == 0)
            {
                WPFMessageBox.Show("Message", "No devices selected.", WPFMessageBoxButtons.Ok, WPFMessageBoxImage.Information);
            }
            else
            {
                // Stops at the first parent found, since one is enough to require confirmation.
                Boolean isIncludeParent = false;
                foreach (CMSDataModel.Device device in this.dgDevice.SelectedItems)
                {
                    if (device.IsParent)
                    {
                        isIncludeParent = true;
                        break;
                    }

                }

                if (isIncludeParent)
                {
                    WPFMessageBoxResult result = WPFMessageBox.Show("Confirmation", "Your selection includes NVR/DVR. New sound will be set for all channels under NVR/DVR. Continue?", WPFMessageBoxButtons.YesNo, WPFMessageBoxImage.Warning);
                    if (result == WPFMessageBoxResult.Yes)
                    {
                        UploadMulti();
                    }
                }
                else
                {
                    UploadMulti();
                }
            }
        }

        private void UploadMulti()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Filter = "MP3 Files (*.mp3)|*.mp3;";
            openFileDialog.Multiselect = false;
            openFileDialog.Title = "Select Alert Sound";
            openFileDialog.ValidateNames = true;

            if (openFileDialog.ShowDialog() == true)
            {
                // SelectedItems is passed straight through; DataControl casts each entry to
                // Device.
                DC.SetSound(this.dgDevice.SelectedItems, openFileDialog.FileName, StrUploadPath);
                LoadDevice();
            }
        }

        /// <summary>
        /// Batch counterpart of btnDefault_Click. It uses the same empty-selection and
        /// parent-confirmation checks, then reloads the grid after the reset.
        /// </summary>
        private void btnResetAudio_Click(Object sender, RoutedEventArgs e)
        {
            MPlayer.Stop();

            if (this.dgDevice.SelectedItems.Count == 0)
            {
                WPFMessageBox.Show("Message", "No devices selected.", WPFMessageBoxButtons.Ok, WPFMessageBoxImage.Information);
            }
            else
            {
                Boolean isIncludeParent = false;
                foreach (CMSDataModel.Device device in this.dgDevice.SelectedItems)
                {
                    if (device.IsParent)
                    {
                        isIncludeParent = true;
                        break;
                    }

                }

                if (isIncludeParent)
                {
                    WPFMessageBoxResult result = WPFMessageBox.Show("Confirmation", "Your selection includes NVR/DVR. Default sound will be set for all channels under NVR/DVR. Continue?", WPFMessageBoxButtons.YesNo, WPFMessageBoxImage.Warning);
                    if (result == WPFMessageBoxResult.Yes)
                    {
                        DC.ResetSound(this.dgDevice.SelectedItems, StrUploadPath);
                        LoadDevice();                    
                    }
                }
                else
                {
                    DC.ResetSound(this.dgDevice.SelectedItems, StrUploadPath);
                    LoadDevice();
                }
            }
        }
    }
}
