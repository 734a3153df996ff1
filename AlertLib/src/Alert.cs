/*
 * Holds one alert as public fields, filled either directly or from a DataRow whose column names
 * match the field names, such as a row of the Alerts table that AlertManager's queries return.
 */
using System;
using System.Data;

namespace AlertLib
{
	public class Alert
	{
		public int AlertId;
		public string Title;
		public string Message;
		public string Url;
		public DateTime AlertTime;
		public AlertPriority Priority;
		public string OtherData;
		public int Status;

		public Alert()
		{
		}

		/// <summary>
		/// Each column goes through its string form and is parsed back, so a stored Priority of 2
		/// becomes AlertPriority.High.
		/// </summary>
		public Alert(DataRow dr)
		{
			if (dr["AlertId"]!=null)
				AlertId = int.Parse(dr["AlertId"].ToString());
			if (dr["Title"]!=null)
				Title = dr["Title"].ToString();
			if (dr["Message"]!=null)
				Message = dr["Message"].ToString();
			if (dr["Url"]!=null)
				Url = dr["Url"].ToString();
			if (dr["AlertTime"]!=null)
				AlertTime = DateTime.Parse(dr["AlertTime"].ToString());
			if (dr["Priority"]!=null)
				Priority = (AlertPriority)int.Parse(dr["Priority"].ToString());
			if (dr["OtherData"]!=null)
				OtherData = dr["OtherData"].ToString();
			if (dr["Status"]!=null)
				Status = int.Parse(dr["Status"].ToString());
		}
	}
}
