// Stands in for osql.exe, SQL Server's command-line tool: osql /S server [/d database] (/E | /U user /P password) [/b] (/i file | /Q query)
// runs the batches of the file (split on GO lines) or the query on the server through SqlClient and prints what comes back;
// with /b it stops at the first error and exits with 1.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;

static class Osql
{
	static void Main(string[] args)
	{
		SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
		string text = "";
		bool exitOnError = false;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "/S": builder.DataSource = args[++i]; break;
				case "/d": builder.InitialCatalog = args[++i]; break;
				case "/E": builder.IntegratedSecurity = true; break;
				case "/U": builder.UserID = args[++i]; break;
				case "/P": builder.Password = args[++i]; break;
				case "/i": text = File.ReadAllText(args[++i]); break;
				case "/Q": text = args[++i]; break;
				case "/b": exitOnError = true; break;
			}
		}
		using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
		{
			connection.Open();
			foreach (string batch in Regex.Split(text, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
			{
				if (batch.Trim() == "") continue;
				try
				{
					using (SqlDataReader reader = new SqlCommand(batch, connection).ExecuteReader())
					{
						do
						{
							if (reader.FieldCount == 0) continue;
							string[] values = new string[reader.FieldCount];
							for (int i = 0; i < values.Length; i++) values[i] = reader.GetName(i);
							Console.WriteLine(string.Join("\t", values));
							int rows = 0;
							for (; reader.Read(); rows++)
							{
								for (int i = 0; i < values.Length; i++) values[i] = reader[i].ToString();
								Console.WriteLine(string.Join("\t", values));
							}
							Console.WriteLine("({0} rows affected)", rows);
						}
						while (reader.NextResult());
						if (reader.RecordsAffected >= 0) Console.WriteLine("({0} rows affected)", reader.RecordsAffected);
					}
				}
				catch (SqlException e)
				{
					Console.WriteLine("Msg {0}, Level {1}, State {2}: {3}", e.Number, e.Class, e.State, e.Message);
					if (exitOnError) Environment.Exit(1);
				}
			}
		}
	}
}
