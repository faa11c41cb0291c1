/*
 * Drives full game sessions through fixture helpers and checks gameplay rules against observed
 * state: taps, movement, respawn, difficulty, generation chances, saves, shop, leaderboard, result
 * windows, sound and input. Most tests call `Begin`, act through taps, clicks or direct
 * `Master.Score` calls, then advance time with `Until`, `Drive` or `Game.Wait` before asserting.
 * Private state is read and written by member name through `Field`, `SetField` and `Call`.
 * Leaderboard tests seed `LeaderboardServer` before the game starts, so the startup sync sees
 * those scores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BravoVio.ZenBox.Cameras;
using BravoVio.ZenBox.Configs;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Gameplay;
using BravoVio.ZenBox.Platforms;
using BravoVio.ZenBox.Player;
using BravoVio.ZenBox.Saves;
using GameHost;
using H.Common;
using H.Framework;
using H.Internal.Windows;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class Rules : GameFixture
{
	/// <summary>
	/// The configured game name serves as the leaderboard board key, and Me is the signed-in user's
	/// id.
	/// </summary>
	static string Board => HCommon.Config.GetGameConfig().GameName;
	static string Me => HFramework.Auth.CurrentUser.UId;

	/// <summary>
	/// At most one extra tap is queued: three taps still leave a queue of 1.
	/// </summary>
	[Theory, InlineData(0, 0), InlineData(1, 1), InlineData(3, 1)]
	public void TapQueueAndTurn(int taps, int queued)
	{
		Begin();
		Game.Tap();
		Game.Tap();
		Until(() => Target.z == 1);
		Assert.Equal(0, Field<int>(Movement, "tapQueue"));
		for (int i = 0; i < taps; i++) Game.Tap();
		Assert.Equal(queued, Field<int>(Movement, "tapQueue"));
		// A queued tap turns the player, so the next target is (1,1). Without one, the player
		// keeps going straight to (0,2).
		Until(() => Target.z != 1 || Target.x != 0);
		Assert.Equal(queued > 0 ? (1, 1) : (0, 2), Cell(Target));
	}

	[Fact]
	public void RespawnPastLavaAfterContinue()
	{
		Begin();
		Game.Tap();
		bool right = true;
		// Direction 0 is recorded as right on every step. The respawn offset below depends on this
		// value.
		Movement.OnMakeStep += _ => right = (int)Field(Movement, "currentDirection") == 0;
		Drive(() => Player.IsDead, 60, jump: false);
		var (x, z) = Cell(Player.transform.position);
		// The respawn point is two cells past the lava in the direction of travel: along z when
		// right is true, along x otherwise.
		var at = right ? (x, z + 2) : (x + 2, z);
		Assert.Equal('~', Game.Cell(x, z));
		Assert.Equal(at, Cell(Movement.RespawnPosition));
		Assert.Contains(Game.Cell(at.Item1, at.Item2), "#T");
		Until(() => Window<WindowResult>() != null);
		Assert.True(Game.Click("continue"));
		Until(() => Player.IsSpawned);
		Assert.Equal(at, Cell(Player.transform.position));
		long s = HCommon.GameplayInterface.Score;
		Game.Tap();
		// After continuing, the player must be able to earn at least four more points from the
		// respawn point.
		Drive(() => HCommon.GameplayInterface.Score >= s + 4);
	}

	[Fact]
	public void NoUnlockInTutorial()
	{
		Begin(true);
		var lg = GameMaster.LevelGenerator;
		// In the tutorial, nine points leave the colour at index 0 and the platform count at 3.
		// The tenth point changes the colour, but the platform count stays at 3.
		for (int i = 0; i < 9; i++) Master.Score(1);
		Assert.Equal((0, 3), (Field<int>(BackgroundController.Instance, "currentColorIndex"), Field<int>(lg, "platformsCount")));
		Master.Score(1);
		Assert.NotEqual(0, Field<int>(BackgroundController.Instance, "currentColorIndex"));
		Assert.Equal(3, Field<int>(lg, "platformsCount"));
	}

	[Fact]
	public void DifficultyClamps()
	{
		Begin();
		Game.Tap();
		var lg = GameMaster.LevelGenerator;
		for (int i = 0; i < 3; i++)
		{
			// Each batch of ten points is followed by a wait of just over two seconds. After three
			// batches the camera size has settled at 5.5.
			for (int j = 0; j < 10; j++) Master.Score(1);
			float t = Time.unscaledTime + 2.1f;
			Drive(() => Time.unscaledTime >= t);
		}
		Assert.Equal(5.5f, Camera.main.orthographicSize, 3);
		// With 100 points in total, the platform count reaches 7 and the minimum turn chance
		// reaches 75.
		for (int j = 0; j < 70; j++) Master.Score(1);
		Assert.Equal((7, 75f), (Field<int>(lg, "platformsCount"), Field<float>(lg, "minChanceToChangeDirection")));
		var d = GameMaster.Difficulty;
		// The step time starts just above the minimum. Two steps later it equals the minimum and
		// has not gone below it. The music pitch is then 100/120 multiplied by the ratio of the
		// maximum to the minimum step time.
		SetField(Movement, "stepTime", d.MinimumStepTime + 0.002f);
		int n = 0;
		Movement.OnMakeStep += _ => n++;
		Drive(() => n == 2);
		Assert.Equal(d.MinimumStepTime, Movement.StepTime);
		Assert.Equal(100f / 120 * d.MaximumStepTime / d.MinimumStepTime, Field<AudioSource>(Sound.Instance, "gameplayMusicSource").pitch, 3);
	}

	[Theory]
	[InlineData("ShouldSpawnGem", "chanceToSpawnGems", 0f, 2f)]
	[InlineData("ShouldSpawnGem", "chanceToSpawnGems", 100f, 10f)]
	[InlineData("TryChangeDirection", "chanceToChangeDirection", 0f, 10f)]
	[InlineData("TryChangeDirection", "chanceToChangeDirection", 100f, 30f)]
	public void GemAndTurnChances(string rule, string chance, float before, float after)
	{
		Begin();
		var lg = GameMaster.LevelGenerator;
		SetField(lg, chance, before);
		var dir = Field(lg, "currentDirection");
		// A chance of 100 always hits and 0 never hits. The gem rule reports this as a bool, and
		// the turn rule as a change in direction. Afterwards the gem chance moves 0→2 on a miss
		// and 100→10 on a hit. The turn chance moves 0→10 and 100→30.
		var hit = Call(lg, rule);
		Assert.Equal(before == 100, hit is bool b ? b : !dir.Equals(Field(lg, "currentDirection")));
		Assert.Equal(after, Field<float>(lg, chance));
	}

	[Fact]
	public void EqualBestNotSaved()
	{
		Save.SetBestScore(10, true);
		Begin();
		// A score equal to the saved best is rejected. Nothing is written, and any posted score is
		// still 10.
		Assert.False(GamestateController.Instance.TrySetBestScore(10));
		Assert.Equal(10, Reloaded().GetBestScore());
		Assert.Equal(10, Posted() ?? 10);
	}

	[Fact]
	public void PaidPackAddsItsAmount()
	{
		Store.AnswerPaidForTests = true;
		Begin();
		HCommon.Windows.OpenInGameShop();
		Assert.True(Game.Click("550"));
		Assert.Equal(550, Wallet);
	}

	[Fact]
	public void SaveRoundTripAndMerge()
	{
		var s = Save;
		s.SetBestScore(42, false);
		s.SetRank(3, false);
		s.AddGamesPlayed(false);
		s.SetCurrentCube("glass");
		s.SetCurrentColor("green");
		HCommon.Save.SaveGame(s, false);
		var r = Reloaded();
		Assert.Equal((42L, 3, 1, "glass", "green"), (r.GetBestScore(), Rank(r), GamesPlayed(r), r.CurrentSkin, r.CurrentColor));
		// Deleting prefs.json resets the skin to "default", but the best score survives, so it is
		// stored elsewhere.
		File.Delete(Path.Combine(Dir, "prefs.json"));
		r = Reloaded();
		Assert.Equal((42L, "default"), (r.GetBestScore(), r.CurrentSkin));
		var low = ScriptableObject.CreateInstance<ZenBoxSaveData>();
		low.SetBestScore(5, false);
		// Merging keeps the higher best score. Merging null changes nothing, and merging the 42
		// save into the 5 save raises it to 42.
		r.MergeSave(low);
		low.MergeSave(null);
		Assert.Equal((42L, 5L), (r.GetBestScore(), low.GetBestScore()));
		low.MergeSave(r);
		Assert.Equal(42, low.GetBestScore());
	}

	[Fact]
	public void PoolReusesDespawned()
	{
		Begin();
		var lg = GameMaster.LevelGenerator;
		var p = Object.FindObjectsOfType<BasicPlatform>().First(x => x.GetType() == typeof(BasicPlatform));
		int stale = 0;
		p.OnShow.AddListener(() => stale++);
		var at = p.transform.position;
		// Despawning deactivates the platform. Spawning is repeated up to 40 times until the pool
		// reuses that same object at a new position. A listener added to OnShow before the despawn
		// must not fire after the reuse.
		lg.Despawn(p.gameObject);
		Assert.False(p.gameObject.activeSelf);
		for (int i = 0; i < 40 && !p.gameObject.activeSelf; i++) lg.TrySpawnNextPlatforms();
		Assert.True(p.gameObject.activeSelf && p.IsActive && p.transform.position != at);
		Game.Wait(1.1f);
		Assert.Equal(0, stale);
		// A new lava platform despawned mid flame loop puts its flames back at their start height.
		var old = Object.FindObjectsOfType<LavaPlatform>();
		LavaPlatform lava = null;
		lg.IncreaseDifficulty();
		lg.IncreaseDifficulty();
		// Two difficulty increases come before spawning. Up to 80 spawns are tried until a lava
		// platform appears that was not in the earlier list.
		for (int i = 0; i < 80 && lava == null; i++) { lg.TrySpawnNextPlatforms(); lava = Object.FindObjectsOfType<LavaPlatform>().Except(old).FirstOrDefault(); }
		var flames = Field<List<Transform>>(lava, "lavaFlames");
		var start = flames.Select(f => f.localPosition.y).ToArray();
		Game.Wait(1.8f);
		Assert.NotEqual(start, flames.Select(f => f.localPosition.y));
		lava.Despawn();
		Assert.Equal(start, flames.Select(f => f.localPosition.y));
	}

	[Theory]
	[InlineData(true, 40, 30, 2)]
	[InlineData(false, 20, 0, 0)]
	[InlineData(false, 60, 0, 1)]
	public void LeaderboardSync(bool listed, long local, long server, int rank)
	{
		// Ann's 50 is seeded on the server. Both the posted and the saved score become the larger
		// of local and server. Ranks seen: 40 gives 2, 20 gives 0, 60 gives 1.
		LeaderboardServer.Post(Board, "a", "Ann", 50);
		if (listed) LeaderboardServer.Post(Board, Me, "Guest", server);
		Save.SetBestScore(local, true);
		Game.Start();
		Game.Wait(2);
		long best = Math.Max(local, server);
		Assert.Equal((best, best), (Posted(), Save.GetBestScore()));
		Assert.Equal(best.ToString(), Field<Text>(Window<WindowLeaderboards>(), "playerScoreField").text);
		Assert.Equal(rank, Rank(Reloaded()));
	}

	[Fact]
	public void LeaderboardOfflineAndCloseFromResult()
	{
		(AdNetwork.Ready, LeaderboardServer.Offline) = (false, true);
		Begin();
		Game.Tap();
		Until(() => Window<WindowResult>() != null);
		Assert.True(Game.Click("leaderboards"));
		var w = Window<WindowLeaderboards>();
		// While offline, "OFFLINE" appears only between 1.9 and 2.1 seconds after the window
		// opens. The player score field still shows the saved best.
		Game.Wait(1.9f);
		Assert.False(Has("OFFLINE"));
		Game.Wait(0.2f);
		Assert.True(Has("OFFLINE"));
		Assert.Equal(Save.GetBestScore().ToString(), Field<Text>(w, "playerScoreField").text);
		Assert.True(Game.Click("close"));
		var e = AnalyticsBackend.Events.Last();
		// Closing from the result window logs rank_closed with "game_end" as its extra parameter.
		Assert.Equal(("rank_closed", "game_end"), (e.Name, e.Params["extra"]));
	}

	[Fact]
	public void ContinueCountdown()
	{
		Begin();
		Game.Tap();
		Until(() => Window<WindowResult>() != null);
		// At 1.4 seconds only CONTINUE shows, and by 1.6 seconds RESTART joins it. About 5.1
		// seconds in, CONTINUE is gone, the +25 offer shows, and the result window stays open.
		Game.Wait(1.4f);
		Assert.True(Has("[CONTINUE]") && !Has("[RESTART]") && !Has("[+25]"));
		Game.Wait(0.2f);
		Assert.True(Has("[CONTINUE]") && Has("[RESTART]"));
		Game.Wait(3.5f);
		Assert.True(!Has("[CONTINUE]") && Has("[+25]") && Window<WindowResult>() != null);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void ContinueRefused(bool adReady)
	{
		(AdNetwork.Ready, AdNetwork.Result) = (adReady, AdOutcome.Skipped);
		Begin();
		Game.Tap();
		Until(() => Window<WindowResult>() != null);
		Game.Wait(0.1f);
		if (adReady) Assert.True(Game.Click("continue"));
		Game.Wait(1.1f);
		// A skipped ad, or no ad at all, hides CONTINUE and keeps the game paused with timeScale
		// 0. The +25 offer appears only when an ad was ready.
		Assert.True(!Has("[CONTINUE]") && Has("[RESTART]") && Window<WindowResult>() != null && Time.timeScale == 0);
		Assert.Equal(adReady, Has("[+25]"));
	}

	[Fact]
	public void SoundClipsCycleOrRandom()
	{
		Begin();
		var played = HRunner.Instance.AudioSource.PlayedClips;
		played.Clear();
		// Collect cycles through Collect1, Collect2, Collect1. TutorialTap adds no clip, since 3 +
		// 40 = 43. The 40 Kill plays pick among both Kill clips.
		for (int i = 0; i < 3; i++) Sound.Instance.PlaySound(SoundType.Collect);
		Sound.Instance.PlaySound(SoundType.TutorialTap);
		for (int i = 0; i < 40; i++) Sound.Instance.PlaySound(SoundType.Kill);
		Assert.Equal(new[] { "Collect1", "Collect2", "Collect1" }, played.Take(3).Select(c => c.name));
		Assert.Equal(43, played.Count);
		Assert.Equal(new[] { "Kill1", "Kill2" }, played.Skip(3).Select(c => c.name).Distinct().OrderBy(n => n));
	}

	[Fact]
	public void UnknownColourFallsBackToDefaults()
	{
		Begin();
		var (m, glow, def) = (Field<Material>(Player, "playerMaterial"), Field<Material>(Player, "glowMaterial"), Field<PlayerBehaviour.ColorSet>(Player, "defaultSet"));
		// Setting "red" changes the top colour. An unknown name restores all three face colours
		// and the glow from the default set.
		Player.SetPlayerColor("red");
		Assert.NotEqual(def.TopColor, m.GetColor("_ColorG"));
		Player.SetPlayerColor("nope");
		Assert.Equal((def.LeftColor, def.TopColor, def.RightColor, def.glowColor), (m.GetColor("_ColorR"), m.GetColor("_ColorG"), m.GetColor("_ColorB"), glow.GetColor("_Color")));
	}

	[Fact]
	public void NoBestMarkerAtFive()
	{
		Save.SetBestScore(5, true);
		Begin();
		// A best score of 5 places no HighScore marker.
		Game.Wait(1.1f);
		Assert.Empty(Object.FindObjectsOfType<HighScore>());
	}

	[Fact]
	public void WindowBeingHiddenTakesNoPress()
	{
		Begin();
		Game.Tap();
		int taps = 0;
		InputController.Instance.OnTap += _ => taps++;
		Assert.True(Game.Click("pause"));
		var pause = Window<WindowPause>();
		// While the pause window is open, a press away from its buttons is not a tap. Once resume
		// is clicked, the window is still active while it hides, yet the same press reaches input
		// as one tap.
		void PressBesideButtons() { EngineHost.Press(new Vector2(100, 100)); EngineHost.Frame(); }
		PressBesideButtons();
		Assert.Equal(0, taps);
		Assert.True(Game.Click("resume"));
		Assert.True(pause.gameObject.activeSelf);
		PressBesideButtons();
		Assert.Equal(1, taps);
	}

	[Fact]
	public void ForcedGemAfterTenRows()
	{
		Begin();
		var lg = GameMaster.LevelGenerator;
		SetField(lg, "chanceToSpawnGems", 0f);
		var p = Object.FindObjectsOfType<BasicPlatform>().First(x => x.Type == PlatformType.Basic);
		var forced = new PlatformContainer.SortedPlatforms { forceGem = true };
		// The gem chance is zero, and the forced flag is set at both 10 and 11 spawned rows. After
		// OnShow, exactly one gem exists, in the platform's cell.
		SetField(lg, "spawnedPlatformCount", 10);
		Call(lg, "SpawnGemOnPlatform", p, forced);
		SetField(lg, "spawnedPlatformCount", 11);
		Call(lg, "SpawnGemOnPlatform", p, forced);
		p.OnShow.Invoke();
		Game.Wait(0.25f);
		Assert.Equal(Cell(p.transform.position), Cell(Assert.Single(Object.FindObjectsOfType<Gem>()).transform.position));
	}
}
