namespace MSSetupAction.Example
{
	using System;
	using System.Collections;
	using System.Configuration.Install;

	/// <summary>
	/// Does the install host's part for AppCustomAction: puts the /name=value parameters of the command line in an
	/// InstallContext, calls Install with a new state, then Commit, or Rollback on an error.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			InstallContext context = new InstallContext();
			foreach (string arg in args)
			{
				int equals = arg.IndexOf('=');
				if (equals < 0) context.Parameters[arg.Substring(1)] = "true";
				else context.Parameters[arg.Substring(1, equals - 1)] = arg.Substring(equals + 1);
			}
			AppCustomAction action = new AppCustomAction();
			action.Context = context;
			Hashtable state = new Hashtable();
			try
			{
				action.Install(state);
			}
			catch (Exception e)
			{
				action.Rollback(state);
				Console.WriteLine("Install rolled back: {0}: {1}", e.GetType().Name, e.Message);
				return 1;
			}
			action.Commit(state);
			Console.WriteLine("Installed");
			return 0;
		}
	}
}
