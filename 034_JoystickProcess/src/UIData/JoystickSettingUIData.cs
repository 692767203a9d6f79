/*
 * Holds the bindable list of joystick button entries for the settings view; ObservableCollection
 * reports its own adds and removes, while Update raises PropertyChanged for named properties.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

using JoystickProcess.Define;
namespace JoystickProcess.UIData
{
    public class JoystickSettingUIData : INotifyPropertyChanged
    {
        public JoystickSettingUIData()
        {
            JoystickButtons = new ObservableCollection<CQJoystickButtonData>();
        }

        #region Property
        

        public ObservableCollection<CQJoystickButtonData> JoystickButtons { get; set; }


        #endregion

        #region INotifyProperty

        // 속성값 변화 모니터링
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers PropertyChanged is null, so the raise is skipped instead of
        /// throwing.
        /// </summary>
        private void Update(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion


    }
}
