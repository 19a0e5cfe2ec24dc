/*
 * Configures an IIS-hosted ASP.NET application as an installer custom action. Install reads its
 * settings from the installer context, checks them, and then runs fixed steps in order: refresh
 * the ASP.NET script maps, confirm the membership schema exists, run every .sql file from the
 * target directory through osql, then write IIS metabase and web.config settings. Any failure in
 * these steps throws InstallException and stops the install. The last step places a desktop
 * shortcut and opens a browser, and its failures are ignored. The steps share no fields and
 * receive everything through their arguments.
 */
namespace MSSetupAction
{
	using Microsoft.Win32;
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.DirectoryServices;
	using System.Diagnostics;
	using System.Security.AccessControl;
	using System.Security.Principal;
	using System.Configuration;
	using System.Configuration.Install;
	using System.Data;
	using System.Data.SqlClient;
	using System.IO;
	using System.Text;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Web.Configuration;

	/// <summary>
	/// Marks the class so the install tooling creates it and calls Install.
	/// </summary>
	[System.ComponentModel.RunInstallerAttribute(true)]
	public class AppCustomAction : System.Configuration.Install.Installer
	{
		/// <summary>
		/// The only connection string name left in web.config after ConfigureSettings, because it
		/// clears all other entries first.
		/// </summary>
		private const string DATABASE_CONNECTION_KEY = "Connection";

		public override void Install(IDictionary stateSaver)
		{
			base.Install(stateSaver);

			// Context.Parameters is a StringDictionary, so key case does not matter and a missing
			// key yields null.
			string targetSite = Context.Parameters["targetsite"];
			string targetVDir = Context.Parameters["targetvdir"];
			string targetDirectory = Context.Parameters["targetdir"];
			string connectionString = Context.Parameters["db"];
			string domain = Context.Parameters["domain"];
			string appName = Context.Parameters["appName"];
			string anonymousUserName = Context.Parameters["anonymousUserName"];
			string anonymousUserPass = Context.Parameters["anonymousUserPass"];

			// Only a null site name is rejected, and domain and appName fall back to defaults when
			// empty.
			if (targetSite == null) throw new InstallException("IIS Site Name Not Specified!");
			if (string.IsNullOrEmpty(connectionString)) throw new InstallException("Connection String is empty");
			if (string.IsNullOrEmpty(domain)) domain = "Local";
			if (string.IsNullOrEmpty(appName)) appName = "App";

			SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
			// A database name is required because osql is run with /d and the membership check
			// queries the connected database.
			if (string.IsNullOrEmpty(builder.InitialCatalog)) throw new InstallException("Connection String is empty");
			if (targetSite.StartsWith("/LM/")) targetSite = targetSite.Substring(4);

			// The SQL scripts run only after the membership tables are confirmed, and web.config
			// is written only after the scripts succeed.
			RegisterScriptMaps(targetSite, targetVDir);
			RegisterSqlMaps(targetSite, targetVDir, connectionString);
			ExecSqlFromFiles(connectionString, targetDirectory);
			ConfigureSettings(targetSite, targetVDir, targetDirectory, connectionString, domain, appName, anonymousUserName, anonymousUserPass);
			AppStart(targetSite, targetVDir);
		}

		/// <summary>
		/// Updates the scriptmaps in IIS so the DLL is properly handled - same as clicking the Refresh button
		/// from ASP.NET tab in IIS Manager.
		/// </summary>
		private void RegisterScriptMaps(string targetSite, string targetVDir)
		{
			// Form the path to the .NET framework 2.0
			string systemRoot = System.Environment.GetEnvironmentVariable("SystemRoot");
			// Form the command string
			ProcessStartInfo startInfo = new ProcessStartInfo();
			startInfo.FileName = System.IO.Path.Combine(systemRoot, @"Microsoft.NET\Framework\v2.0.50727\aspnet_regiis.exe");
			// For site "W3SVC/1" and vdir "App" the arguments are -s "W3SVC/1/ROOT/App".
			startInfo.Arguments = string.Format(@"-s {0}",
				QuoteArgument(string.Format("{0}/ROOT/{1}", targetSite, targetVDir)));
			// Do not show the console window
			startInfo.CreateNoWindow = true;
			// And do not use the shell
			startInfo.UseShellExecute = false;
			// Run the process and wait for it
			using (Process process = Process.Start(startInfo))
			{
				process.WaitForExit();
				// A nonzero exit code aborts the install with the code in the message.
				if (process.ExitCode != 0) throw new InstallException("aspnet_regiis.exe failed with exit code " + process.ExitCode);
			}
		}

