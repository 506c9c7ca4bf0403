using Sfs2X;

/// <summary>
/// The SmartFox client shared by every script once the login step has connected.
/// </summary>
public static class SFS2X_Connection {
	public static SmartFox Connection;

	public static bool IsInitialized {
		get { return Connection != null; }
	}
}
