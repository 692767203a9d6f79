using MultiPlayBackCommon;
using MultiPlayBackCommon.Define;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MultiPlayBack.Define
{
    /// <summary>IP Camera DeviceList for Export</summary>
    public class IPDeviceItemExport : IPDevice
    {
        /// <summary>
        /// Starts false, so a new export entry is unselected until IsSelect is set.
        /// </summary>
        private bool m_IsSelect;
        private StateTypes m_StateType;

        //可使用那些模式來回放影片
        public UIData.MultiPlayBackUIData.SelectModes PlaybackMode { get; set; }

        /// <summary>Constructor for IPDeviceItem</summary>
        /// <param name="data">A standard format device data</param>
        /// <param name="statetype">The device state</param>
        public IPDeviceItemExport(IPDevice data, StateTypes statetype = StateTypes.OK) : base(data)
        {
            // The state defaults to OK when the caller passes none.
            this.m_StateType = statetype;
        }

        /// <summary>Is the current data bound to this object selected or not.</summary>
        /// <remarks>if the data is not bound or can not to selected it will be false.</remarks>
        public bool IsSelect
        {
            get { return this.m_IsSelect; }
            // The event is raised on every assignment, even when the value is unchanged.
            // PlaybackMode has no notification at all.
            set { this.m_IsSelect = value; Update("IsSelect"); }
        }
        /// <summary>set device item state</summary>
        public StateTypes StateType
        {
            get { return this.m_StateType; }
            // Raises the inherited Update with the property name, so bindings on StateType
            // refresh.
            set { this.m_StateType = value; Update("StateType"); }
        }

        /// <summary>device item state</summary>
        public enum StateTypes
        {
            /// <summary>OK</summary>
            OK,
            /// <summary>No Record Data</summary>
            NoRecordData,
            /// <summary>No Permession Buckup</summary>
            NoPermessionBuckup,
        };
    }

    /// <summary>IP Camera DeviceList for Playback</summary>
    public class IPDeviceItem : IPDevice
    {
        private SelectTypes m_SelectType;
        private bool m_IsSelect;

        /// <summary>SubList selected Type.</summary>
        public List<IPDeviceItem> SubList { get; set; }

        /// <summary>SelectTypes</summary>
        public enum SelectTypes
        {
            /// <summary>None</summary>
            None,
            /// <summary>Select from listview</summary>
            ListViewSelect,
            /// <summary>Select from ocx</summary>
            OCXSelect,
        }

        /// <summary>Default IPDeviceItem Constructor</summary>
        public IPDeviceItem() : base()
        {
            // Both constructors create SubList, so it is never null after construction unless the
            // setter assigns null.
            SubList = new List<IPDeviceItem>();
        }
        /// <summary>Default IPDeviceItem Constructor</summary>
        public IPDeviceItem(IPDevice data) : base(data)
        {
            SubList = new List<IPDeviceItem>();
        }

        /// <summary>select type</summary>
        public SelectTypes SelectType 
        {
            get { return this.m_SelectType; } 
            // Notifies on every assignment, so listeners see repeated None or ListViewSelect
            // values as well as real changes.
            set { this.m_SelectType = value; Update("SelectType"); }
        }
        /// <summary>Is the current data bound to this object selected or not.</summary>
        /// <remarks>if the data is not bound or can not to selected it will be false.</remarks>
        public bool IsSelect
        {
            get { return this.m_IsSelect; }
            set { this.m_IsSelect = value; Update("IsSelect"); }
        }

        /// <summary>To string.</summary>
        /// <returns>Converts the numeric value of the current IPDeviceItem object to its equivalent string representation.
        /// </returns>
        public override string ToString()
        {
            // IP, Port, Channel and DeviceType come from IPDevice. The output looks like "IP:a
            // Port:b Channel:c DeviceType:d IsSelect:False", and IsSelect prints as True or False.
            StringBuilder stringbuilder = new StringBuilder();
            stringbuilder.Append("IP:" + IP);
            stringbuilder.Append(" Port:" + Port);
            stringbuilder.Append(" Channel:" + Channel);
            stringbuilder.Append(" DeviceType:" + this.DeviceType);
            stringbuilder.Append(" IsSelect:" + this.IsSelect.ToString());
            return stringbuilder.ToString();
        }
    }
}
