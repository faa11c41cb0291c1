/*
 * Plays the game end to end through the fixture: each test starts from a fresh save directory made
 * by the GameFixture constructor, reaches the game scene with Begin (or Game.Start for hub-only
 * checks), then advances the engine frame by frame with Until, Game.Wait and Drive before
 * asserting. Private game state is read by reflection through Field, visible UI through Has on the
 * screen text, and persistence through Reloaded or by assigning EngineHost.DataPath. Time, scene
 * and fixture state such as the last steering target are static and shared, so tests run one at a
 * time as the assembly attribute in the fixture requires.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BravoVio.ZenBox.Cameras;
using BravoVio.ZenBox.Configs;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Effects;
using BravoVio.ZenBox.Gameplay;
using BravoVio.ZenBox.Platforms;
using BravoVio.ZenBox.Scripts.Effects;
using DG.Tweening;
using GameHost;
using H.Common;
using H.Framework;
using H.Internal.Windows;
using H.Internal.Windows.InGameWindows.CurrencyAddAnimation;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameplayTests : GameFixture
{
	/// <summary>
	/// Runs once with the tutorial (firstRun true leaves the Tutorial pref unset, so Begin does not
	/// skip it) and once without; the level layout differs between the two runs.
	/// </summary>
	[Theory, InlineData(true), InlineData(false)]
	public void StartGame(bool firstRun)
	{
		Begin(firstRun);
		var lg = GameMaster.LevelGenerator;
		Assert.Equal("0", Hud);
		Assert.True(Has("TAP TO PLAY") && !Has("[PAUSE]"));
		// The last spawned platform is the tutorial startup platform only on the tutorial run, and
		// the platform count differs likewise, 9 against 11.
		Assert.Equal(firstRun, ReferenceEquals(Field(lg, "tutorialStartupPlatform"), Field(lg, "lastPlatform")));
		Assert.Equal(firstRun ? 9 : 11, Field<int>(lg, "spawnedPlatformCount"));
		// The tuple checks height and grid cell in one assertion: the cube stands at y 0 on cell
		// (0, 0), where Cell rounds x and z to whole numbers.
		Assert.Equal((0f, (0, 0)), (Player.transform.position.y, Cell(Player.transform.position)));
		Assert.Same(Player.transform, Field(CameraFollowBehaviour.Instance, "target"));
		// Before the first tap only the menu music plays, at full volume.
		var menu = Field<AudioSource>(Sound.Instance, "menuMusicSource");
		Assert.True(menu.isPlaying && menu.volume > 0.99f);
	}

	[Fact]
	public void TapToPlay()
	{
		Begin();
		Game.Tap();
		Assert.True(Master.IsInGameplay && !Has("TAP TO PLAY") && Has("[PAUSE]"));
		// The first tap spawns exactly one tap effect.
		Assert.Single(Object.FindObjectsOfType<TapEffect>());
		// Step time is measured between the frames that first see the target on z 1 and on z 2;
		// the 0.58 to 0.62 window on Time.time allows for the frame in which each Until notices a
		// change, around a step of about 0.6 seconds.
		Until(() => Target.z == 1);
		float t = Time.time;
		Until(() => Target.z == 2);
		Assert.InRange(Time.time - t, 0.58f, 0.62f);
		// Gameplay music starts at about half volume, as the 0.49 bound reads.
		var music = Field<AudioSource>(Sound.Instance, "gameplayMusicSource");
		Assert.True(music.isPlaying && music.volume > 0.49f);
	}

	[Fact]
	public void WalkAndTurn()
	{
		Begin();
		Game.Tap();
		var lg = GameMaster.LevelGenerator;
		var first = Object.FindObjectsOfType<BasicPlatform>().First(p => Cell(p.transform.position) == (0, 0));
		var pool = Field<Dictionary<string, Queue<GameObject>>>(lg, "despawnedObjects");
		// landed counts OnMakeStep events, one per step, and the HUD must later show the same
		// number.
		int landed = 0;
		bool sankToPool = false;
		Movement.OnMakeStep += _ => landed++;
		Drive(() =>
		{
			// Checked on every frame and latched with |=, so it is enough that at some frame the
			// origin platform is both queued in the Basic(Clone) pool and at y -10 or lower.
			sankToPool |= pool.TryGetValue("Basic(Clone)", out var q) && q.Contains(first.gameObject) && first.transform.position.y <= -10;
			// Target.x > 0 requires at least one turn onto the x direction in addition to 15
			// steps.
			return landed >= 15 && Target.x > 0;
		});
		// A short wait lets the HUD catch up with the last step before it is compared with landed.
		Game.Wait(0.05f);
		Assert.Equal(landed.ToString(), Hud);
		// At least one platform is spawned per step on top of the 11 present at the start.
		Assert.True(Field<int>(lg, "spawnedPlatformCount") >= 11 + 15);
		Assert.True(sankToPool);
	}

	[Fact]
	public void Jump()
	{
		Begin();
		Game.Tap();
		// Drive taps on a trampoline cell only when the cell three ahead is path, so shouldJump
		// turning true means a jump is queued; the cap here is 60 seconds.
		Drive(() => Field<bool>(Movement, "shouldJump"), 60);
		long s = HCommon.GameplayInterface.Score;
		// The direction is read by reflection as a boxed value, so the later Assert.Equal compares
		// it by value.
		var (from, dir) = (Target, Field(Movement, "currentDirection"));
		Drive(() => !Target.Equals(from));
		var to = Target;
		// The jump moves the target exactly three cells, to 3 decimal places, and keeps the
		// direction.
		Assert.Equal(3f, (to - from).magnitude, 3);
		Assert.Equal(dir, Field(Movement, "currentDirection"));
		Drive(() => !Target.Equals(to));
		// The jump and the step after it together add 3 to the score read when the jump was
		// queued.
		Assert.Equal((s + 3).ToString(), Hud);
	}

	[Fact]
	public void Fall()
	{
		// A best of 2 is set beforehand so the run must beat it and update the stored best.
		Save.SetBestScore(2, true);
		Begin();
		Game.Tap();
		// With no further taps the cube walks straight until it leaves the path.
		Until(() => Player.IsDead);
		long s = HCommon.GameplayInterface.Score;
		// '.' is a cell with no platform, unlike the '#' path and 'T' trampoline cells that Drive
		// treats as walkable.
		Assert.Equal('.', At(Player.transform.position));
		Assert.True(s > 2);
		// The new best is both saved to disk, as read by a fresh save module, and posted to the
		// leaderboard server.
		Assert.Equal(s, Reloaded().GetBestScore());
		Assert.Equal(s, Posted());
		// The result window must still be closed 0.9 seconds after the death frame and open within
		// the next 0.2, so it opens between 0.9 and 1.1 seconds; once open, timeScale is 0.
		Game.Wait(0.9f);
		Assert.Null(Window<WindowResult>());
		Until(() => Window<WindowResult>() != null, 0.2f);
		Game.Wait(0.1f);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void Lava()
	{
		Begin();
		Game.Tap();
		// Turns are still tapped but trampolines never are, so the cube walks into lava, marked
		// '~'.
		Drive(() => Player.IsDead, 60, jump: false);
		Assert.Equal('~', At(Player.transform.position));
		// A lava death leaves exactly one particle destructor, and the best score is updated in
		// the live save without reloading.
		Assert.Single(Object.FindObjectsOfType<ParticleDestructor>());
		Assert.Equal(HCommon.GameplayInterface.Score, Save.GetBestScore());
		Until(() => Window<WindowResult>() != null, 1.1f);
	}

	[Fact]
	public void Difficulty()
	{
		Begin();
		Game.Tap();
		var lg = GameMaster.LevelGenerator;
		// Ten points are added directly, without walking, so the difficulty changes can be checked
		// after 2.1 seconds.
		for (int i = 0; i < 10; i++) Master.Score(1);
		Game.Wait(2.1f);
		Assert.NotEqual(0, Field<int>(BackgroundController.Instance, "currentColorIndex"));
		// At this score the camera's orthographic size is 5.25, platformsCount is 4 and
		// minChanceToChangeDirection is 40.
		Assert.Equal(5.25f, Camera.main.orthographicSize, 3);
		Assert.Equal((4, 40f), (Field<int>(lg, "platformsCount"), Field<float>(lg, "minChanceToChangeDirection")));
		var max = GameMaster.Difficulty.MaximumStepTime;
		Assert.True(Movement.StepTime < max);
		// Music pitch follows step time as 100/120 times the maximum step time over the current
		// one; a maximum of 0.6 and a step of 0.5 give 0.8333 × 1.2 = 1.0.
		Assert.Equal(100f / 120 * max / Movement.StepTime, Field<AudioSource>(Sound.Instance, "gameplayMusicSource").pitch, 3);
	}

	[Fact]
	public void Gems()
	{
		Begin();
		Game.Tap();
		// Drives until any gem exists, then checks that it lies on a '#' path cell.
		Drive(() => Object.FindObjectsOfType<Gem>().Any(), 60);
		var gem = Object.FindObjectsOfType<Gem>()[0];
		Assert.Equal('#', At(gem.transform.position));
		// Collecting the gem adds 1 to the wallet and plays a clip whose name starts with Collect.
		Drive(() => Wallet == 1, 60);
		Assert.Contains(HRunner.Instance.AudioSource.PlayedClips, c => c.name.StartsWith("Collect"));
		// Assigning DataPath reloads stored data, so the wallet checked next is the saved value.
		EngineHost.DataPath = Dir;
		Assert.Equal(1, Wallet);
	}

	[Fact]
	public void BestScoreMarker()
	{
		// A best of 8 puts exactly one HighScore marker in the level before the first tap.
		Save.SetBestScore(8, true);
		Begin();
		Game.Wait(1);
		var marker = Assert.Single(Object.FindObjectsOfType<HighScore>());
		var cell = Cell(marker.transform.position);
		(int, int) at = (-1, -1);
		var rows = new Dictionary<long, (int, int)>();
		// Each step stores its cell under Score + 1, the score that step reaches, so rows[8] is
		// the cell where the score becomes 8; OnBestScorePassed stores the target cell at the
		// moment the best is passed.
		Movement.OnMakeStep += p => rows[HCommon.GameplayInterface.Score + 1] = Cell(p);
		Master.OnBestScorePassed += () => at = Cell(Target);
		Game.Tap();
		// marker == null turns true once the marker object is destroyed; both recorded cells must
		// then equal the marker's cell.
		Drive(() => marker == null);
		Assert.Equal((cell, cell), (at, rows[8]));
	}

	[Fact]
	public void Continue()
	{
		Begin();
		Game.Tap();
		Game.Wait(1.5f);
		// Step time after 1.5 seconds of play; after a continue it must be slower than this.
		float step = Movement.StepTime;
		Until(() => Player.IsDead);
		string score = Hud;
		Until(() => Window<WindowResult>() != null);
		Game.Wait(0.5f);
		// On the first death the result window offers continue and not restart.
		Assert.True(Has("[CONTINUE]") && !Has("[RESTART]"));
		Assert.True(Game.Click("continue"));
		// A second click while the continue ad plays is refused with that message, so the ad
		// cannot start twice.
		Assert.True(Game.Command("click continue", out var blocked) && blocked == "an ad is playing");
		Until(() => Window<WindowResult>() == null, 1.5f);
		Until(() => Player.IsSpawned);
		// After the continue the game runs at full speed again and the HUD keeps the score.
		Assert.Equal((1f, score), (Time.timeScale, Hud));
		Assert.True(Has("TAP TO CONTINUE") && Movement.StepTime > step);
		// The cube respawns on the respawn cell and stays there, even a second later, until
		// tapped.
		Assert.Equal(Cell(Movement.RespawnPosition), Cell(Player.transform.position));
		Game.Wait(1);
		Assert.Equal(Cell(Movement.RespawnPosition), Cell(Target));
		Game.Tap();
		Until(() => Player.IsDead);
		Until(() => Window<WindowResult>() != null);
		Game.Wait(0.1f);
		// A second death in the same run offers restart but no further continue.
		Assert.True(!Has("[CONTINUE]") && Has("[RESTART]"));
	}

	[Fact]
	public void Restart()
	{
		Begin();
		var lg = GameMaster.LevelGenerator;
		Game.Tap();
		WaitForResultWindow();
		// The first run must have set a best above 0; the restart keeps it while the HUD and time
		// scale reset.
		long best = Save.GetBestScore();
		Assert.True(best > 0 && Game.Click("restart"));
		// NewRun waits for a level generator other than the old one, so the scene has really been
		// rebuilt.
		NewRun(lg);
		Assert.Equal((1f, "0", best), (Time.timeScale, Hud, Save.GetBestScore()));
		Assert.True(Has("TAP TO PLAY") && Window<WindowResult>() == null);
	}

	[Fact]
	public void PauseResume()
	{
		Begin();
		Game.Tap();
		Game.Wait(1);
		Assert.True(Game.Click("pause"));
		var (menu, music, at) = (Field<AudioSource>(Sound.Instance, "menuMusicSource"), Field<AudioSource>(Sound.Instance, "gameplayMusicSource"), Target);
		Game.Wait(1);
		// While paused, time stands still, the pause window is open, the target has not moved
		// (Vector3 == is approximate) and menu music replaces gameplay music.
		Assert.True(Time.timeScale == 0 && Window<WindowPause>() != null && at == Target);
		Assert.True(menu.isPlaying && !music.isPlaying);
		Assert.True(Game.Click("resume"));
		// 0.6 seconds after resuming, the music has switched back and the cube has moved on.
		Game.Wait(0.6f);
		Assert.True(Time.timeScale == 1 && Window<WindowPause>() == null && music.isPlaying && !menu.isPlaying);
		Assert.True(music.volume > 0.49f && at != Target);
	}

	[Fact]
	public void Tutorial()
	{
		Begin(true);
		Game.Tap();
		// The tutorial drops the time scale below a quarter while it waits for a turn tap, and the
		// target stays put for the next two seconds.
		Until(() => Time.timeScale < 0.25f);
		var at = Target;
		Game.Wait(2);
		Assert.True(Has("TAP ANYWHERE TO TURN") && at == Target);
		var lg = GameMaster.LevelGenerator;
		// A tap as soon as the last prompt takes one, while the rows after the tutorial still spawn.
		Master.FinishTutorial += () => DOVirtual.DelayedCall(0.12f, () => EngineHost.Press(Game.ScreenCentre));
		// Taps every 0.3 seconds, at most 60 times, until the tutorial flag clears; the assertion
		// after the loop fails if it never does.
		for (int i = 0; i < 60 && GameMaster.Tutorial; i++) { Game.Tap(); Game.Wait(0.3f); }
		Assert.False(GameMaster.Tutorial);
		Assert.True(Has("TUTORIAL FINISHED"));
		Game.Wait(0.5f);
		// After the tutorial at least 12 platforms have been added to the 9 of the tutorial start.
		Assert.True(Field<int>(lg, "spawnedPlatformCount") >= 9 + 12);
		Game.Tap();
		WaitForResultWindow();
		Assert.True(Game.Click("restart"));
		NewRun(lg);
		// A plain restart does not repeat the tutorial, while Force tutorial makes the next
		// restart begin on the tutorial startup platform again.
		Assert.False(GameMaster.Tutorial);
		Assert.True(Game.Click("Force tutorial"));
		Game.Tap();
		WaitForResultWindow();
		Assert.True(Game.Click("restart"));
		// With null, NewRun only waits for a master, any level generator and a landed cube.
		NewRun(null);
		Assert.Same(Field(GameMaster.LevelGenerator, "tutorialStartupPlatform"), Field(GameMaster.LevelGenerator, "lastPlatform"));
	}

	[Fact]
	public void Customization()
	{
		// Ads are reported not ready for this whole test, before the run starts.
		AdNetwork.Ready = false;
		Begin();
		Game.Tap();
		Until(() => Window<WindowResult>() != null);
		Assert.True(Game.Click("customize"));
		Assert.NotNull(Window<WindowCustomization>());
		// The stone skin swaps the cube's view object, and choosing gold shows the DefaultCube
		// view.
		Assert.True(Game.Click("stone"));
		Assert.Equal("Stone(Clone)", Player.view.name);
		Assert.True(Game.Click("gold"));
		Assert.Equal("DefaultCube(Clone)", Player.view.name);
		// Glass with red sets the player material's _ColorG to (0.9, 0.2, 0.2), marks both choices
		// with '*' on screen and saves them at once.
		Assert.True(Game.Click("glass") && Game.Click("red"));
		var red = new Color(.9f, .2f, .2f);
		Assert.Equal(red, Field<Material>(Player, "playerMaterial").GetColor("_ColorG"));
		Assert.True(Has("* glass") && Has("* red"));
		var saved = Reloaded();
		Assert.Equal(("glass", "red"), (saved.CurrentSkin, saved.CurrentColor));
		// The choice survives a restart: the new cube gets the glass view and red colour.
		Assert.True(Game.Click("close") && Game.Click("restart"));
		NewRun(null);
		Assert.Equal("Glass(Clone)", Player.view.name);
		Assert.Equal(red, Field<Material>(Player, "playerMaterial").GetColor("_ColorG"));
	}

	[Fact]
	public void SoftCurrencyShop()
	{
		Begin();
		// Spending 5 with an empty wallet fails and opens the soft currency shop.
		Assert.True(Game.Command("spend 5", out var said) && said == "spend 5: failed");
		Assert.NotNull(Window<WindowSoftCurrencyShop>());
		var packs = Object.FindObjectsOfType<SoftCurrencyPackButton>();
		// Three packs of 100, 550 and 1200 are shown, and only the first pack's last child reads
		// BEST.
		Assert.Equal(new[] { "100", "550", "1200" }, packs.Select(p => Field<Text>(p, "amountText").text));
		Assert.Equal(new[] { true, false, false }, packs.Select(p => p.transform.GetChild(p.transform.childCount - 1).GetComponent<Text>().text == "BEST"));
		// The fixture sets Store.AnswerPaidForTests to false, so clicking packs leaves the wallet
		// at 0.
		Assert.True(Game.Click("100") && Game.Click("550"));
		Assert.Equal(0, Wallet);
		GamestateController.Instance.TryAddSoftCurrency(10);
		// Spending exactly the 10 just added succeeds, and after reloading from disk the wallet is
		// 0 again, so the spend was saved.
		Assert.True(Game.Command("spend 10", out said) && said == "spend 10: succeeded");
		EngineHost.DataPath = Dir;
		Assert.Equal(0, Wallet);
	}

	[Fact]
	public void CurrencyAd()
	{
		Begin();
		Game.Tap();
		Until(() => Window<WindowResult>() != null);
		// The +25 offer appears within 6 seconds of the result window; the fixture sets the ad
		// network ready with a finished result.
		Until(() => Has("[+25]"), 6);
		// Clicking hides the offer, starts the add-currency animation within 1.2 seconds and
		// credits 25; the window's wallet text reads 25 1.1 seconds later and the offer does not
		// return.
		Assert.True(Game.Click("+25"));
		Assert.False(Has("[+25]"));
		Until(() => Object.FindObjectsOfType<AddCurrencyAnimation>().Any(), 1.2f);
		Assert.Equal(25, Wallet);
		Game.Wait(1.1f);
		Assert.Equal("25", Field<Text>(Window<WindowResult>(), "walletText").text);
		Assert.False(Has("[+25]"));
	}

	[Fact]
	public void Leaderboards()
	{
		string game = HCommon.Config.GetGameConfig().GameName, me = HFramework.Auth.CurrentUser.UId;
		// The server holds four scores, with the signed-in user second at 30 behind Ann's 50,
		// while the local best is only 20.
		LeaderboardServer.Post(game, "a", "Ann", 50);
		LeaderboardServer.Post(game, me, "Guest", 30);
		LeaderboardServer.Post(game, "b", "Bob", 10);
		LeaderboardServer.Post(game, "c", "Cid", 5);
		Save.SetBestScore(20, true);
		// The leaderboard window is looked up right after start, and later checks read its fields.
		Game.Start();
		var w = Window<WindowLeaderboards>();
		Game.Wait(0.3f);
		var rows = Object.FindObjectsOfType<ScoreNodeView>();
		// Rows come in descending score order and only the user's row has a name starting with
		// Player; the stored rank becomes 2.
		Assert.Equal(new[] { "Ann", "Guest", "Bob", "Cid" }, rows.Select(r => Field<Text>(r, "nameText").text));
		Assert.Equal(new[] { false, true, false, false }, rows.Select(r => r.name.StartsWith("Player")));
		Assert.Equal(2, Rank(Reloaded()));
		Game.Wait(1.5f);
		// After 1.5 seconds the server's 30 has replaced the lower local best and shows in the
		// player field.
		Assert.Equal("30", Field<Text>(w, "playerScoreField").text);
		Assert.Equal(30, Save.GetBestScore());
		Assert.True(Game.Click("close"));
		// Closing from the menu logs rank_closed with extra set to menu.
		var e = AnalyticsBackend.Events.Last();
		Assert.Equal(("rank_closed", "menu"), (e.Name, e.Params["extra"]));
		// Reopened with a higher local best: the list reloads once, with no rows twice.
		Save.SetBestScore(40, true);
		HCommon.Windows.OpenLeaderboards();
		Game.Wait(0.3f);
		Assert.Equal(new[] { "Ann", "Guest", "Bob", "Cid" }, Object.FindObjectsOfType<ScoreNodeView>().Select(r => Field<Text>(r, "nameText").text));
		// The score on the server is now the higher local best of 40.
		Assert.Equal(40, Posted());
		Assert.True(Game.Click("close"));
		// After closing, play still reaches the game scene within 2 seconds.
		Assert.True(Game.Click("play"));
		Until(() => Scene == Game.GameSceneName, 2);
	}

	[Fact]
	public void Settings()
	{
		Begin();
		Game.Tap();
		// Pause, settings and support are clicked in turn; support opens a URL containing support
		// and logs contact_support_clicked.
		Assert.True(Game.Click("pause") && Game.Click("settings") && Game.Click("support"));
		Assert.Contains(EngineHost.OpenedUrls, u => u.Contains("support"));
		Assert.True(Game.Click("about"));
		Assert.NotNull(Window<WindowAbout>());
		Assert.True(Game.Click("close"));
		Game.Wait(0.5f);
		// Closing settings after the about window logs options_closed with via set to pause.
		Assert.True(Game.Click("close"));
		var e = AnalyticsBackend.Events.Last();
		Assert.Equal(("options_closed", "pause"), (e.Name, e.Params["via"]));
		Assert.Contains(AnalyticsBackend.Events, x => x.Name == "contact_support_clicked");
	}

	[Fact]
	public void MusicAndSounds()
	{
		Begin();
		var (menu, music) = (Field<AudioSource>(Sound.Instance, "menuMusicSource"), Field<AudioSource>(Sound.Instance, "gameplayMusicSource"));
		// played is the runner source's list of played clips, searched by clip name as the run
		// goes on.
		var played = HRunner.Instance.AudioSource.PlayedClips;
		Assert.True(menu.isPlaying && !music.isPlaying);
		Game.Tap();
		Game.Wait(1);
		Assert.True(music.isPlaying && !menu.isPlaying && music.volume > 0.49f);
		Assert.Contains(played, c => c.name == "GameStart");
		Assert.True(Game.Click("pause"));
		Game.Wait(0.6f);
		Assert.True(menu.isPlaying && !music.isPlaying);
		Assert.True(Game.Click("resume"));
		Game.Wait(0.6f);
		Assert.True(music.isPlaying && !menu.isPlaying);
		Game.Tap();
		Assert.Contains(played, c => c.name == "Tap");
		Until(() => Player.IsDead);
		Assert.Contains(played, c => c.name.StartsWith("Kill"));
		// 0.6 seconds after death the gameplay music has faded to near silence; once the result
		// window shows, menu music is back at full volume.
		Game.Wait(0.6f);
		Assert.True(music.volume < 0.01f);
		Until(() => Window<WindowResult>() != null);
		Game.Wait(0.6f);
		Assert.True(menu.isPlaying && menu.volume > 0.99f && !music.isPlaying);
	}

	[Fact]
	public void Saves()
	{
		Begin();
		Game.Tap();
		WaitForResultWindow();
		long best = Save.GetBestScore();
		Assert.True(Game.Click("customize") && Game.Click("stone") && Game.Click("blue"));
		GamestateController.Instance.TryAddSoftCurrency(7);
		Save.SetRank(3, true);
		// Quit and Setup on the same directory rebuild the game from disk, so each value checked
		// next must have been saved: best, one game played, rank 3, 7 currency, stone and blue.
		Game.Quit();
		Game.Setup(Dir);
		Assert.Equal((best, 1, 3, 7L, "stone", "blue"), (Save.GetBestScore(), GamesPlayed(Save), Rank(Save), Wallet, Save.CurrentSkin, Save.CurrentColor));
		Begin();
		Assert.Equal("Stone(Clone)", Player.view.name);
	}

	[Fact]
	public void Analytics()
	{
		Begin();
		Game.Tap();
		// The first tap logs exactly one game_start, and the games played count is saved at once.
		Assert.Single(AnalyticsBackend.Events, e => e.Name == "game_start");
		Assert.Equal(1, GamesPlayed(Reloaded()));
		// A restart through the common game API followed by a tap logs a second game_start and
		// counts a second game.
		HCommon.Game.RestartGame();
		NewRun(null);
		Game.Tap();
		Assert.Equal(2, AnalyticsBackend.Events.Count(e => e.Name == "game_start"));
		Assert.Equal(2, GamesPlayed(Save));
	}

	[Fact]
	public void Screenshot()
	{
		var cwd = Directory.GetCurrentDirectory();
		Directory.CreateDirectory(Dir);
		// The working directory is set to Dir so the screenshot file is looked for there; finally
		// restores it so later tests keep the old directory.
		Directory.SetCurrentDirectory(Dir);
		try
		{
			Begin();
			// Pressing K saves exactly one Screenshot_*.png.
			Game.Key("K");
			Assert.Single(Directory.GetFiles(Dir, "Screenshot_*.png"));
		}
		finally { Directory.SetCurrentDirectory(cwd); }
	}

	[Fact]
	public void HubSplash()
	{
		Game.Start();
		Game.Wait(2);
		// One splash object exists in the hub and still exactly one after the game scene loads,
		// neither lost nor duplicated; its Splash canvas is gone within 0.6 seconds.
		Assert.Single(Object.FindObjectsOfType<HubSplashScene>());
		Assert.True(Game.Click("play"));
		Until(() => Scene == Game.GameSceneName);
		Assert.Single(Object.FindObjectsOfType<HubSplashScene>());
		Until(() => !Object.FindObjectsOfType<Canvas>().Any(c => c.name == "Splash"), 0.6f);
	}

	[Fact]
	public void Environment()
	{
		Begin();
		Game.Wait(1.1f);
		var deco = Object.FindObjectsOfType<EnvironmentPlatform>();
		var cells = deco.Select(d => Cell(d.transform.position)).ToList();
		var path = Object.FindObjectsOfType<PlatformBase>().Where(p => !(p is EnvironmentPlatform)).Select(p => Cell(p.transform.position)).ToHashSet();
		Assert.NotEmpty(deco);
		// Decorations stand at whole heights from -5 to -2, never on a path cell and never two on
		// one cell.
		Assert.All(deco, d => Assert.Contains(d.transform.position.y, new[] { -5f, -4f, -3f, -2f }));
		Assert.DoesNotContain(cells, path.Contains);
		Assert.Equal(cells.Count, cells.Distinct().Count());
		Game.Tap();
		Drive(() => HCommon.GameplayInterface.Score >= 25, 40);
		// After 25 points more than two decorations have been deactivated or moved to another cell
		// as the cube goes on.
		Assert.True(deco.Where((d, i) => !d.gameObject.activeSelf || Cell(d.transform.position) != cells[i]).Count() > 2);
	}

	[Fact]
	public void Effects()
	{
		Begin();
		Game.Tap();
		// Exactly one tap effect exists; it hides within 1.1 seconds, and a later tap shows that
		// same instance again.
		var tap = Assert.Single(Object.FindObjectsOfType<TapEffect>());
		Game.Wait(1.1f);
		Assert.False(tap.gameObject.activeSelf);
		Drive(() => tap.gameObject.activeSelf);
		Assert.Same(tap, Assert.Single(Object.FindObjectsOfType<TapEffect>()));
		// The first wave effect is seen switching off and then on again while driving.
		var wave = Object.FindObjectsOfType<WaveEffect>()[0];
		Drive(() => !wave.gameObject.activeSelf);
		Drive(() => wave.gameObject.activeSelf);
		// Burning the player makes one animation destructor, and both destructor kinds are gone
		// within 1.1 seconds.
		Player.BurnPlayer();
		Assert.Single(Object.FindObjectsOfType<AnimationDestructor>());
		Until(() => !Object.FindObjectsOfType<ParticleDestructor>().Any() && !Object.FindObjectsOfType<AnimationDestructor>().Any(), 1.1f);
	}
}
