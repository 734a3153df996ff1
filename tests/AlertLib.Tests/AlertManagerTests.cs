/*
 * Tests AlertManager's create, update and list calls against the database named by the AlertsDsn
 * app setting. The constructor rebuilds ALERT from alerts.sql before every test, so ids start at 1
 * and follow insertion order. Make builds alerts timed relative to Noon. Fields joins every
 * property into one string, so a whole row is compared in a single assertion. Listed and Titles
 * read the "Alerts" table of a returned DataSet.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using Xunit;

namespace AlertLib.Tests
{
	public class AlertManagerTests
	{
		/// <summary>
		/// A fixed time keeps the expected AlertTime strings the same on every run; the minute
		/// offsets given to Make place alerts before, at or after it.
		/// </summary>
		private static DateTime Noon = new DateTime(2026, 1, 1, 12, 0, 0);

		// Each test starts from an empty ALERT table made from the shipped schema.
		public AlertManagerTests()
		{
			// The table is dropped first, so rows left by an earlier test can't shift the ids the
			// assertions expect.
			Run("drop table if exists ALERT; " + File.ReadAllText("alerts.sql"));
		}

		private static void Run(string sql)
		{
			OleDbConnection connection = new OleDbConnection(ConfigurationManager.AppSettings["AlertsDsn"]);
			connection.Open();
			new OleDbCommand(sql, connection).ExecuteNonQuery();
			connection.Close();
		}

		private static Alert Make(string title, int minutes, int status)
		{
			Alert alert = new Alert();
			alert.Title = title;
			alert.Message = title + " message";
			alert.Url = title + " url";
			alert.AlertTime = Noon.AddMinutes(minutes);
			alert.Priority = AlertPriority.High;
			alert.OtherData = title + " other";
			alert.Status = status;
			return alert;
		}

		private static void Create(params Alert[] alerts)
		{
			foreach (Alert alert in alerts)
				AlertManager.CreateAlert(alert);
		}

		private static string Fields(Alert a)
		{
			// The order of fields here sets the layout of the literal expected string in
			// AlertReadsListedRowAndNeedsEveryColumn.
			return string.Join("|", a.AlertId, a.Title, a.Message, a.Url, a.AlertTime, a.Priority, a.OtherData, a.Status);
		}

		private static string[] Listed(DataSet alerts)
		{
			return alerts.Tables["Alerts"].Rows.Cast<DataRow>().Select(row => Fields(new Alert(row))).ToArray();
		}

		private static string[] Titles(DataSet alerts)
		{
			return alerts.Tables["Alerts"].Rows.Cast<DataRow>().Select(row => row["Title"].ToString()).ToArray();
		}

		[Fact]
		public void CreateAlertStoresEveryFieldAndNullsAsEmpty()
		{
			Alert full = Make("a", 0, 1), sparse = Make("b", 1, 0);
			sparse.Url = null;
			sparse.OtherData = null;
			Create(full, sparse);
			// The ids are 1 and 2 because the table was just rebuilt. The Url and OtherData that
			// were saved as null are expected back as empty strings.
			full.AlertId = 1;
			sparse.AlertId = 2;
			sparse.Url = sparse.OtherData = "";
			// DateTime.MinValue as the since-time lists every row, whatever its status.
			Assert.Equal(new[] { Fields(full), Fields(sparse) }, Listed(AlertManager.GetAlerts(DateTime.MinValue)));
		}

		[Fact]
		public void GetAlertsListsOnlyActiveRowsInIdOrder()
		{
			Create(Make("a", 0, 1), Make("b", 0, 0), Make("c", 0, 1));
			Assert.Equal(new[] { "a", "c" }, Titles(AlertManager.GetAlerts()));
		}

		[Fact]
		public void GetAlertsSinceListsRowsAtOrAfterTimeWhateverStatus()
		{
			// The offsets -1, 0 and +1 minutes leave out "a" at 11:59 but keep "b" at exactly
			// noon, even with status 0, so the bound is inclusive.
			Create(Make("a", -1, 1), Make("b", 0, 0), Make("c", 1, 1));
			Assert.Equal(new[] { "b", "c" }, Titles(AlertManager.GetAlerts(Noon)));
		}

		[Fact]
		public void UpdateAlertChangesOnlyTheRowWithItsId()
		{
			Alert second = Make("b", 0, 1), changed = Make("z", 5, 0), missing = Make("y", 0, 1);
			Create(Make("a", 0, 1), second);
			changed.AlertId = 1;
			changed.Priority = AlertPriority.Low;
			second.AlertId = 2;
			AlertManager.UpdateAlert(changed);
			string[] expected = { Fields(changed), Fields(second) };
			Assert.Equal(expected, Listed(AlertManager.GetAlerts(DateTime.MinValue)));
			// No row has id 3, so this update must leave both rows as they were and add none.
			missing.AlertId = 3;
			AlertManager.UpdateAlert(missing);
			Assert.Equal(expected, Listed(AlertManager.GetAlerts(DateTime.MinValue)));
		}

		// A failed write or read must close its connection; one left open keeps its handle on alerts.db.
		// The pool hides the first leak, so each call runs twice.
		[Fact]
		public void FailedWritesAndReadsCloseTheirConnection()
		{
			// Without the table, every call below fails after opening its connection.
			Run("drop table ALERT");
			int open = OpenHandles();
			for (int i = 0; i < 2; i++)
			{
				Assert.ThrowsAny<Exception>(() => AlertManager.CreateAlert(Make("a", 0, 1)));
				Assert.ThrowsAny<Exception>(() => AlertManager.UpdateAlert(Make("a", 0, 1)));
				Assert.ThrowsAny<Exception>(() => AlertManager.GetAlerts());
			}
			Assert.Equal(open, OpenHandles());
		}

		private static int OpenHandles()
		{
			// Counts this process's descriptors that point at alerts.db; /proc/self/fd exists only
			// on Linux.
			return new DirectoryInfo("/proc/self/fd").GetFileSystemInfos().Count(fd => (fd.LinkTarget ?? "").EndsWith("alerts.db"));
		}

		[Fact]
		public void AlertReadsListedRowAndNeedsEveryColumn()
		{
			Create(Make("a", 0, 1));
			DataTable table = AlertManager.GetAlerts().Tables["Alerts"];
			// AlertPriority.High is stored as 2.
			Assert.Equal(2, Convert.ToInt32(table.Rows[0]["Priority"]));
			Assert.Equal("1|a|a message|a url|" + Noon + "|High|a other|1", Fields(new Alert(table.Rows[0])));
			// The constructor must throw once the Status column is gone, which shows it reads each
			// column by name.
			table.Columns.Remove("Status");
			Assert.Throws<ArgumentException>(() => new Alert(table.Rows[0]));
		}
	}
}
