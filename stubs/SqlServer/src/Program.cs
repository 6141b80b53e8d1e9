// Stands in for Microsoft SQL Server 2000 (reports version 8.00) for Sitekeeper: listens on
// loopback, speaks TDS 7.4 to System.Data.SqlClient, accepts the one SQL login of its settings and
// keeps each database as one SQLite file in its data folder.
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
	class Program
	{
		public static string Login;
		public static string Password;

		static int Main(string[] args)
		{
			string address = ConfigurationManager.AppSettings["Address"] ?? "127.0.0.1";
			int port = int.Parse(args.Length > 0 ? args[0] : (ConfigurationManager.AppSettings["Port"] ?? "1433"));
			Login = ConfigurationManager.AppSettings["Login"] ?? "sa";
			Password = ConfigurationManager.AppSettings["Password"] ?? "";
			string folder = ConfigurationManager.AppSettings["DataFolder"] ?? "SqlData";
			if (args.Length > 1) folder = args[1];
			if (!Path.IsPathRooted(folder))
				folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
			Databases.Init(folder);

			TcpListener listener = new TcpListener(IPAddress.Parse(address), port);
			try
			{
				listener.Start();
			}
			catch (SocketException e)
			{
				Console.Error.WriteLine("SQL Server stand-in: cannot listen on " + address + "," + port + ": " + e.Message);
				return 1;
			}
			Console.WriteLine("SQL Server stand-in listening on " + address + "," + port + ", data in " + folder);
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				Session s = new Session(client);
				Thread th = new Thread(new ThreadStart(s.Run));
				th.IsBackground = true;
				th.Start();
			}
		}
	}
}
