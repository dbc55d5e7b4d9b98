// The host's part, done by Unity in the game: lays out the scene and its prefabs,
// then plays the steps typed on standard input and prints what the player would see.
using System;
using System.Linq;
using UnityEngine;

public static class Game {

	//the scene, laid out in code.
	public static void Layout () {
		// Clears what a previous layout left, since every new GameObject adds itself to
		// Engine.scene; without it a second Layout would give two players and two cameras.
		Engine.Reset();
		new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		new GameObject("player").AddComponent<playerScript>();
		new GameObject("safeHouse").transform.position = new Vector3(0, -4, 0);
		GameObject hud = new GameObject("HUD");
		hud.AddComponent<GUIText>();
		hud.AddComponent<UIScript>();
		GameObject light = new GameObject("light");
		light.AddComponent<Light>();
		light.AddComponent<lightScript>();

		GameObject enemy = new GameObject("enemy") { tag = "enemy" };
		enemy.AddComponent<enemyScript>();
		enemy.AddComponent<Collider>();
		// Taken out of the scene, so the template gets no Start or Update; it is kept under its
		// name, "enemy".
		Resources.Add(enemy);
		GameObject node = new GameObject("node") { tag = "node" };
		node.AddComponent<nodeScript>();
		node.AddComponent<Collider>();
		Resources.Add(node);
	}

	//a step a line: frames, keys held, and the mouse as x,y or x,y x,y to move it across the step.
	static void Main () {
		Layout();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int frames;
			Vector3[] mouse;
			try {
				// An empty line throws here and a misspelt key name throws below; either way the
				// whole line is skipped and no frame runs.
				frames = int.Parse(words[0]);
				mouse = words.Skip(1).Where(w => w.Contains(',')).Select(w => w.Split(','))
						.Select(p => new Vector3(float.Parse(p[0]), float.Parse(p[1]), 0)).ToArray();
				// The keys replace those of the last line and stay held for every frame of this
				// step.
				Input.held = words.Skip(1).Where(w => !w.Contains(',')).Select(Enum.Parse<KeyCode>).ToHashSet();
			} catch (Exception) {
				Console.WriteLine("skipped: " + line);
				continue;
			}
			for (int i = 0; i < frames; i++) {
				if (mouse.Length > 0)
					Input.mousePosition = mouse[0] + (mouse[mouse.Length - 1] - mouse[0]) * (i / Math.Max(frames - 1f, 1));
				Engine.Frame();
			}
			Print();
		}
	}

	static void Print () {
		GameObject player = GameObject.Find("player");
		Console.WriteLine("t={0:F2} player={1} enemies=[{2}] nodes={3} trail={4} bar={5:F1} | {6}",
				Time.time, player.transform.position,
				string.Join(" ", GameObject.FindGameObjectsWithTag("enemy").Select(e => e.transform.position)),
				GameObject.FindGameObjectsWithTag("node").Length,
				player.GetComponent<LineRenderer>()?.enabled == true ? "on" : "off",
				GUI.boxes.Select(b => b.width).FirstOrDefault(),
				GameObject.Find("HUD").GetComponent<GUIText>().text?.Replace("\n", " | "));
	}

}