		private void RegisterSqlMaps(string targetSite, string targetVDir, string connectionString)
		{
			// Looks for a user table named aspnet_Membership, which aspnet_regsql creates.
			using (SqlConnection conn = new SqlConnection(connectionString))
			using (SqlCommand cmd = new SqlCommand("SELECT name FROM sysobjects WHERE name = N'aspnet_Membership' AND type = 'U'", conn))
			{
				conn.Open();
				using (SqlDataReader reader = cmd.ExecuteReader())
				using (DataTable dt = new DataTable())
				{
					dt.Load(reader);
					// When the table is missing, the wizard is launched without waiting and the
					// install is aborted, so the user must finish the wizard and run setup again.
					if (dt.Rows.Count == 0)
					{
						// Form the path to the .NET framework 2.0
						string systemRoot = System.Environment.GetEnvironmentVariable("SystemRoot");
						// Form the command string
						ProcessStartInfo startInfo = new ProcessStartInfo();
						startInfo.FileName = System.IO.Path.Combine(systemRoot, @"Microsoft.NET\Framework\v2.0.50727\aspnet_regsql.exe");
						// Do not show the console window
						startInfo.CreateNoWindow = true;
						// And do not use the shell
						startInfo.UseShellExecute = false;
						// Run the process
						Process.Start(startInfo);
						throw new InstallException("Membership database is not installed.\r\nUse ASP.NET SQL Server Setup Wizard.");
					}
				}
			}
		}

		private void ConfigureSettings(string targetSite, string targetVDir, string targetDirectory, string connectionString, string domain, string appName, string anonymousUserName, string anonymousUserPass)
		{
			string webSiteID;
			using (DirectoryEntry site = new DirectoryEntry(@"IIS://LocalHost/" + targetSite))
			{
				// The site's ServerComment is used later as the site argument to
				// OpenWebConfiguration.
				webSiteID = site.Properties["ServerComment"].Value.ToString();

				site.Properties["EnableDirBrowsing"][0] = false;

				site.Properties["AccessRead"][0] = true;
				site.Properties["AccessWrite"][0] = false;
				site.Properties["AccessExecute"][0] = false;

				site.Properties["AuthAnonymous"][0] = true;
				site.Properties["AuthBasic"][0] = false;
				site.Properties["AuthNTLM"][0] = true;

				// Anonymous credentials change only when a user name is given, and the password is
				// then written even if empty.
				if (!string.IsNullOrEmpty(anonymousUserName))
				{
					site.Properties["AnonymousUserName"][0] = anonymousUserName;
					site.Properties["AnonymousUserPass"][0] = anonymousUserPass;
				}

				// None of the property changes above reach the metabase until this commit.
				site.CommitChanges();
			}

			// Opens web.config for virtual path "/vdir" within the site found above.
			Configuration configuration = WebConfigurationManager.OpenWebConfiguration("/" + targetVDir, webSiteID);
			// Add connection string.
			ConnectionStringSettings conn = new ConnectionStringSettings();
			conn.Name = DATABASE_CONNECTION_KEY;
			conn.ConnectionString = connectionString;
			// Clearing drops existing entries and emits a clear element, so inherited connection
			// strings are dropped too.
			configuration.ConnectionStrings.ConnectionStrings.Clear();
			configuration.ConnectionStrings.ConnectionStrings.Add(conn);
			// Set domain name
			configuration.AppSettings.Settings["Domain"].Value = domain;
			// Set application name to membership provider
			MembershipSection section = (MembershipSection)configuration.GetSection("system.web/membership");
			// Only the first configured provider in each section gets the application name.
			NameValueCollection parameters = section.Providers[0].Parameters;
			parameters["applicationName"] = appName;
			// Set application name to role provider
			RoleManagerSection roleSection = (RoleManagerSection)configuration.GetSection("system.web/roleManager");
			NameValueCollection roleParameters = roleSection.Providers[0].Parameters;
			roleParameters["applicationName"] = appName;
			// Set application name to profile provider
			ProfileSection pSection = (ProfileSection)configuration.GetSection("system.web/profile");
			NameValueCollection pParameters = pSection.Providers[0].Parameters;
			pParameters["applicationName"] = appName;
			// Save configuration
			configuration.Save();
		}

		/// <summary>
		/// Runs one script file with osql against the server and database taken from the connection
		/// string.
		/// </summary>
		private void ExecSql(string connectionString, string fileName)
		{
			SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
			using (System.Diagnostics.Process process = new Process())
			{
				process.StartInfo.FileName = @"osql.exe";
				string args = string.Format(@"/S {0} /d {1}",
					QuoteArgument(builder.DataSource), QuoteArgument(builder.InitialCatalog));
				// Integrated security maps to /E, otherwise /U and /P carry the user name and
				// password from the connection string.
				args = builder.IntegratedSecurity
					? string.Format("{0} /E", args)
					: string.Format("{0} /U {1} /P {2}",
						args, QuoteArgument(builder.UserID), QuoteArgument(builder.Password));
				// E.g. /S "srv" /d "Db" /E /b /i "C:\app\01.sql".
				process.StartInfo.Arguments = string.Format("{0} /b /i {1}", args, QuoteArgument(fileName));
				process.StartInfo.UseShellExecute = false;
				process.StartInfo.RedirectStandardOutput = true;
				process.StartInfo.RedirectStandardError = true;
				process.StartInfo.CreateNoWindow = true;
				process.Start();
				// Read both outputs, so that osql never waits on a full pipe; /b makes it exit with 1 on an error
				Task<string> error = process.StandardError.ReadToEndAsync();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				// The message names the file and includes everything osql wrote to both streams.
				if (process.ExitCode != 0) throw new InstallException(string.Format("{0} failed:\r\n{1}{2}", Path.GetFileName(fileName), output, error.Result));
			}
		}

