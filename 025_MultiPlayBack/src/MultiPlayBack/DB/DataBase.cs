/*
 * Loads device records and per-user permissions from a MySQL database on a remote host, always
 * reached on port 3306 through MySQL_DataAccess. Init must run first, because it stores the host
 * address that every query uses. Each public method holds m_Lock for its whole body, so calls from
 * different threads run one at a time. When a call fails, the exception is kept in DB_Expection,
 * its message is traced, and the method returns false instead of throwing. GetAllDevice builds the
 * device list from one table and then runs two more queries per device to fill it in;
 * GetPermission updates a device passed in by the caller.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading;

#endregion

namespace MultiPlayBack.DB
{
	#region CLASS
	
	public class DataBase
	{

		#region STRING

		public System.Exception DB_Expection { get; set; }
		#endregion	
		
		public DataBase()
		{
			// 資料庫 LOCK
			this.m_Lock = new object();

			// 資料庫存取的類別
			m_DB = new DataAccessLibrary.MySQL_DataAccess();
		}


		public bool Init(string ip)
		{
			bool ret = true;

			try
			{
				Monitor.Enter(m_Lock);

				// 遠端的主機
				m_RemoteIP = ip;

				// Storing the address cannot throw, so Init returns true for any string, including
				// null or empty; a bad address shows up only when a later query fails.
				m_RemoteIP = ip;
				
			}
			catch (System.Exception ex)
			{
				ret = false;
				
				this.DB_Expection = ex;
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}
			finally
			{
				Monitor.Exit(m_Lock);
			}


			return ret;

		}


		/// <summary>
		/// 從回想資料庫表格取得資料
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public bool GetAllDevice(out List<MultiPlayBackCommon.Define.IPDevice> data)
		{
			// The list is created before the try block, so the out value is never null. After a
			// failure it can hold devices that are only partly filled.
			data = new List<MultiPlayBackCommon.Define.IPDevice>();

			bool ret = true;

			try
			{
				Monitor.Enter(m_Lock);

				#region 取得device 的基本資料

				string cmd = string.Format("select * from privilege_device");

				System.Data.DataTable dt = this.m_DB.GetRemoteInfoData(cmd, this.m_RemoteIP, "3306").Tables[0];
				for (int ii = 0; ii < dt.Rows.Count; ii++ )
				{
					MultiPlayBackCommon.Define.IPDevice newDevice = new MultiPlayBackCommon.Define.IPDevice();

					// Convert.ToInt32 throws on a DBNull value, which drops into the catch block
					// and makes the whole call return false.
					newDevice.DeviceID = Convert.ToInt32(dt.Rows[ii]["device_id"]);
					newDevice.DeviceName = dt.Rows[ii]["device_name"].ToString();
					newDevice.GroupID = Convert.ToInt32(dt.Rows[ii]["device_group_id"]);
					data.Add(newDevice);
				}
				dt.Dispose();
				#endregion

				#region 取得device於回想資料庫資料庫所對應的資料
				foreach (MultiPlayBackCommon.Define.IPDevice dev in data)
				{
					cmd = string.Format("select * from avmediaserver where DeviceId='{0}'", dev.DeviceID);
					dt = this.m_DB.GetRemoteInfoData(cmd, this.m_RemoteIP, "3306").Tables[0];
					// A device with no matching avmediaserver row keeps the default values for its
					// mapping, connection and channel fields.
					if (dt.Rows.Count > 0)
					{
						dev.MappingCH = Convert.ToInt32(dt.Rows[0]["mapping_ch_id"]);

						dev.IP = dt.Rows[0]["SourceIp"].ToString();
						dev.Port = Convert.ToInt32(dt.Rows[0]["SourcePort"]);
						dev.Account = dt.Rows[0]["SourceUserId"].ToString();
						dev.Password = dt.Rows[0]["SourceUserPw"].ToString();

						string strCH = dt.Rows[0]["SourceCh"].ToString();
						// The first three characters are dropped and the rest is parsed as the
						// channel, so "ABC12" gives 12. A value of three characters or fewer, or a
						// remainder that is not a number, leaves Channel unchanged.
						if (strCH.Length > 3)
						{
							strCH = strCH.Remove(0, 3);
							int CH;
							if (int.TryParse(strCH, out CH))
								dev.Channel = CH;
						}
					}
					dt.Dispose();

					#region 取得裝置類型
					cmd = string.Format("select * from privilege_device_group where device_group_id='{0}'", dev.GroupID);
					dt = this.m_DB.GetRemoteInfoData(cmd, this.m_RemoteIP, "3306").Tables[0];
					if (dt.Rows.Count > 0)
					{
						// The flags are checked in order, so a group marked both NVR and DVR is
						// typed as NVR.
						if (Convert.ToBoolean(dt.Rows[0]["is_NVR"]))
							dev.DeviceType = MultiPlayBackCommon.Define.IPDevice.DeviceTypes.NVR;
						else if (Convert.ToBoolean(dt.Rows[0]["is_DVR"]))
							dev.DeviceType = MultiPlayBackCommon.Define.IPDevice.DeviceTypes.DVR;
						else if (Convert.ToBoolean(dt.Rows[0]["is_CameraStorage"]))
							dev.DeviceType = MultiPlayBackCommon.Define.IPDevice.DeviceTypes.ServerStorage;
						else
							dev.DeviceType = MultiPlayBackCommon.Define.IPDevice.DeviceTypes.Unknow;

						dev.ModelName = dt.Rows[0]["device_group_name"].ToString();
					}
					#endregion

				}
				#endregion
			}
			catch (System.Exception ex)
			{
				ret = false;
				this.DB_Expection = ex;
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}
			finally
			{
				Monitor.Exit(m_Lock);
			}


			return ret;

		}


		public bool GetPermission(MultiPlayBackCommon.Define.IPDevice data, int userid)
		{
			bool ret = true;

			try
			{
				Monitor.Enter(m_Lock);

				string cmd = string.Format("select playback,backup permission from privilege_user_device_permission where userId='{0}' and deviceId='{1}'"
					, userid, data.DeviceID);

				// The columns are read by position, 0 for playback and 1 for backup, so the names
				// in the select list do not affect the result.
				System.Data.DataTable dt = this.m_DB.GetRemoteInfoData(cmd, this.m_RemoteIP, "3306").Tables[0];
				// If the user has no row for this device, both flags keep their current values and
				// the method still returns true.
				if (dt.Rows.Count > 0)
				{

					data.CanPlayback = Convert.ToBoolean(dt.Rows[0][0]);
					data.CanBackup = Convert.ToBoolean(dt.Rows[0][1]);
				}
				dt.Dispose();

			}
			catch (System.Exception ex)
			{
				this.DB_Expection = ex;
				ret = false;
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}
			finally
			{
				Monitor.Exit(m_Lock);
			}

			return ret;
		}
		#region 資料庫連線
		/// <summary>
		/// 資料庫 LOCK
		/// </summary>
		private object m_Lock;

		/// <summary>
		/// 主資料庫的資料存取控制
		/// </summary>
		private DataAccessLibrary.MySQL_DataAccess m_DB;

		/// <summary>
		/// 遠端的IP
		/// </summary>
		private string m_RemoteIP;

		#endregion


	}

	#endregion



}
