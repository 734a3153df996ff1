using System;

namespace SpiderAlerts.Example
{
	class Program
	{
		// Arguments: a user name and a download interval in minutes; without them, shows what was kept.
		static void Main(string[] args)
		{
			UserSettings settings=new UserSettings();
			if(args.Length==2)
			{
				settings.UserName=args[0];
				settings.DownloadInterval=int.Parse(args[1]);
				settings.Save();
			}
			Console.WriteLine("User name: "+settings.UserName);
			Console.WriteLine("Download interval: "+settings.DownloadInterval+" minutes");
			Console.WriteLine("Client id: "+settings.Clientid);
			Console.WriteLine("Last download time: "+settings.LastDownloadTime);
			// Stands for a download done now; the next run shows this time.
			settings.LastDownloadTime=DateTime.Now;
		}
	}
}
