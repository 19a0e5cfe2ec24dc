using System;
using System.Collections;
using System.Configuration.Install;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using MSSetupAction;
using Xunit;

namespace SetupAction.Tests
{
	public class InstallTests
	{
		private const string Server = @"Data Source=.\sqlexpress; Integrated Security=true; Initial Catalog=";

		private static void Install(params string[] parameters)
		{
			AppCustomAction action = new AppCustomAction();
			action.Context = new InstallContext();
			foreach (string parameter in parameters)
			{
				int equals = parameter.IndexOf('=');
				action.Context.Parameters[parameter.Substring(0, equals)] = parameter.Substring(equals + 1);
			}
			action.Install(new Hashtable());
		}

		private static object Sql(string database, string sql)
		{
			using (SqlConnection connection = new SqlConnection(Server + database))
			{
				connection.Open();
				return new SqlCommand(sql, connection).ExecuteScalar();
			}
		}

		private static string Calls(string expected)
		{
			string path = Environment.GetEnvironmentVariable("WINDOWS_CALLS");
			for (int i = 0; i < 50 && !(File.Exists(path) && File.ReadAllText(path).Contains(expected)); i++) Thread.Sleep(100);
			return File.ReadAllText(path);
		}

		[Fact]
		public void ParametersAreChecked()
		{
			Assert.Equal("IIS Site Name Not Specified!", Assert.Throws<InstallException>(() => Install("db=" + Server + "Shop")).Message);
			Assert.Equal("Connection String is empty", Assert.Throws<InstallException>(() => Install("targetsite=W3SVC/1", "db=")).Message);
			Assert.Equal("Connection String is empty", Assert.Throws<InstallException>(() => Install("targetsite=W3SVC/1", @"db=Data Source=.\sqlexpress")).Message);
		}

		[Fact]
		public void WithoutMembershipStartsRegsql()
		{
			InstallException e = Assert.Throws<InstallException>(() => Install("targetsite=W3SVC/2", "targetvdir=NoMembership", "db=" + Server + "NoMembership"));
			Assert.StartsWith("Membership database is not installed.", e.Message);
			Assert.Contains("aspnet_regsql.exe", Calls("aspnet_regsql.exe"));
		}

		[Fact]
		public void WithMembershipRunsTheSqlFilesAndStopsAtIis()
		{
			Sql("Shop", "CREATE TABLE aspnet_Membership (UserId int)");
			string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(directory);
			File.WriteAllText(Path.Combine(directory, "b.sql"), "INSERT INTO Setting VALUES (N'Theme')\nGO\nINSERT INTO Setting VALUES (N'Version')\n");
			File.WriteAllText(Path.Combine(directory, "a.sql"), "CREATE TABLE Setting (Name nvarchar(50))\n");
			Exception e = Assert.ThrowsAny<Exception>(() => Install("targetsite=/LM/W3SVC/1", "targetvdir=Shop", "targetdir=" + directory, "db=" + Server + "Shop"));
			Assert.Contains("ConfigureSettings", e.StackTrace);
			Assert.Contains("aspnet_regiis.exe -s W3SVC/1/ROOT/Shop", Calls("W3SVC/1/ROOT/Shop"));
			Assert.Equal(2, Sql("Shop", "SELECT COUNT(*) FROM Setting"));
			Directory.Delete(directory, true);
		}

		[Fact]
		public void SqlFilesOutputIsReadAndTheirErrorsStopTheInstall()
		{
			Sql("Failing", "CREATE TABLE aspnet_Membership (UserId int)");
			string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(directory);
			File.WriteAllText(Path.Combine(directory, "a.sql"), "CREATE TABLE D (d int)\nGO\nINSERT INTO D VALUES (0),(1),(2),(3),(4),(5),(6),(7),(8),(9)\nGO\nSELECT a.d FROM D a, D b, D c, D e, D f\n");
			File.WriteAllText(Path.Combine(directory, "b.sql"), "INSERT INTO Missing VALUES (1)\n");
			Task install = Task.Run(() => Install("targetsite=W3SVC/1", "targetvdir=Failing", "targetdir=" + directory, "db=" + Server + "Failing"));
			Assert.True(Task.WaitAny(new[] { install }, TimeSpan.FromSeconds(60)) == 0, "the install hangs");
			InstallException e = Assert.IsType<InstallException>(install.Exception.InnerException);
			Assert.StartsWith("b.sql failed:", e.Message);
			Assert.Contains("Missing", e.Message);
			Directory.Delete(directory, true);
		}
	}
}
