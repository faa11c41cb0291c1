/*
 * Exercises the collection, GameObject, camera and small utility helpers directly, without
 * starting a game session. Each test builds its inputs inline, calls the helper and asserts the
 * observed result. Several steps depend on engine timing: destroyed objects only count as
 * destroyed after `EngineHost.Frame()`, and the platform children must be set up inside the
 * `EngineHost.Assets()` scope before `Reset` reads them.
 */
using System;
using System.Collections.Generic;
using BravoVio.ZenBox.Enums;
using BravoVio.ZenBox.Extensions;
using BravoVio.ZenBox.Platforms;
using BravoVio.ZenBox.Scripts.Effects;
using BravoVio.ZenBox.Utilities;
using H.Common;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class Library : GameFixture
{
	[Fact]
	public void CollectionExtensions()
	{
		var list = new List<int> { 1, 2, 3 };
		var dict = new Dictionary<string, int> { { "a", 1 }, { "b", 2 } };
		var empty = new List<int>();
		int sum = 0;
		string keys = "";
		// Each() walks every element once, so the sum is 1+2+3 from the list, 1+2 from the
		// dictionary, 4 from the set and 5 from the queue, giving 18.
		foreach (var i in list.Each()) sum += i;
		foreach (var kv in dict.Each()) sum += kv.Value;
		foreach (var i in new HashSet<int> { 4 }.Each()) sum += i;
		foreach (var i in new Queue<int>(new[] { 5 }).Each()) sum += i;
		// A SortedDictionary yields its keys in ascending order whatever order they were inserted
		// in, so the keys join to "12".
		foreach (var kv in new SortedDictionary<int, int> { { 2, 0 }, { 1, 0 } }.Each()) keys += kv.Key;
		Assert.Equal((18, "12"), (sum, keys));
		Assert.Equal((2, true, true, false), (list.Count(x => x > 1), list.All(x => x > 0), list.Any(x => x == 3), list.Any(x => x > 3)));
		// A null predicate gives zero for Count and false for both All and Any. All on an empty
		// list is true even when the predicate always fails.
		Assert.Equal((0, false, false, true), (list.Count(null), list.All(null), list.Any(null), empty.All(x => false)));
		Assert.Equal((1, 0, 2, 0), (list.FirstOrDefault(), empty.FirstOrDefault(), list.FirstOrDefault(x => x > 1), list.FirstOrDefault(x => x > 5)));
		Assert.Throws<NullReferenceException>(() => list.FirstOrDefault(null));
		// AddUnique skips the 3 that is already present, appends 4, and returns the list so the
		// calls can be chained.
		Assert.Equal("[ 1, 2, 3, 4 ]", list.AddUnique(3).AddUnique(4).ToStringFull());
		Assert.Equal(("[]", "null"), (empty.ToStringFull(), ((List<int>)null).ToStringFull()));
		Assert.Equal((1, false, false, true, false), (dict.Count(kv => kv.Value > 1), dict.All(null), dict.Any(null), dict.All(kv => kv.Value > 0), dict.Any(kv => kv.Value > 2)));
		Assert.Equal((0, "a", "b"), (dict.Count(null), dict.FirstOrDefault().Key, dict.FirstOrDefault(kv => kv.Value == 2).Key));
		Assert.Throws<NullReferenceException>(() => dict.FirstOrDefault(null));
		Assert.Equal(("{ a=1, b=2 }", "{}", "null"), (dict.ToStringFull(), new Dictionary<int, int>().ToStringFull(), ((Dictionary<int, int>)null).ToStringFull()));
	}

	[Fact]
	public void GameObjectAndCameraExtensions()
	{
		var g = new GameObject("g");
		g.Deactivate();
		Assert.False(g.activeSelf);
		g.Activate();
		Assert.True(g.activeSelf);
		g.ChangeActive(false);
		Assert.False(g.activeSelf);
		g.ChangeActive(true);
		Assert.True(g.activeSelf);
		// ChangeActive on a null GameObject must not throw.
		Assert.Null(Record.Exception(() => ((GameObject)null).ChangeActive(true)));
		var b = g.AddComponent<StampEffect>();
		Assert.False(b.Destroyed());
		// Object.Destroy only takes effect after the current frame, so a frame is advanced before
		// the checks. Calling Deactivate on the destroyed object must still not throw.
		Object.Destroy(g);
		EngineHost.Frame();
		g.Deactivate();
		Assert.True(b.Destroyed() && ((MonoBehaviour)null).Destroyed() && g.IsDestroyed());
		var cam = new GameObject("c").AddComponent<Camera>();
		cam.orthographicSize = 5;
		cam.transform.position = new Vector3(1, 2, 3);
		var bounds = cam.OrthographicBounds();
		// An orthographic size of 5 is half the view height, so the bounds are 10 high and 10 *
		// aspect wide, with zero depth, centred on the camera position.
		Assert.Equal((new Vector3(1, 2, 3), new Vector3(10 * cam.aspect, 10, 0)), (bounds.center, bounds.size));
	}

	[Fact]
	public void Utilities()
	{
		// 100 draws are enough to hit every integer from 1 to 3, which shows that both ends of the
		// integer range can be returned.
		var (f, n, seen) = (new MinMaxFloat(1, 2), new MinMaxInt { min = 1, max = 3 }, new SortedSet<int>());
		for (int i = 0; i < 100; i++)
		{
			Assert.InRange(f.GetRandomValue(), 1f, 2f);
			seen.Add(n.GetRandomValue());
		}
		Assert.Equal(new[] { 1, 2, 3 }, seen);
		// The generic range returns its minimum, 4, here rather than a random value.
		Assert.Equal(4, new MinMaxRange<int>(4, 9).GetRandomValue());
		// The second component of IntVector becomes z, and y is left at 0.
		Assert.Equal(new Vector3(2, 0, 5), new IntVector(2, 5).ToPositionVector());
		// The mask is 1 shifted left by the layer id: 1 << 8 is 256.
		Assert.Equal((8, 256, 13), (LayerConverter.GetLayerId(LayerType.Platform), LayerConverter.GetLayerMask(LayerType.Platform), LayerConverter.GetLayerId(LayerType.Lava)));
		Assert.Throws<KeyNotFoundException>(() => LayerConverter.GetLayerId(LayerType.Unknown));
		Assert.Equal((false, true), (Mathematics.IsInPercentRange(0), Mathematics.IsInPercentRange(100)));
		var got = new List<bool>();
		var listener = new GameObject("p").AddComponent<PauseListeningBehaviour>();
		// The listener records true on pause and false on both resume and continue. After its
		// GameObject is deactivated, the later pause is not recorded, so only three values arrive.
		listener.AddPauseAction(got.Add);
		HCommon.Game.PauseGame();
		HCommon.Game.ResumeGame();
		HCommon.Game.ContinueGame();
		listener.gameObject.SetActive(false);
		HCommon.Game.PauseGame();
		Assert.Equal(new[] { true, false, false }, got);
		PlatformContainer c;
		using (EngineHost.Assets())
		{
			c = new GameObject("box").AddComponent<PlatformContainer>();
			// Each name's prefix before the underscore becomes the element's sort order. The local
			// x and z become the element's grid position.
			foreach (var (name, x, z) in new[] { ("1_a", 0, 0), ("2_b", 0, 1), ("2_c", 1, 1) })
			{
				var child = new GameObject(name);
				child.transform.SetParent(c.transform, false);
				child.transform.localPosition = new Vector3(x, 0, z);
				child.AddComponent<PlatformBase>().Type = PlatformType.Jump;
			}
		}
		// Reset rebuilds stageElements from the child objects. Cells spanning 0..1 on both axes
		// give a size of 2 by 2.
		c.Reset();
		Assert.Equal(new[] { 1, 2, 2 }, c.stageElements.ConvertAll(e => e.sortOrder));
		Assert.Equal((1, 1, PlatformType.Jump), (c.stageElements[2].position.x, c.stageElements[2].position.y, c.stageElements[2].platformType));
		Assert.Equal((2, 2), (c.size.x, c.size.y));
	}
}
