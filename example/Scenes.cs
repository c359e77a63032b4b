/*
 * Main picks the level set from its first argument, hands the level builders to Host.Start, then
 * passes each input line to Run. Run queues the line's commands as Host input and returns the
 * screen text of one Host.Frame. The builders share the rock material and assemble objects with
 * Make, Solid and Mesh. Prefab takes an object out of the scene, so each builder finishes an
 * object's components and fields before passing it to Prefab.
 */
using System.Globalization;
using UnityEngine;

// The host's part, in place of the engine's editor and scenes: builds the levels and prefabs in
// code, with blank placeholders for the art, and plays one frame for each typed line.
public static class Scenes {
	/// <summary>
	/// One material is shared by every mesh built here, so a renderer that needs its own colour
	/// reads renderer.material, which copies it, instead of changing sharedMaterial.
	/// </summary>
	static Material rock = new Material { name = "Rock" };

	public static void Main(string[] args){
		// With no argument, or any first argument other than exactly grid, the lobby and mine
		// levels are built.
		Start(args.Length > 0 && args[0] == "grid");
		string line;
		// Reads until the end of input; each line becomes exactly one frame, and the "--" marks
		// the end of that frame's screen text.
		while((line = System.Console.ReadLine()) != null){
			System.Console.Write(Run(line));
			System.Console.WriteLine("--");
		}
	}

	public static void Start(bool grid){
		if(grid){
			Host.Start(BuildGrid);
		}else{
			// Level indices follow argument order: the lobby is level 0 and the mine is level 1,
			// the index that BuildLobby gives LevelLoader.mineLevel.
			Host.Start(BuildLobby, BuildMine);
		}
	}

	// Commands separated by ';': click LABEL, type N TEXT, axis NAME VALUE, press NAME, mouse, touch NAME
	public static string Run(string line){
		// Every command of the line is queued before the single Host.Frame below, so "type 0 Ann;
		// click Start" fills field 0 and presses Start in the same frame.
		foreach(string command in line.Split(';')){
			// Only the command word is split off, so the argument may hold spaces: "click Join
			// game" clicks the button labelled Join game.
			string[] words = command.Trim().Split(' ', 2);
			string arg = words.Length > 1 ? words[1] : "";
			// A second split serves the two-part commands, so "axis Vertical 1" gives pair =
			// {Vertical, 1}; a command word not listed below falls through the switch and is
			// ignored.
			string[] pair = arg.Split(' ', 2);
			switch(words[0]){
			case "click": Host.clicks.Add(arg); break;
			// A missing text types an empty string into the field, and a field number that is not
			// an integer makes int.Parse throw a FormatException.
			case "type": Host.typed[int.Parse(pair[0])] = pair.Length > 1 ? pair[1] : ""; break;
			// The invariant culture reads 0.5 with a dot whatever the machine's locale; an axis
			// with no value makes pair[1] throw.
			case "axis": Host.axes[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture); break;
			case "press": Host.buttons.Add(arg); break;
			case "mouse": Host.mouse = true; break;
			case "touch": Touch(arg); break;
			}
		}
		// Host.Frame clears clicks, typed text, pressed buttons and the mouse afterwards, but axes
		// keep their value for later lines.
		return Host.Frame();
	}

	// Contact between the local player's colliders and the nearest collider whose object's name starts with name.
	static void Touch(string name){
		// The player is the first root transform found whose tag starts with Player; with none,
		// the command does nothing.
		Transform player = null;
		foreach(Transform t in Object.FindObjectsOfType(typeof(Transform))){
			if(player == null && t.parent == null && t.tag.StartsWith("Player")){
				player = t;
			}
		}
		if(player == null){
			return;
		}
		Collider target = null;
		foreach(Collider c in Object.FindObjectsOfType(typeof(Collider))){
			// The name test is a prefix, so "Red" also matches "RedCrystal(Clone)". Among the
			// matches the one nearest the player root wins, and on a tie the one found first
			// stays.
			if(c.name.StartsWith(name) && (target == null || Distance(c, player) < Distance(target, player))){
				target = c;
			}
		}
		if(target != null){
			// Every collider on the player and its children is paired with the target, so a
			// player's body and its pickax both touch it. Because Run calls Host.Frame after its
			// commands, these contacts are delivered in this line's frame.
			foreach(Collider c in player.GetComponentsInChildren<Collider>()){
				Host.Touch(c, target);
			}
		}
	}

	static float Distance(Collider c, Transform player){
		return (c.transform.position - player.position).magnitude;
	}

