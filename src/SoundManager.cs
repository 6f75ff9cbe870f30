/*
 * Central audio player that reacts to game, input, life, collect and purchase events, subscribing
 * in Awake and unsubscribing in OnDestroy. Music runs on the child BGM source. Effects either go
 * to the child SFX source as overlapping one-shots, or to a growing pool of child sources that can
 * loop and carry a tag as their name. Pooled sources can later be stopped by tag, which is how
 * looped move and warning sounds end on pause, game end or exit. Clips are found by name,
 * case-insensitively, in the inspector arrays.
 */
using UnityEngine;
using MEC;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
	[Header("Audio Files")]
	public AudioClip[] sfxList;
	public AudioClip[] bgmList;

	AudioSource bgmPlayer;
	AudioSource oneShotSfxPlayer;
	/// <summary>
	/// Pool of extra sources for effects that are not one-shots. Each source's GameObject name
	/// doubles as its stop tag.
	/// </summary>
	List<AudioSource> sfxPlayer = new List<AudioSource>();
	const bool defaultBgmLoop = true;
	/// <summary>
	/// AudioSource priority runs from 0 (most important) to 256, so music at 128 ranks just above
	/// effects at 129.
	/// </summary>
	[Range(0, 256)]
	const int defaultBgmPriority = 128;
	[Range(-3, 3)]
	const float defaultBgmPitch = 1;
	[Range(0, 1)]
	const float defaultBgmVolume = .5f;
	[Range(-1, 1)]
	const float defaultBgmPan = 0; //center
	const bool defaultSfxLoop = false;
	[Range(0, 256)]
	const int defaultSfxPriority = 129;
	[Range(-3, 3)]
	const float defaultSfxPitch = 1;
	[Range(0, 1)]
	const float defaultSfxVolume = .5f;
	[Range(-1, 1)]
	const float defaultSfxPan = 0; //center
	bool isSfxMuted = false;

	void Awake() {
		bgmPlayer = transform.Find("BGM").GetComponent<AudioSource>();
		oneShotSfxPlayer = transform.Find("SFX").GetComponent<AudioSource>();

		// Mute settings are read here and again on every options update; pooled sources created
		// later take the current SFX mute.
		UpdateVolumes();
		OptionsUI.OnOptionsUpdate += UpdateVolumes;

		// Starts menu music right away, before any game event arrives.
		MainMusic();
		GameStateManager.OnGameExit += MainMusic;
		// Delegates run in subscription order, so on game start the in-game music, then the looped
		// move sound, then the level-start sound begin.
		GameStateManager.OnGameStart += InGameMusic;

		//player move sound
		GameStateManager.OnGameStart += PlayerMoveSoundStart;
		GameStateManager.OnGameRevive += PlayerMoveSoundStart;
		TimePauser.OnUnpause += PlayerMoveSoundStart;
		GameStateManager.OnGameEnd += GameSoundsStop;
		GameStateManager.OnGameExit += GameSoundsStop;
		TimePauser.OnPause += PlayerSoundsStop;
		InputManager.OnInput += DirectionSwitch;
		InputManager.OnHold += DirectionSwitchHold;
		//ended

		LevelContentSpawner.OnShootingStarSpawned += ShootingStar;
		PlayerLives.OnLoseLife += PlayerHit;
		PlayerLives.OnLastLife += PlayerLastLife;
		PlayerLives.OnZeroLives += PlayerDeath;

		Collectible.OnCollect += ShardGet;
		Collectible.OnCollect += StarGet;

		//purchase sound
		APICaller.OnCashShopPurchase += Purchase;
		APICaller.OnAdForShardAd += Purchase;

		PowerUpPopup.OnPurchase += Purchase;
		LevelSelectUI.OnUnlockLevel += Purchase;
		RatePopup.OnRateRewardGiven += Purchase;
		DailyRewardsPopup.OnClaim += Purchase;
		//ended

		GameStateManager.OnGameStart += StartLevel;
	}

	void OnDestroy() {
		OptionsUI.OnOptionsUpdate -= UpdateVolumes;
		GameStateManager.OnGameExit -= MainMusic;
		GameStateManager.OnGameStart -= InGameMusic;
		GameStateManager.OnGameStart -= PlayerMoveSoundStart;
		GameStateManager.OnGameRevive -= PlayerMoveSoundStart;
		TimePauser.OnUnpause -= PlayerMoveSoundStart;
		GameStateManager.OnGameEnd -= GameSoundsStop;
		GameStateManager.OnGameExit -= GameSoundsStop;
		TimePauser.OnPause -= PlayerSoundsStop;
		InputManager.OnInput -= DirectionSwitch;
		InputManager.OnHold -= DirectionSwitchHold;
		LevelContentSpawner.OnShootingStarSpawned -= ShootingStar;
		PlayerLives.OnLoseLife -= PlayerHit;
		PlayerLives.OnLastLife -= PlayerLastLife;
		PlayerLives.OnZeroLives -= PlayerDeath;
		Collectible.OnCollect -= ShardGet;
		Collectible.OnCollect -= StarGet;
		APICaller.OnCashShopPurchase -= Purchase;
		APICaller.OnAdForShardAd -= Purchase;
		PowerUpPopup.OnPurchase -= Purchase;
		LevelSelectUI.OnUnlockLevel -= Purchase;
		RatePopup.OnRateRewardGiven -= Purchase;
		DailyRewardsPopup.OnClaim -= Purchase;
		GameStateManager.OnGameStart -= StartLevel;
	}

	void UpdateVolumes() {
		bgmPlayer.playOnAwake = false;
		oneShotSfxPlayer.playOnAwake = false;

		// Any stored value other than 1 mutes; a missing key counts as unmuted.
		if (PlayerPrefs.GetInt("Music", 1) == 1) {
			bgmPlayer.mute = false;
		} else {
			bgmPlayer.mute = true;
		}

		if (PlayerPrefs.GetInt("SFX", 1) == 1) {
			isSfxMuted = false;
		} else {
			isSfxMuted = true;
		}
		oneShotSfxPlayer.mute = isSfxMuted;

		for (int a = 0; a < sfxPlayer.Count; a++) {
			sfxPlayer[a].mute = isSfxMuted;
			sfxPlayer[a].playOnAwake = false;
		}
	}

	/// <summary>
	/// Always stops the current music first. If no clip matches bgmName, the source stays stopped.
	/// stopAllSfx stops only pooled sources, not the one-shot source.
	/// </summary>
	void PlayBGM(string bgmName, bool stopAllSfx = false, bool loop = defaultBgmLoop, int priority = defaultBgmPriority, float pitch = defaultBgmPitch, float volume = defaultBgmVolume, float pan = defaultBgmPan) {
		bgmPlayer.Stop();

		if (stopAllSfx) {
			for (int a = 0; a < sfxPlayer.Count; a++) {
				sfxPlayer [a].Stop ();
			}
		}

		bgmPlayer.clip = GetBGMClip(bgmName);
		bgmPlayer.loop = loop;
		bgmPlayer.priority = priority;
		bgmPlayer.pitch = pitch;
		bgmPlayer.volume = volume;
		bgmPlayer.panStereo = pan;

		if (bgmPlayer.clip != null) {
			bgmPlayer.Play();
		}
	}

	void PlaySFX(string sfxName, bool oneShot = true, string tag = null, string[] stopTags = null, bool loop = defaultSfxLoop, int priority = defaultSfxPriority, float pitch = defaultSfxPitch, float volume = defaultSfxVolume, float pan = defaultSfxPan) {
		AudioClip clip = GetSFXClip(sfxName);

		if (clip != null) {
			// One-shots overlap on the shared SFX source and cannot be stopped by tag. The other
			// path plays on a pooled source that stop tags can reach.
			if (oneShot) {
				oneShotSfxPlayer.PlayOneShot(clip);
			} else {
				// The returned source is idle, so the stop passes below never halt it, even when
				// its new name matches a stop tag.
				AudioSource player = GetAvailableSFXPlayer();

				if (tag != null)  {
					player.name = tag;
				}

				// Stops each playing pooled source whose name equals any stop tag, ignoring case.
				// For example, DirectionSwitch passes Direction Continuous, which ends the hold
				// sound before the switch sound starts.
				for (int a = 0; a < sfxPlayer.Count && stopTags != null; a++) {
					for (int b = 0; b < stopTags.Length; b++) {
						if (sfxPlayer[a].isPlaying && sfxPlayer[a].name.ToLower().Equals(stopTags[b].ToLower())) {
							sfxPlayer[a].Stop();
							break;
						}
					}
				}

				StopSFX(stopTags);

				player.clip = clip;
				player.loop = loop;
				player.priority = priority;
				player.pitch = pitch;
				player.volume = volume;
				player.panStereo = pan;

				player.Play();
			}
		}
	}

	/// <summary>
	/// Does nothing when stopTags is null. The inner break moves on after the first matching tag,
	/// since one stop per source is enough.
	/// </summary>
	void StopSFX(string[] stopTags) {
		for (int a = 0; a < sfxPlayer.Count && stopTags != null; a++) {
			for (int b = 0; b < stopTags.Length; b++) {
				if (sfxPlayer[a].isPlaying && sfxPlayer[a].name.ToLower().Equals(stopTags[b].ToLower())) {
					sfxPlayer[a].Stop();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Linear, case-insensitive search that returns the first clip whose asset name matches, or
	/// null when none does.
	/// </summary>
	AudioClip GetBGMClip(string bgmName) {
		for (int a = 0; a < bgmList.Length; a++) {
			if (bgmList[a].name.ToLower().Equals(bgmName.ToLower())) {
				return bgmList[a];
			}
		}

		return null;
	}

	/// <summary>
	/// Same lookup over sfxList; PlaySFX plays nothing when this returns null.
	/// </summary>
	AudioClip GetSFXClip(string sfxName) {
		for (int a = 0; a < sfxList.Length; a++) {
			if (sfxList[a].name.ToLower().Equals(sfxName.ToLower())) {
				return sfxList[a];
			}
		}

		return null;
	}

	/// <summary>
	/// Reuses the first idle pooled source and creates a new child only when every source is busy.
	/// The pool therefore grows to the peak number of overlapping effects, and nothing in this
	/// class removes sources.
	/// </summary>
	AudioSource GetAvailableSFXPlayer() {
		for (int a = 0; a < sfxPlayer.Count; a++) {
			if (!sfxPlayer[a].isPlaying) {
				return sfxPlayer[a];
			}
		}

		// New sources get playOnAwake off, default settings and the current SFX mute.
		AudioSource player = new GameObject().AddComponent<AudioSource>();
		player.transform.SetParent(transform, false);
		player.mute = isSfxMuted;
		player.clip = null;
		player.playOnAwake = false;
		player.loop = defaultSfxLoop;
		player.priority = defaultSfxPriority;
		player.pitch = defaultSfxPitch;
		player.volume = defaultSfxVolume;
		player.panStereo = defaultSfxPan;

		sfxPlayer.Add(player);

		return player;
	}

	void MainMusic() {
		// Returns early when menu music is already playing, so coming back to the menu does not
		// restart the track.
		if (bgmPlayer.isPlaying && bgmPlayer.clip == GetBGMClip("Menu")) {
			return;
		}

		PlayBGM("Menu", false);
	}

	void InGameMusic() {
		// Same guard for the game track, so a new run keeps it going while it plays.
		if (bgmPlayer.isPlaying && bgmPlayer.clip == GetBGMClip("Game")) {
			return;
		}

		PlayBGM("Game", false);
	}

	public void ButtonSound() {
		PlaySFX("Button", false, null, null, false, defaultSfxPriority, defaultSfxPitch, .4f, defaultSfxPan);
	}

	/// <summary>
	/// Looped and tagged Player Continuous, so PlayerSoundsStop and GameSoundsStop can end it. It
	/// restarts on game start, revive and unpause.
	/// </summary>
	void PlayerMoveSoundStart() {
		PlaySFX("Move", false, "Player Continuous", null, true, defaultSfxPriority, defaultSfxPitch, defaultSfxVolume, defaultSfxPan);
	}

	/// <summary>
	/// Used on pause. Unlike GameSoundsStop, it leaves the Last Life warning loop running.
	/// </summary>
	void PlayerSoundsStop() {
		StopSFX(new string[] { "Player", "Player Continuous", "Direction Continuous" });
	}

	void GameSoundsStop() {
		StopSFX(new string[] { "Player", "Player Continuous", "Direction Continuous", "Last Life" });
	}

	void DirectionSwitch() {
		PlaySFX("Direction Switch", false, "Player", new string[] { "Direction Continuous" }, false, defaultSfxPriority, defaultSfxPitch, defaultSfxVolume, defaultSfxPan);
	}

	void DirectionSwitchHold() {
		PlaySFX("Direction Switch Hold", false, "Direction Continuous", null, false,  defaultSfxPriority, defaultSfxPitch, defaultSfxVolume, defaultSfxPan);
	}

	void ShootingStar() {
		PlaySFX("Shooting Star");
	}

	void PlayerHit() {
		PlaySFX("Hit", false, null, null, false, defaultSfxPriority, defaultSfxPitch, .45f, defaultSfxPan);
	}

	void PlayerLastLife() {
		// Loops at low volume under the Last Life tag until GameSoundsStop ends it.
		PlaySFX("Last Life Warning", false, "Last Life", null, true, defaultSfxPriority, defaultSfxPitch, .2f, defaultSfxPan);
	}

	void PlayerDeath() {
		PlaySFX("Death");
	}

	/// <summary>
	/// Both collect handlers receive every OnCollect event, and each plays only for its own
	/// collectible type.
	/// </summary>
	void ShardGet(Collectible.CollectType type, int a) {
		if (type != Collectible.CollectType.Shard) {
			return;
		}

		PlaySFX("Shard");
	}

	void StarGet(Collectible.CollectType type, int a) {
		if (type != Collectible.CollectType.Star) {
			return;
		}

		PlaySFX("Star");
	}

	void Purchase() {
		Purchase(false);
	}

	/// <summary>
	/// Sources that report a flag skip the sound when it is true; the parameterless overload always
	/// plays it.
	/// </summary>
	void Purchase(bool isNotPurchase) {
		if (isNotPurchase) {
			return;
		}
		PlaySFX("Purchase", false, null, null, false, defaultSfxPriority, defaultSfxPitch, .45f, defaultSfxPan);
	}

	void StartLevel() {
		PlaySFX("Start Level", false, null, null, false, defaultSfxPriority, defaultSfxPitch, .45f, defaultSfxPan);
	}
}
