/*
 * Checks UserSettings defaults and their persistence in the SpiderSettings file. The constructor
 * deletes that file, so every test starts from defaults. Each new UserSettings reads the file
 * again, so a fresh instance created after a write shows what was stored.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SpiderAlerts.Tests
{
	public class UserSettingsTests
	{
		// Each test starts with no settings saved.
		public UserSettingsTests()
		{
			File.Delete(Path.Combine(Application.UserAppDataPath, "SpiderSettings.dat"));
		}

		private static void AssertWeekAgo(DateTime time)
		{
			// The default is computed before this call, so the window runs from one minute before
			// now minus seven days up to now minus seven days.
			Assert.InRange(time, DateTime.Now.AddDays(-7).AddMinutes(-1), DateTime.Now.AddDays(-7));
		}

		[Fact]
		public void SavedSettingsAreReadBackByANewInstance()
		{
			UserSettings settings = new UserSettings();
			// The defaults are an empty user name and password, RememberUser false and an interval
			// of 10.
			Assert.Equal(new object[] { "", "", false, 10 }, new object[] { settings.UserName, settings.Password, settings.RememberUser, settings.DownloadInterval });
			settings.UserName = "ann";
			settings.Password = "secret";
			settings.RememberUser = true;
			settings.DownloadInterval = 25;
			settings.Save();
			settings = new UserSettings();
			Assert.Equal(new object[] { "ann", "secret", true, 25 }, new object[] { settings.UserName, settings.Password, settings.RememberUser, settings.DownloadInterval });
		}

		[Fact]
		public void ClientIdIsMadeOnFirstReadAndKept()
		{
			// Neither instance calls Save, so matching ids show the first read writes the new id
			// to the file.
			Assert.Equal(new UserSettings().Clientid, new UserSettings().Clientid);
		}

		[Fact]
		public void LastDownloadTimeDefaultsToAWeekAgoAndIsSavedAtOnce()
		{
			AssertWeekAgo(new UserSettings().LastDownloadTime);
			DateTime time = new DateTime(2026, 3, 4, 5, 6, 7);
			// No Save follows, so the setter alone must persist the time.
			new UserSettings().LastDownloadTime = time;
			Assert.Equal(time, new UserSettings().LastDownloadTime);
		}

		[Fact]
		public void StoredValueThatIsNotADateIsReplacedWithAWeekAgo()
		{
			SpiderSettings stored = new SpiderSettings();
			// A string is written straight under the key, bypassing UserSettings' typed setter.
			stored[UserSettings.LAST_CHECK_TIME_KEY] = "yesterday";
			stored.SaveSettings();
			AssertWeekAgo(new UserSettings().LastDownloadTime);
			// The week-ago default must also be written back as a DateTime, replacing the string.
			AssertWeekAgo((DateTime)new SpiderSettings()[UserSettings.LAST_CHECK_TIME_KEY]);
		}

		[Fact]
		public void AlertsAreKeptAsADataSetWithTheirRows()
		{
			DataSet alerts = new DataSet();
			DataTable table = alerts.Tables.Add("Alerts");
			table.Columns.Add("Title");
			table.Rows.Add("Disk almost full");
			table.Rows.Add("Backup finished");
			UserSettings settings = new UserSettings();
			settings.Alerts = alerts;
			settings.Save();
			// The DataSet comes back from the file with its rows in their original order.
			DataRowCollection rows = new UserSettings().Alerts.Tables["Alerts"].Rows;
			Assert.Equal(new[] { "Disk almost full", "Backup finished" }, rows.Cast<DataRow>().Select(row => row["Title"]));
		}
	}
}
