/*
 * Reads and writes rows of the ALERT table through OLE DB, with the connection string taken from
 * the AlertsDsn app setting. Both GetAlerts overloads fill a DataSet table named Alerts, whose
 * rows Alert's DataRow constructor can turn into objects. CreateAlert and UpdateAlert copy an
 * Alert's fields into positional parameters. Each method opens its own connection, and nothing is
 * shared between calls.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;

namespace AlertLib
{
	/// <summary>
	/// Priority is stored as the integer value, so Low is 0, Medium 1 and High 2, and reordering
	/// these members changes the meaning of stored rows.
	/// </summary>
	public enum AlertPriority
	{
		Low,
		Medium,
		High
	}

	public class AlertManager
	{
		/// <summary>
		/// The private constructor means callers use only the static methods.
		/// </summary>
		private AlertManager()
		{

		}

		public static DataSet GetAlerts()
		{
			string AlertsDsn = ConfigurationSettings.AppSettings["AlertsDsn"];
			OleDbConnection AlertsConnection = new OleDbConnection(AlertsDsn);
			string AlertsSql = "select * from ALERT where status = 1 order by AlertId";
			OleDbDataAdapter AlertsAdapter = new OleDbDataAdapter( AlertsSql, AlertsConnection );
			DataSet AlertsRs = new DataSet();
			// Fill opens a closed connection itself and closes it again afterwards, so no Open
			// call is needed.
			AlertsAdapter.Fill(AlertsRs, "Alerts");
			return AlertsRs;
		}

		public static DataSet GetAlerts(DateTime alertTime)
		{
			string AlertsDsn = ConfigurationSettings.AppSettings["AlertsDsn"];
			OleDbConnection AlertsConnection = new OleDbConnection(AlertsDsn);
			string AlertsSql = "select * from ALERT where AlertTime >= ?  order by AlertId";
			OleDbDataAdapter AlertsAdapter = new OleDbDataAdapter( AlertsSql, AlertsConnection );
			// OLE DB matches parameters to the ? markers by the order they are added, not by name.
			AlertsAdapter.SelectCommand.Parameters.Add("AlertTime", OleDbType.Date).Value = alertTime;
			DataSet AlertsRs = new DataSet();
			AlertsAdapter.Fill(AlertsRs, "Alerts");
			return AlertsRs;
		}

		public static void CreateAlert( Alert AlertObj )
		{
			string AlertsDsn = ConfigurationSettings.AppSettings["AlertsDsn"];
			OleDbConnection AlertsConnection = new OleDbConnection(AlertsDsn);
			AlertsConnection.Open();
			// AlertId is not in the column list, so the Alert's AlertId field is ignored on
			// insert.
			string AlertsSql = "insert into ALERT ( Title, Message, Url, AlertTime, " +
				"Priority, OtherData, Status ) values " +
				"( ?, ?, ?, ?, ?, ?, ? ) ";
			OleDbCommand AlertsCmd = new OleDbCommand( AlertsSql, AlertsConnection );
			// A null string is sent as empty text, so it is stored as an empty string, not as
			// NULL.
			AlertsCmd.Parameters.Add("Title", OleDbType.VarWChar).Value = AlertObj.Title ?? string.Empty;
			AlertsCmd.Parameters.Add("Message", OleDbType.VarWChar).Value = AlertObj.Message ?? string.Empty;
			AlertsCmd.Parameters.Add("Url", OleDbType.VarWChar).Value = AlertObj.Url ?? string.Empty;
			AlertsCmd.Parameters.Add("AlertTime", OleDbType.Date).Value = AlertObj.AlertTime;
			AlertsCmd.Parameters.Add("Priority", OleDbType.Integer).Value = (int)AlertObj.Priority;
			AlertsCmd.Parameters.Add("OtherData", OleDbType.VarWChar).Value = AlertObj.OtherData ?? string.Empty;
			AlertsCmd.Parameters.Add("Status", OleDbType.Integer).Value = AlertObj.Status;
			try
			{
				AlertsCmd.ExecuteNonQuery();
			}
			finally
			{
				// The connection is closed even if ExecuteNonQuery throws.
				AlertsConnection.Close();
			}
		}

		public static void UpdateAlert( Alert AlertObj )
		{
			string AlertsDsn = ConfigurationSettings.AppSettings["AlertsDsn"];
			OleDbConnection AlertsConnection = new OleDbConnection(AlertsDsn);
			AlertsConnection.Open();
			string AlertsSql = "update ALERT set Title = ?, " +
				"Message = ?, " +
				"Url = ?, " +
				"AlertTime = ?, " +
				"Priority = ?, " +
				"OtherData = ?, " +
				"Status = ? " +
				"where AlertId = ?";
			OleDbCommand AlertsCmd = new OleDbCommand( AlertsSql, AlertsConnection );
			AlertsCmd.Parameters.Add("Title", OleDbType.VarWChar).Value = AlertObj.Title ?? string.Empty;
			AlertsCmd.Parameters.Add("Message", OleDbType.VarWChar).Value = AlertObj.Message ?? string.Empty;
			AlertsCmd.Parameters.Add("Url", OleDbType.VarWChar).Value = AlertObj.Url ?? string.Empty;
			AlertsCmd.Parameters.Add("AlertTime", OleDbType.Date).Value = AlertObj.AlertTime;
			AlertsCmd.Parameters.Add("Priority", OleDbType.Integer).Value = (int)AlertObj.Priority;
			AlertsCmd.Parameters.Add("OtherData", OleDbType.VarWChar).Value = AlertObj.OtherData ?? string.Empty;
			AlertsCmd.Parameters.Add("Status", OleDbType.Integer).Value = AlertObj.Status;
			// AlertId is added last because it fills the final ? in the where clause.
			AlertsCmd.Parameters.Add("AlertId", OleDbType.Integer).Value = AlertObj.AlertId;
			try
			{
				AlertsCmd.ExecuteNonQuery();
			}
			finally
			{
				AlertsConnection.Close();
			}
		}

	}
}
