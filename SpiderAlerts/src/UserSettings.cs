/*
 * Gives typed access to a SpiderSettings store, using the string constants below as keys, for
 * alert data, the download interval, credentials, a client id and the last download time. Most
 * setters only write to the store and persist nothing until Save is called; LastDownloadTime's
 * setter saves at once. Some getters fill in a default and save it when the key is missing.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace SpiderAlerts
{
	public class UserSettings
	{
		private SpiderSettings appSettings;

		public UserSettings()
		{
			appSettings = new SpiderSettings();
		}

		public void Save()
		{
			appSettings.SaveSettings();
		}

		public static string LAST_CHECK_TIME_KEY="LAST_CHECK_TIME_KEY";
		public static string TIME_OUT_INTERVAL="TIME_OUT_INTERVAL";
		public static string USER_NAME="USER_NAME";		
		public static string USER_PASSWORD="USER_PASSWORD";		
		public static string CLIENT_ID="CLIENT_ID";		
		public static string ALERTS_DATASET="ALERTS_DATASET";		
		private static string REMEMBER_USER="REMEMBER_USER";

		public DataSet Alerts
		{
			set
			{
				appSettings[ALERTS_DATASET]=value;
			}
			get
			{
				return appSettings[ALERTS_DATASET] as DataSet;
			}
		}

		public int DownloadInterval
		{
			set
			{
				// The interval is given in minutes but stored in milliseconds, so a value of 10 is
				// stored as 600000.
				appSettings[TIME_OUT_INTERVAL]=value*60*1000;
			}
			get
			{
				if(appSettings[TIME_OUT_INTERVAL]==null)
				{
					// A missing interval defaults to 600000 ms and is saved, so the getter returns
					// 10.
					appSettings[TIME_OUT_INTERVAL]=600000;
					appSettings.SaveSettings();
				}
				return int.Parse(appSettings[TIME_OUT_INTERVAL].ToString())/(60*1000);
			}
		}

		public string UserName
		{
			set
			{
				appSettings[USER_NAME]=value;
			}
			get
			{
				if(appSettings[USER_NAME]==null)
				{
					return "";
				}
				return appSettings[USER_NAME].ToString();
			}
		}

		public string Password
		{
			set
			{
				appSettings[USER_PASSWORD]=value;
			}
			get
			{
				if(appSettings[USER_PASSWORD]==null)
				{
					return "";
				}
				return appSettings[USER_PASSWORD].ToString();
			}
		}

		public bool RememberUser
		{
			set
			{
				appSettings[REMEMBER_USER]=value;
			}
			get
			{
				if(appSettings[REMEMBER_USER]==null)
				{
					return false;
				}
				return bool.Parse(appSettings[REMEMBER_USER].ToString());
			}
		}

		public string Clientid
		{
			get
			{
				if(appSettings[CLIENT_ID]==null)
				{
					// The id is created on the first read and saved at once, so later reads return
					// the same id.
					string clientid=Guid.NewGuid().ToString();
					appSettings[CLIENT_ID]=clientid;
					appSettings.SaveSettings();
					return clientid;
				}
				return appSettings[CLIENT_ID].ToString();
			}
		}

		public DateTime LastDownloadTime
		{
			set
			{
				appSettings[LAST_CHECK_TIME_KEY]=value;
				appSettings.SaveSettings();
			}
			get
			{
				// With no stored time, the getter returns a week before now and does not store it.
				if(appSettings[LAST_CHECK_TIME_KEY]==null)
					return DateTime.Now.AddDays(-7);
			
				try
				{
					return (DateTime)appSettings[LAST_CHECK_TIME_KEY];
				}
				catch{}
				// If the stored value cannot be cast to DateTime, it is replaced with a week
				// before now and saved.
				appSettings[LAST_CHECK_TIME_KEY]=DateTime.Now.AddDays(-7);
				appSettings.SaveSettings();	
				return DateTime.Now.AddDays(-7);
			}
		}
	}
}
