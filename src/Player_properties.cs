using UnityEngine;

/// <summary>
/// The player a spell is cast for: its avatar, id, name, level code and genre.
/// </summary>
public class Player_properties {
	public GameObject player_GO;
	public int player_ID;
	public string player_name;
	public string level_code;
	public string genre;

	public Player_properties(GameObject player_GO, int player_ID, string player_name, string level_code, string genre) {
		this.player_GO = player_GO;
		this.player_ID = player_ID;
		this.player_name = player_name;
		this.level_code = level_code;
		this.genre = genre;
	}
}