	static GameObject Make(string name, GameObject parent, Vector3 localPosition){
		GameObject go = new GameObject(name);
		if(parent != null){
			// The parent setter keeps the world position, so the local position is set only
			// afterwards, to place the object relative to its parent.
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = localPosition;
		return go;
	}

	static GameObject Prefab(GameObject go){
		// Returns the same object, so a prefab can be made and assigned in one expression.
		Host.Prefab(go);
		return go;
	}

	static void Solid(GameObject go, bool trigger){
		go.AddComponent<Collider>().isTrigger = trigger;
	}

	static void Mesh(GameObject go, Material material){
		go.AddComponent<MeshRenderer>().sharedMaterial = material;
	}

	static AudioClip[] Clips(string name){
		// Gives two clips with the suffixes 1 and 2, so Clips("step") gives step1 and step2.
		return new AudioClip[] { new AudioClip { name = name + "1" }, new AudioClip { name = name + "2" } };
	}

	// Level 0
	static void BuildLobby(){
		GameObject go = Make("GameManager", null, Vector3.zero);
		// Lobby, LevelLoader and this NetworkView share one object because Lobby's RPCs through
		// the view reach the scripts of this object, and LoadLevel is one of them.
		go.AddComponent<NetworkView>();
		GameManager gm = go.AddComponent<GameManager>();
		gm.playerPrefab = Prefab(Player());
		gm.mapTrigger = Prefab(Make("MapTrigger", null, Vector3.zero));
		go.AddComponent<Lobby>();
		go.AddComponent<Chat>().crystalIcon = new Texture { name = "crystal" };
		go.AddComponent<LevelLoader>().mineLevel = 1;
		gm.inputManager = go.AddComponent<InputManager>();
		gm.inputManager.enabled = false;
		Make("NetworkGUI", null, Vector3.zero).AddComponent<NetworkGUI>();
		GameObject miner = Make("NetworkMiner", null, Vector3.zero);
		miner.AddComponent<NetworkView>();
		miner.AddComponent<NetworkMiner>();
		Mesh(miner, rock);
	}

	// A network prefab: its scripts disabled until the GameManager takes control.
	static GameObject Player(){
		GameObject player = Make("Player", null, Vector3.zero);
		player.AddComponent<NetworkView>();
		Miner miner = player.AddComponent<Miner>();
		miner.mapPoint = Make("MapPoint", player, Vector3.up * 20);
		Mesh(miner.mapPoint, rock);
		miner.minerGraphics = Make("MinerGraphics", player, Vector3.zero);
		Mesh(miner.minerGraphics, rock);
		miner.steps = Clips("step");
		player.AddComponent<CharacterMotor>();
		player.AddComponent<FPSInputController>();
		Solid(player, false);
		// Only the root's own scripts are disabled here: Miner, CharacterMotor and
		// FPSInputController. NetworkView is a plain Behaviour and stays on, and the Pickax added
		// below on a child stays enabled.
		foreach(MonoBehaviour b in player.GetComponents<MonoBehaviour>()){
			b.enabled = false;
		}
		Make("Camera", player, Vector3.up).AddComponent<Camera>().enabled = false;
		GameObject pickax = Make("Pickax", player, Vector3.forward);
		pickax.AddComponent<Pickax>().miner = miner;
		Solid(pickax, true);
		return player;
	}

	// Level 1
	static void BuildMine(){
		MazeGenerator gen = Make("MazeGenerator", null, Vector3.zero).AddComponent<MazeGenerator>();
		gen.caveSegment = Prefab(Segment("CaveSegment"));
		GameObject central = Segment("CentralPiece");
		// The chest is added before the prefab is made, so every copy of the central piece carries
		// the goal chest.
		Chest(Make("Goal", central, Vector3.zero), true);
		gen.centralPiece = Prefab(central);
		gen.rings = 3;
		gen.ringMat = new Material { name = "Ring", color = new Color(1, 0.8f, 0) };
		gen.playerMats = new Material[6];
		for(int i = 0; i < 6; i++){
			// Red rises and green falls with i, so i = 0 gives (0, 1, 0.5) and i = 5 gives (1, 0,
			// 0.5).
			gen.playerMats[i] = new Material { name = "Player" + i, color = new Color(i / 5f, 1 - i / 5f, 0.5f) };
		}
		Chest(Make("Chest", null, new Vector3(0, 0, -60)), false);
		GameObject present = Make("Present", null, new Vector3(60, 0, 0));
		present.AddComponent<TorstensPresent>();
		Solid(present, true);
	}

	static void Chest(GameObject chest, bool goal){
		Goal g = chest.AddComponent<Goal>();
		g.goal = goal;
		g.kiste = Make("Kiste", chest, Vector3.zero);
		g.kiste.AddComponent<Animation>();
		g.creeaaak = new AudioClip { name = "creak" };
		// The trigger sits on the chest object itself, so contacts reach the Goal script there.
		Solid(chest, true);
	}

	static GameObject Segment(string name){
		GameObject seg = Make(name, null, Vector3.zero);
		CaveSegment cs = seg.AddComponent<CaveSegment>();
		Solid(seg, true);
		Mesh(seg, rock);
		cs.entryExitPoints = new Transform[6];
		cs.closingPoints = new Transform[6];
		cs.fackelPositions = new Transform[6];
		cs.crystalPositions = new GameObject[6];
		cs.mapPaths = new GameObject[6];
		// One pair of rubble clips is shared by the six walls of this segment.
		AudioClip[] rubble = Clips("rubble");
		for(int i = 0; i < 6; i++){
			// side i lies at 30+60*i degrees clockwise from forward
			Vector3 side = Quaternion.Euler(0, 30 + 60 * i, 0) * Vector3.forward * CaveSegment.innerRadius;
			// Index i means the same side in all five arrays. For example, i = 0 turns forward by
			// 30 degrees, giving (0.5, 0, 0.87) times innerRadius, with the wall on the entry
			// point and the torch and crystal slots at 0.8 and 0.7 of that distance.
			cs.entryExitPoints[i] = Make("Entry" + i, seg, side).transform;
			GameObject wall = Make("Wall", seg, side);
			wall.AddComponent<DestructibleWall>().hit = rubble;
			Solid(wall, true);
			Mesh(wall, rock);
			cs.closingPoints[i] = wall.transform;
			cs.fackelPositions[i] = Make("TorchSlot" + i, seg, side * 0.8f).transform;
			cs.crystalPositions[i] = Make("CrystalSlot" + i, seg, side * 0.7f);
			// Placed halfway to the side and raised 20 units, on the map layer with MapCenter;
			// MapCover lies one unit above it.
			cs.mapPaths[i] = Make("MapPath" + i, seg, side / 2 + Vector3.up * 20);
			Mesh(cs.mapPaths[i], rock);
		}
		cs.mapCenter = Make("MapCenter", seg, Vector3.up * 20);
		Mesh(cs.mapCenter, rock);
		cs.mapCover = Make("MapCover", seg, Vector3.up * 21);
		Mesh(cs.mapCover, rock);
		// Each Segment call builds its own torch, crystal, root and map-trigger prefabs, so the
		// cave segment and the central piece don't share them.
		cs.fackel = Prefab(Make("Torch", null, Vector3.zero));
		cs.redCrystal = MakeCrystal("RedCrystal", Crystal.Type.Red, 50, 4);
		cs.greenCrystal = MakeCrystal("GreenCrystal", Crystal.Type.Green, 25, 3);
		cs.blueCrystal = MakeCrystal("BlueCrystal", Crystal.Type.Blue, 10, 2);
		cs.wurzel = Prefab(Make("Wurzel", null, Vector3.zero).AddComponent<Wurzel>().gameObject);
		cs.mapTrigger = Prefab(Make("MapTrigger", null, Vector3.zero));
		return seg;
	}

	static GameObject MakeCrystal(string name, Crystal.Type type, int goldValue, int hitPoints){
		GameObject go = Make(name, null, Vector3.zero);
		// The tag is set before Prefab, so copies made by Instantiate carry it.
		go.tag = "Crystal";
		Crystal crystal = go.AddComponent<Crystal>();
		crystal.crystalType = type;
		crystal.goldValue = goldValue;
		crystal.hitPoints = hitPoints;
		crystal.hit = Clips("clink");
		Solid(go, true);
		return Prefab(go);
	}

	// The square grid mine
	static void BuildGrid(){
		GameObject fragment = Make("Fragment", null, Vector3.zero);
		MineFragment mf = fragment.AddComponent<MineFragment>();
		mf.wallFront = GridWall("front", fragment, Vector3.forward);
		mf.wallLeft = GridWall("left", fragment, Vector3.left);
		mf.wallRight = GridWall("right", fragment, Vector3.right);
		mf.wallBack = GridWall("back", fragment, Vector3.back);
		MineGenerator gen = Make("MineGenerator", null, Vector3.zero).AddComponent<MineGenerator>();
		gen.x = 2;
		gen.z = 2;
		gen.caveFragment = fragment;
		GameObject player = Make("Player", null, Vector3.zero);
		// A root object tagged Player is what Touch looks for; this one has a solid collider and
		// no scripts.
		player.tag = "Player";
		Solid(player, false);
	}

	static Wall GridWall(string name, GameObject fragment, Vector3 side){
		GameObject wall = Make(name, fragment, side * 3);
		GameObject stone = Make("Wall", wall, Vector3.zero);
		Solid(stone, true);
		Mesh(stone, rock);
		// The collider and CasscadeCollision share the inner object because contacts go to the
		// scripts of the collider's own object.
		stone.AddComponent<CasscadeCollision>().debug = true;
		// The Wall script sits on the outer object, 3 units out from the fragment's centre, with
		// the stone as its child.
		return wall.AddComponent<Wall>();
	}
}
