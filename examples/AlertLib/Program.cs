/*
 * Runs the alert library end to end against the database named by the AlertsDsn app setting: it
 * sets up the schema, records two alerts, retires the second by setting its status to 0 and prints
 * two listings. Main calls AlertManager's static methods in order, and Print turns each row that
 * comes back into an Alert for display.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace AlertLib.Example
{
	class Program
	{
		static void Main()
		{
			// Makes the ALERT table from the shipped schema when the database has none yet.
			OleDbConnection connection = new OleDbConnection(ConfigurationManager.AppSettings["AlertsDsn"]);
			connection.Open();
			new OleDbCommand(File.ReadAllText(AppContext.BaseDirectory + "alerts.sql"), connection).ExecuteNonQuery();
			connection.Close();

			DateTime start = DateTime.Now;
			Alert alert = new Alert();
			alert.Title = "Disk almost full";
			alert.Message = "2% free on /data";
			alert.AlertTime = start;
			alert.Priority = AlertPriority.High;
			alert.Status = 1;
			AlertManager.CreateAlert(alert);
			// The same Alert object is reused, so the second alert keeps the first one's AlertTime
			// and its Status of 1.
			alert.Title = "Backup finished";
			alert.Message = "Nightly backup done";
			alert.Priority = AlertPriority.Low;
			AlertManager.CreateAlert(alert);

			// The alerts recorded since start end with the backup one: it is done, so retire it.
			DataRowCollection recorded = AlertManager.GetAlerts(start).Tables["Alerts"].Rows;
			Alert backup = new Alert(recorded[recorded.Count - 1]);
			backup.Status = 0;
			AlertManager.UpdateAlert(backup);

			Print("Active alerts:", AlertManager.GetAlerts());
			Print("Alerts since " + start + ":", AlertManager.GetAlerts(start));
		}

		static void Print(string heading, DataSet alerts)
		{
			Console.WriteLine(heading);
			// Both listings are read from the DataSet table named Alerts.
			foreach (DataRow row in alerts.Tables["Alerts"].Rows)
			{
				Alert alert = new Alert(row);
				Console.WriteLine("  #{0} {1} {2} {3}: {4} (status {5})", alert.AlertId, alert.AlertTime, alert.Priority, alert.Title, alert.Message, alert.Status);
			}
		}
	}
}
