using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace SpiderAlerts
{
	/// <summary>
	/// Keeps named values across runs in a file in the user's application data folder; each value
	/// comes back with the type it was stored with.
	/// </summary>
	public class SpiderSettings
	{
		private string fileName=Path.Combine(Application.UserAppDataPath, "SpiderSettings.dat");
		private Hashtable settings=new Hashtable();

		public SpiderSettings()
		{
			if(File.Exists(fileName))
			{
				using(FileStream stream=File.OpenRead(fileName))
				{
					settings=(Hashtable)new BinaryFormatter().Deserialize(stream);
				}
			}
		}

		public object this[string key]
		{
			set
			{
				settings[key]=value;
			}
			get
			{
				return settings[key];
			}
		}

		public void SaveSettings()
		{
			using(FileStream stream=File.Create(fileName))
			{
				new BinaryFormatter().Serialize(stream, settings);
			}
		}
	}
}
