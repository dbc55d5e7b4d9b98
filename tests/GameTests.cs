// One class: the stand-in's state is static. Each test lays out the example's scene anew.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {

	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts from a freshly laid out
	/// scene at time 0.
	/// </summary>
	public GameTests () { Game.Layout(); }

	static GameObject Player { get { return GameObject.Find("player"); } }
	static playerScript Script { get { return Player.GetComponent<playerScript>(); } }
	static LineRenderer Line { get { return Player.GetComponent<LineRenderer>(); } }
	static GameObject[] Enemies { get { return GameObject.FindGameObjectsWithTag("enemy"); } }
	static GameObject[] Nodes { get { return GameObject.FindGameObjectsWithTag("node"); } }

	/// <summary>
	/// The given keys are held for every frame of the run, and a run with no keys releases them
	/// all.
	/// </summary>
	static void Run (int frames, params KeyCode[] keys) {
		Input.held = new HashSet<KeyCode>(keys);
		for (int i = 0; i < frames; i++)
			Engine.Frame();
	}

	//the mouse at a world point: 60 pixels a unit, (0, 0) at the screen's middle.
	static void Mouse (float x, float y) { Input.mousePosition = new Vector3(400 + 60 * x, 300 + 60 * y, 0); }

	/// <summary>
	/// Gives how far the player moved in one frame, so shrinking values show the glide slowing
	/// down.
	/// </summary>
	static float Step () {
		Vector3 before = Player.transform.position;
		Run(1);
		return Vector3.Distance(before, Player.transform.position);
	}

	[Fact]
	public void WasdMovesAtSevenThenGlidesToAStop () {
		// Sixty frames of 1/60 s make one second, so 7 units on each axis means 7 units a second.
		Run(60, KeyCode.W, KeyCode.D);
		Assert.Equal(7, Player.transform.position.x, 2);
		Assert.Equal(7, Player.transform.position.y, 2);
		// Half a second in the opposite direction takes back half of that distance, leaving 3.5.
		Run(30, KeyCode.A, KeyCode.S);
		Assert.Equal(3.5f, Player.transform.position.x, 2);
		Assert.Equal(3.5f, Player.transform.position.y, 2);
		float first = Step(), y = Player.transform.position.y;
		Run(20);
		float later = Step();
		Assert.True(later > 0 && later < first);
		Assert.True(Player.transform.position.y < y);
		Run(60);
		Assert.Equal(0, Step());
	}

	[Fact]
	public void HoldingMouseDrawsANodeAFrameUntilSixtyOrRelease () {
		Mouse(3, 2);
		Run(3, KeyCode.Mouse0);
		Assert.True(Line.enabled);
		Assert.Equal(3, Line.positions[2].x, 3);
		Assert.Equal(new[] { "node_0(Clone)", "node_1(Clone)", "node_2(Clone)" }, Nodes.Select(n => n.name));
		Assert.Equal(2, Nodes[2].transform.position.y, 3);
		// Together with the first 3 frames this makes 60 frames of drawing, so the limit is
		// reached here.
		Run(57, KeyCode.Mouse0);
		Assert.Empty(Nodes);
		Assert.False(Line.enabled);
		Assert.True(Script.getReloadTimer() < 0.1f);

		Game.Layout();
		Run(3, KeyCode.Mouse0);
		Run(1);
		Assert.Empty(Nodes);
		Assert.False(Line.enabled);
		Assert.True(Script.getReloadTimer() < 0.1f);
	}

	[Fact]
	public void ReloadTakesThreeSecondsAndRefusesDrawing () {
		Run(2, KeyCode.Mouse0);
		Run(1);
		// The run after the release plus these 175 frames covers 176 frames, under the 180 in
		// three seconds, so drawing is still refused.
		Run(175, KeyCode.Mouse0);
		Assert.Empty(Nodes);
		Assert.False(Line.enabled);
		// Ten more frames pass the three seconds, and holding the button draws again.
		Run(10, KeyCode.Mouse0);
		Assert.NotEmpty(Nodes);
	}

	[Fact]
	public void EnemiesSpawnAtOnceThenEveryDelayDroppingToOne () {
		GameObject.Find("safeHouse").transform.position = new Vector3(0, -1000, 0);
		List<GameObject> seen = new List<GameObject>();
		List<int> gaps = new List<int>();
		float last = 0;
		for (int i = 0; i < 60 * 60; i++) {
			Run(1);
			foreach (GameObject e in Enemies.Except(seen)) {
				Assert.Equal(6, e.transform.position.y);
				seen.Add(e);
				// The variable last starts at 0, so the first enemy, which appears at time 0,
				// gives a gap of 0.
				gaps.Add((int)Math.Round(Time.time - last));
				last = Time.time;
			}
		}
		Assert.Equal(new[] { 0, 6, 5, 4, 4, 4, 3, 3, 3, 2, 2, 2, 2 }, gaps.Take(13));
		Assert.All(gaps.Skip(14), g => Assert.Equal(1, g));
	}

	[Fact]
	public void EnemyReachingSafeHouseCostsTenHealth () {
		Run(90);
		Assert.Single(Enemies);
		Assert.Equal(100, Script.getHealth());
		Run(60);
		Assert.Empty(Enemies);
		Assert.Equal(90, Script.getHealth());
		Assert.Equal(0, Script.getScore());
	}

	[Fact]
	public void TrailKillsEnemiesOnceEachByRayAndByTouch () {
		//the line between two linked nodes.
		Run(30);
		Mouse(-3, 2);
		Run(1, KeyCode.Mouse0);
		Mouse(3, 2);
		Run(20, KeyCode.Mouse0);
		Assert.Empty(Enemies);
		Assert.Equal(1, Script.getScore());

		//many nodes touching it at once.
		Run(1);
		Run(330);
		Mouse(0, 3);
		Run(30, KeyCode.Mouse0);
		Assert.Empty(Enemies);
		Assert.Equal(2, Script.getScore());
		Assert.Equal(100, Script.getHealth());
	}

	[Fact]
	public void HudShowsHealthScoreReloadAbovePlayerAndBarFollowsTimer () {
		Run(1);
		GUIText hud = GameObject.Find("HUD").GetComponent<GUIText>();
		Assert.Equal("Health: 100\nScore: 0\n3", hud.text);
		Assert.Equal(0.5f, hud.transform.position.x, 3);
		Assert.Equal(0.6f, hud.transform.position.y, 3);
		Assert.Equal(30, GUI.boxes.Single().width, 3);
		Run(1, KeyCode.Mouse0);
		Run(90);
		Assert.Equal("Health: 100\nScore: 0\n1", hud.text);
		// The bar is 8 units wide per second of timer plus 6, which gives 8·3+6=30 at the start
		// and 18 after 1.5 s.
		Assert.Equal(8 * 1.5f + 6, GUI.boxes.Single().width, 1);
	}

	[Fact]
	public void PlayStopsWhenHealthRunsOut () {
		Run(37 * 60);
		Assert.Equal(0, Script.getHealth());
		float time = Time.time;
		Vector3[] enemies = Enemies.Select(e => e.transform.position).ToArray();
		Run(600);
		// The time stays the same because deltaTime is timeScale/60, and play is stopped here.
		Assert.Equal(time, Time.time);
		Assert.Equal(enemies, Enemies.Select(e => e.transform.position));
		Assert.Equal(0, Script.getHealth());
	}

	[Fact]
	public void LightPulses () {
		Run(31);
		// The last Update ran at Time.time 30/60 = 0.5, so the expected intensity is 1 +
		// 0.1·sin(3·0.5).
		Assert.Equal(Math.Sin(1.5) * 0.1 + 1, GameObject.Find("light").GetComponent<Light>().intensity, 4);
	}

}
