using System;
using System.IO;
using System.Reflection;
using BravoVio.ZenBox.Core;
using BravoVio.ZenBox.Player;
using BravoVio.ZenBox.Saves;
using GameHost;
using H.Common;
using H.Framework;
using H.Internal.Windows;
using Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameFixture : IDisposable
{
	protected readonly string Dir = Path.Combine(Path.GetTempPath(), "gt_" + Guid.NewGuid().ToString("N"));

	protected GameFixture()
	{
		(AdNetwork.Ready, AdNetwork.Result, LeaderboardServer.Offline, Store.AnswerPaidForTests) = (true, AdOutcome.Finished, false, false);
		AnalyticsBackend.Events.Clear();
		EngineHost.OpenedUrls.Clear();
		last = new Vector3(float.NaN, 0, 0);
		Game.Setup(Dir);
	}

	public void Dispose()
	{
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}

	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
	static FieldInfo FindField(Type t, string n) => t.GetField(n, All) ?? FindField(t.BaseType, n);
	public static object Field(object o, string n) => FindField(o.GetType(), n).GetValue(o);
	public static TV Field<TV>(object o, string n) => (TV)Field(o, n);
	public static void SetField(object o, string n, object v) => FindField(o.GetType(), n).SetValue(o, v);
	public static object Call(object o, string n, params object[] a) => o.GetType().GetMethod(n, All).Invoke(o, a);

	public static GameMaster Master => GameMaster.Instance;
	public static PlayerBehaviour Player => GameMaster.Player;
	public static PlayerMovement Movement => Player.Movement;
	public static ZenBoxSaveData Save => HCommon.Save.GetGameSave<ZenBoxSaveData>();
	public static long Wallet => HCommon.Shop.GetSoftCurrency();
	public static TW Window<TW>() where TW : WindowFromPoint => HCommon.Windows.GetWindow<TW>();
	public static string Scene => SceneManager.GetActiveScene().name;
	public static string Hud => Field<Text>(HCommon.GameplayInterface, "scoreText").text;
	public static Vector3 Target => Field<Vector3>(Movement, "currentPosition");
	public static bool Has(string s) => Game.Screen().Contains(s);
	public static int Rank(ZenBoxSaveData s) => Field<int>(s, "rank");
	public static int GamesPlayed(ZenBoxSaveData s) => Field<int>(s, "gamesPlayed");

	// The signed-in user's score on the leaderboard server (the stand-in answers at once), null when none.
	public static long? Posted()
	{
		long? score = null;
		LeaderboardServer.Get(HCommon.Config.GetGameConfig().GameName, HFramework.Auth.CurrentUser.UId, row => score = row?.Score);
		return score;
	}
	public static (int, int) Cell(Vector3 v) => (Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.z));
	public static char At(Vector3 v) => Game.Cell(Cell(v).Item1, Cell(v).Item2);

	// Frames until the condition holds, at most cap seconds (unscaled); fails on time-out.
	public static void Until(Func<bool> cond, float cap = 20)
	{
		for (float end = Time.unscaledTime + cap; !cond(); EngineHost.Frame())
			Assert.True(Time.unscaledTime < end, "timed out");
	}

	// Hub, PLAY, then the game scene with the cube landed; no tutorial unless asked.
	public static void Begin(bool tutorial = false)
	{
		if (!tutorial) PlayerPrefs.SetInt("Tutorial", 1);
		Game.Start();
		Assert.True(Game.Click("play"));
		Until(() => Scene == Game.GameSceneName && Player.IsSpawned);
	}

	// The restarted scene's cube has landed.
	public static void NewRun(object old) => Until(() => Master != null && !ReferenceEquals(GameMaster.LevelGenerator, old) && Player.IsSpawned);

	// The game save as stored: prefs reloaded from disk into a fresh save module.
	public static ZenBoxSaveData Reloaded()
	{
		EngineHost.DataPath = EngineHost.DataPath;
		return new SaveModule().GetGameSave<ZenBoxSaveData>();
	}

	// Result window open; its bottom buttons show after 30% of the continue countdown.
	public static void WaitForResultWindow()
	{
		Until(() => Window<WindowResult>() != null, 30);
		Game.Wait(1.6f);
	}

	static Vector3 last;

	// Steers the cube until the condition: taps for turns (when turn) and for trampolines over lava (when jump).
	public static void Drive(Func<bool> cond, float cap = 30, bool jump = true, bool turn = true)
	{
		Until(() =>
		{
			if (cond()) return true;
			Assert.False(Player.IsDead, "cube died");
			if (Target.Equals(last) || !Player.IsSpawned) return false;
			last = Target;
			var (x, z) = Cell(last);
			bool right = (int)Field(Movement, "currentDirection") == 0;
			int dx = right ? 0 : 1, dz = 1 - dx;
			bool Path(int cx, int cz) => "#T".Contains(Game.Cell(cx, cz));
			bool tap = Game.Cell(x, z) == 'T' ? jump && Path(x + 3 * dx, z + 3 * dz) : turn && !Path(x + dx, z + dz) && Path(x + dz, z + dx);
			if (tap) EngineHost.Press(Game.ScreenCentre);
			return false;
		}, cap);
	}
}
