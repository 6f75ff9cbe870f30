/*
 * Stores one level's configuration as a ScriptableObject asset. It holds data only, and difficulty
 * defaults to Normal.
 */
using UnityEngine;

public class LevelInfo : ScriptableObject {
	public string id;

	public GameObject playerPath;
	public float playerMoveSpd;
	public GameObject level;
	public int starUnlockReq;
	public int shardUnlockReq;
	public Sprite bg;

	public enum Difficulty {
		Easy,
		Normal,
		Hard
	}
	public Difficulty difficulty = Difficulty.Normal;
}