		/// <summary>
		/// Wraps a value in double quotes for a command line, turning null into "" and each
		/// embedded quote into \".
		/// </summary>
		private static string QuoteArgument(string value)
		{
			string escaped = (value ?? string.Empty).Replace("\"", "\\\"");
			// A trailing backslash is doubled so it cannot escape the closing quote, e.g. C:\dir\
			// becomes "C:\dir\\".
			if (escaped.EndsWith("\\")) escaped += "\\";
			return "\"" + escaped + "\"";
		}

		private void ExecSqlFromFiles(string connectionString, string targetDirectory)
		{
			using (SqlConnection connection = new SqlConnection(connectionString))
			using (SqlCommand command = new SqlCommand())
			{
				command.Connection = connection;
				// Only the top level of the directory is searched.
				string[] files = Directory.GetFiles(targetDirectory, "*.sql");
				// Ordinal sort fixes the run order by character code, e.g. "01_tables.sql" runs
				// before "02_data.sql", and "B.sql" runs before "a.sql".
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files) ExecSql(connectionString, file);
			}
		}

		private void UrlShortcutToDesktop(string linkName, string linkUrl)
		{
			string deskDir = Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);

			// Overwrites any existing shortcut of the same name and writes it in the system ANSI
			// code page.
			using (StreamWriter writer = new StreamWriter(deskDir + "\\" + linkName + ".url", false, Encoding.Default))
			{
				writer.WriteLine(@"[InternetShortcut]");
				writer.WriteLine("URL=" + linkUrl);
				writer.Flush();
			}
		}

		/// <summary>
		/// Returns the site's port from its metabase bindings, or -1 when none is found or any
		/// exception occurs.
		/// </summary>
		private int GetPort(string targetSite)
		{
			try
			{
				// use metabase
				using (DirectoryEntry root = new DirectoryEntry("IIS://LocalHost/" + targetSite))
				using (DirectoryEntry schema = new DirectoryEntry("IIS://LocalHost/schema/" + root.SchemaClassName))
				{
					int port;
					string binding = string.Empty;
					// Only binding properties that the site's schema class declares as optional
					// are read, and their text is appended to one string.
					foreach (string prop in schema.Properties["OptionalProperties"])
					{
						object tmp;
						if (prop == "ServerBindings")
						{
							tmp = root.Properties["ServerBindings"].Value;
							binding += tmp != null ? tmp.ToString() : string.Empty;
						}
						if (prop == "SecureBindings")
						{
							tmp = root.Properties["SecureBindings"].Value;
							binding += tmp != null ? tmp.ToString() : string.Empty;
						}
						// Bindings have the form "IP:port:host", so ":80:" splits into "", "80"
						// and "", which gives 80.
						if (!string.IsNullOrEmpty(binding) && int.TryParse(binding.Split(':')[1], out port))
						{
							return port;
						}
					}
				}

				return -1;
			}
			catch
			{
				return -1;
			}
		}

		public void AddDirectorySecurity(string targetDirectory, FileSystemRights rights, AccessControlType controlType)
		{
			// The Everyone SID is translated to its local account name, so the rule uses the name
			// shown on the installed system's language.
			SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
			NTAccount account = sid.Translate(typeof(NTAccount)) as NTAccount;
			string userName = account.Value;
			// Create a new DirectoryInfo object.
			DirectoryInfo dInfo = new DirectoryInfo(targetDirectory);

			// Get a DirectorySecurity object that represents the 
			// current security settings.
			DirectorySecurity dSecurity = dInfo.GetAccessControl();

			// Add the FileSystemAccessRule to the security settings.
			dSecurity.AddAccessRule(new FileSystemAccessRule(userName, rights, controlType));

			// Set the new access settings.
			dInfo.SetAccessControl(dSecurity);
		}

		private void AppStart(string targetSite, string targetVDir)
		{
			int port = GetPort(targetSite);
			// A site without a readable port gets no shortcut and no browser launch.
			if (port == -1) return;

			try
			{
				string homePage = string.Format(@"http://localhost:{0}/{1}/Default.aspx", port, targetVDir);
				UrlShortcutToDesktop("MSAdminSE", homePage);
				Thread.Sleep(TimeSpan.FromSeconds(10));
				// The browser opens ten seconds after the shortcut is written, and any failure
				// here is swallowed so the install still succeeds.
				Process.Start("IExplore.exe", homePage);
			}
			catch
			{
			}
		}
	}
}
