#pragma warning disable 1591

namespace QuickPlay {
    
    
    /// <summary>
    /// UserControl1
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class Play : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal System.Windows.Controls.TextBlock textblock_message;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal ZoomPlayer.UserControl1 ui_zoomplayer;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal System.Windows.Forms.Integration.WindowsFormsHost winformhost;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal AxValteNex.AxAMCCtrl ax;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal System.Windows.Controls.TextBlock textblock_onludownloadplaytime;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal System.Windows.Controls.ProgressBar progress_onlydownload;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal System.Windows.Controls.Grid grid_download;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal PlaybackSkin.TooltipSlider1 slider_seek1;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal System.Windows.Controls.StackPanel stackpanel_eta;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal PlaybackSkin.QImageButton button_clientrewind;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal PlaybackSkin.QImageToogleButton togglebutton_playpause;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal PlaybackSkin.QImageButton button_clientfast;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal PlaybackSkin.QImageButton button_clientsnap;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal PlaybackSkin.QImageButton button_zoom;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal PlaybackSkin.QImageButton button_backup;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal PlaybackSkin.QImageButton button_close;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal PlaybackSkin.QImageButton button_changeplaytime;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal System.Windows.Controls.Grid grid_selectchannel;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1823:AvoidUnusedPrivateFields", Justification="In some cases the UI compiler does not use this field")]
        internal System.Windows.Controls.ListBox Listbox_selectchannel;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/QuickPlay;component/usercontrol1.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\UserControl1.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification="Unable to change without breaking API compatibility.")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 9 "..\..\UserControl1.xaml"
            ((QuickPlay.Play)(target)).Loaded += new System.Windows.RoutedEventHandler(this.UserControl_Loaded);
            
            #line default
            #line hidden
            return;
            case 2:
            
            #line 73 "..\..\UserControl1.xaml"
            ((System.Windows.Controls.Grid)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Grid_MouseDown);
            
            #line default
            #line hidden
            return;
            case 3:
            this.textblock_message = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 4:
            this.ui_zoomplayer = ((ZoomPlayer.UserControl1)(target));
            
            #line 106 "..\..\UserControl1.xaml"
            this.ui_zoomplayer.OnOpenFileResult += new ZoomPlayer.UserControl1.OpenFileResultEventHandler(this.ui_zoomplayer_OnOpenFileResult);
            
            #line default
            #line hidden
            
            #line 107 "..\..\UserControl1.xaml"
            this.ui_zoomplayer.OnPlayDirectionChange += new ZoomPlayer.UserControl1.PlayDirectionEventHandler(this.ui_zoomplayer_OnPlayDirectionChange);
            
            #line default
            #line hidden
            
            #line 108 "..\..\UserControl1.xaml"
            this.ui_zoomplayer.OnPlaypos += new ZoomPlayer.UserControl1.PlayposDelegate(this.ui_zoomplayer_OnPlaypos);
            
            #line default
            #line hidden
            return;
            case 5:
            this.winformhost = ((System.Windows.Forms.Integration.WindowsFormsHost)(target));
            return;
            case 6:
            this.ax = ((AxValteNex.AxAMCCtrl)(target));
            return;
            case 7:
            this.textblock_onludownloadplaytime = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 8:
            this.progress_onlydownload = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 9:
            this.grid_download = ((System.Windows.Controls.Grid)(target));
            return;
            case 10:
            this.slider_seek1 = ((PlaybackSkin.TooltipSlider1)(target));
            
            #line 155 "..\..\UserControl1.xaml"
            this.slider_seek1.OnDragEnd += new System.Windows.RoutedEventHandler(this.slider_seek1_OnDragEnd);
            
            #line default
            #line hidden
            
            #line 156 "..\..\UserControl1.xaml"
            this.slider_seek1.OnDragBegin += new System.Windows.RoutedEventHandler(this.slider_seek1_OnDragBegin);
            
            #line default
            #line hidden
            return;
            case 11:
            this.stackpanel_eta = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 12:
            this.button_clientrewind = ((PlaybackSkin.QImageButton)(target));
            
            #line 175 "..\..\UserControl1.xaml"
            this.button_clientrewind.Click += new System.Windows.RoutedEventHandler(this.button_clientrewind_Click);
            
            #line default
            #line hidden
            return;
            case 13:
            this.togglebutton_playpause = ((PlaybackSkin.QImageToogleButton)(target));
            
            #line 177 "..\..\UserControl1.xaml"
            this.togglebutton_playpause.Click += new System.Windows.RoutedEventHandler(this.togglebutton_playpause_Click);
            
            #line default
            #line hidden
            return;
            case 14:
            this.button_clientfast = ((PlaybackSkin.QImageButton)(target));
            
            #line 179 "..\..\UserControl1.xaml"
            this.button_clientfast.Click += new System.Windows.RoutedEventHandler(this.button_clientfast_Click);
            
            #line default
            #line hidden
            return;
            case 15:
            this.button_clientsnap = ((PlaybackSkin.QImageButton)(target));
            
            #line 181 "..\..\UserControl1.xaml"
            this.button_clientsnap.Click += new System.Windows.RoutedEventHandler(this.button_clientsnap_Click);
            
            #line default
            #line hidden
            return;
            case 16:
            this.button_zoom = ((PlaybackSkin.QImageButton)(target));
            
            #line 185 "..\..\UserControl1.xaml"
            this.button_zoom.Click += new System.Windows.RoutedEventHandler(this.button_zoom_Click);
            
            #line default
            #line hidden
            return;
            case 17:
            this.button_backup = ((PlaybackSkin.QImageButton)(target));
            
            #line 188 "..\..\UserControl1.xaml"
            this.button_backup.Click += new System.Windows.RoutedEventHandler(this.button_backup_Click);
            
            #line default
            #line hidden
            return;
            case 18:
            this.button_close = ((PlaybackSkin.QImageButton)(target));
            
            #line 189 "..\..\UserControl1.xaml"
            this.button_close.Click += new System.Windows.RoutedEventHandler(this.button_close_Click);
            
            #line default
            #line hidden
            return;
            case 19:
            this.button_changeplaytime = ((PlaybackSkin.QImageButton)(target));
            
            #line 191 "..\..\UserControl1.xaml"
            this.button_changeplaytime.Click += new System.Windows.RoutedEventHandler(this.button_changeplaytime_Click);
            
            #line default
            #line hidden
            return;
            case 20:
            this.grid_selectchannel = ((System.Windows.Controls.Grid)(target));
            return;
            case 21:
            this.Listbox_selectchannel = ((System.Windows.Controls.ListBox)(target));
            
            #line 203 "..\..\UserControl1.xaml"
            this.Listbox_selectchannel.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.Listbox_selectchannel_SelectionChanged);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}
