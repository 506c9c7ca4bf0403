/// <summary>
/// A player as the server lists it.
/// </summary>
public class Player {
	public string username;
	public string sfs_ID;
	public string room_ID;
}
