using Sfs2X;

/// <summary>
/// The SmartFox client shared between scripts: the lobby menu stores the connection it opened, and
/// the SmartFoxServer protocol carries on with it during a match.
/// </summary>
public static class SmartFoxConnection
{
	private static SmartFox connection;

	public static SmartFox Connection
	{
		get { return connection; }
		set { connection = value; }
	}

	public static bool IsInitialized
	{
		get { return connection != null; }
	}
}
