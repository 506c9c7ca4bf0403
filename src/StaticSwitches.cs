/// <summary>
/// Session state set by the login step: who the local player is and what it is linked to.
/// </summary>
public static class StaticSwitches {
	public static int sfs_id;
	public static bool mode_monoplayer = true;
	public static string levelCode = string.Empty;
	public static string avatarName = string.Empty;
	public static string avatarType = string.Empty;
	public static string avatarGenre = string.Empty;
	public static bool LinkedToVehicule;
	public static bool LinkedToVessel;
	public static bool DrivingVessel;
}
