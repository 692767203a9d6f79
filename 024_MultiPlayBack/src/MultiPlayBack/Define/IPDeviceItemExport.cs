/*
 * Wraps a copy of an IPDevice with a selection flag, a playback mode and a state telling whether
 * its recordings can be exported. Setting the flag or the state passes that property's name to the
 * base Update method.
 */
using System.Xml.Serialization;
using MultiPlayBack.UIData;
using MultiPlayBackCommon.Define;

namespace MultiPlayBack.Define
{
    public class IPDeviceItemExport : IPDevice
    {
        private bool m_IsSelect = false;
        public MultiPlayBackUIData.SelectModes PlaybackMode { get; set; }
        public enum StateTypes
        {
            OK,
            NoRecordData,
            NoPermessionBuckup
        }
        /// <summary>
        /// 状态类型
        /// </summary>
        private StateTypes m_StateType;

        /// <summary>
        /// The state defaults to OK, so callers pass it only for the NoRecordData or
        /// NoPermessionBuckup cases.
        /// </summary>
        public IPDeviceItemExport(IPDevice data, StateTypes statetype = StateTypes.OK)
            : base(data)
        {
            m_StateType = statetype;
        }


        /// <summary>
        /// 是否选择
        /// </summary>
        public bool IsSelect
        {
            set
            {
                m_IsSelect = value;
                Update("IsSelect");
            }
            get
            {
                return m_IsSelect;
            }
        }

        /// <summary>
        /// 状态类型
        /// </summary>
        public StateTypes StateType
        {
            set
            {
                m_StateType = value;
                Update("StateType");
            }
            get
            {
                return m_StateType;
            }
        }

    }
}
