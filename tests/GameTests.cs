/*
 * Drives the example game through a scripted host and checks the lobby, network screen, generated
 * mine, mining, chat, game over, restart and the grid scene. Each test resets the scenes with
 * Scenes.Start, then feeds command lines through Play, which runs them one by one through
 * Scenes.Run and keeps only the last screen text. Assertions read that screen text, the console
 * output captured in log, and live components found through FindObjectsOfType. Mine() builds the
 * usual starting state with a fixed random seed so the generated layout repeats. Tests run one at
 * a time because they share static scene, network, random and GameManager.GM state.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes on the stand-in, as the host does: frames, clicks, typing, touches.
public class GameTests {
	/// <summary>
	/// Collects all console output of one test; xunit creates a new instance for each test, so
	/// every test starts with an empty log.
	/// </summary>
	StringWriter log = new StringWriter();

	public GameTests(){
		// Redirects Console into log so sound, animation, page and network messages can be
		// searched with Contains or counted by splitting on them.
		System.Console.SetOut(log);
	}

	/// <summary>
	/// Each line is one host step; only the screen of the last step is returned, and with no lines
	/// the result is the empty start value.
	/// </summary>
	static string Play(params string[] lines){
		string screen = "";
		foreach(string line in lines){
			screen = Scenes.Run(line);
		}
		return screen;
	}

	/// <summary>
	/// Throws when no object of type T exists, since First has nothing to return.
	/// </summary>
	static T Find<T>(){
		return FindAll<T>().First();
	}

	/// <summary>
	/// The engine decides the order of the results, so callers needing a stable order sort them, as
	/// Sections does by nr.
	/// </summary>
	static T[] FindAll<T>(){
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	/// <summary>
	/// Sets the seed before Start is clicked, so the mine is generated from it; equal seeds must
	/// give equal layouts, which the restart test compares.
	/// </summary>
	static string Mine(int seed = 1){
		Scenes.Start(false);
		UnityEngine.Random.seed = seed;
		return Play("", "type 0 Anna", "click Start", "");
	}

	static Section[] Sections(){
		return FindAll<Section>().OrderBy(s => s.nr).ToArray();
	}

	// the carved ways of section 0 and what lies in its segments
	static string Layout(){
		// One entry per segment of section 0: its six connection flags as digits, then fackelPos,
		// then the names of cloned children. A segment open on sides 0 and 2 starts with 101000;
		// entries are joined with |.
		return string.Join("|", Sections()[0].segments.Select(seg => string.Join("", seg.ConnectingToNeighbors.Select(c => c ? 1 : 0)) + seg.fackelPos
			+ string.Join(",", seg.GetComponentsInChildren<Transform>().Select(t => t.name).Where(n => n.EndsWith("(Clone)")))));
	}

	/// <summary>
	/// Unity's GetComponentsInChildren skips inactive objects by default, so this count, which
	/// includes go's own Transform, is zero only when go is inactive.
	/// </summary>
	static bool Active(GameObject go){
		return go.GetComponentsInChildren<Transform>().Length > 0;
	}

	/// <summary>
	/// A bare tagged object with only a Collider, used to touch triggers as another player would;
	/// it carries no Miner.
	/// </summary>
	static GameObject OtherPlayer(string tag){
		GameObject other = new GameObject("Other");
		other.tag = tag;
		other.AddComponent<Collider>();
		return other;
	}

	[Fact]
	public void LobbyStartLoadsTheMineForAllPlayersWithOneSeed(){
		Scenes.Start(false);
		// Field 0 is the name box; the screen shows typed fields as {index:text} and buttons in
		// brackets.
		Assert.Contains("Lobby\nPlayers: 1\n{0:Anna}\n[Start]", Play("", "type 0 Anna"));
		string mine = Play("click Start", "");
		Assert.DoesNotContain("Lobby", mine);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, Find<MazeGenerator>().players);
		Assert.Equal("Anna", Find<Miner>().PlayerName);
	}

	[Fact]
	public void NetworkScreenStartsServerConnectsAndLogsPlayers(){
		Scenes.Start(false);
		// Fields 2, 3 and 4 hold listen port, remote port and address; serving and then connecting
		// leaves this one process both server and client.
		string screen = Play("", "type 2 6000; click Start Server", "type 3 7000; type 4 localhost; click Connect");
		Assert.Contains("listen Port {2:6000}\nremote Port {3:7000}\nIP {4:localhost}\n[Start Server] [Connect]", screen);
		Assert.True(Network.isServer && Network.isClient);
		Assert.Contains("Server listening on port 6000", log.ToString());
		Assert.Contains("Connected to localhost:7000", log.ToString());
		// Sends OnPlayerConnected by hand with a default NetworkPlayer, since no second process
		// joins.
		Find<NetworkGUI>().gameObject.SendMessage("OnPlayerConnected", new NetworkPlayer());
		Assert.Contains("Player  at: 127.0.0.1 Connected", log.ToString());
	}

	[Fact]
	public void PortFieldCanBeClearedAndRetypedWhileThePortKeepsItsLastNumber(){
		Scenes.Start(false);
		// Typing text that is not a number and then clearing the field shows it blank, while
		// listenPort keeps its last number 50000 and nothing logs an error.
		string screen = Play("", "type 2 abc", "type 2 ", "");
		Assert.Contains("listen Port {2:}\nremote Port {3:50000}\n", screen);
		Assert.Equal(50000, Find<NetworkGUI>().listenPort);
		Assert.DoesNotContain("error", log.ToString());
		// A valid number typed afterwards still takes effect when the server starts.
		Play("type 2 6000", "click Start Server");
		Assert.Contains("Server listening on port 6000", log.ToString());
	}

	[Fact]
	public void MineIsSixMatchingSectionsAroundTheCentralPiece(){
		Mine();
		// The central piece is the segment holding the Goal whose goal flag is set.
		CaveSegment central = FindAll<Goal>().First(g => g.goal).transform.parent.GetComponent<CaveSegment>();
		// One central segment plus six sections of six segments gives 37.
		Assert.Equal(1 + 6 * 6, FindAll<CaveSegment>().Length);
		foreach(CaveSegment seg in FindAll<CaveSegment>()){
			for(int i = 0; i < 6; i++){
				CaveSegment other = seg.Neighbors[i];
				if(other != null){
					// Links are symmetric: side i leads to other, and other's entry side leads
					// back to seg; linked centres sit two inner radii apart, to 3 decimals.
					Assert.Same(seg, other.Neighbors[seg.connectingToNeighborsEntryPointNr[i]]);
					Assert.Equal(2 * CaveSegment.innerRadius, (seg.transform.position - other.transform.position).magnitude, 3);
				}
			}
		}
		// section 0 is a maze: connected, with one way less than segments
		CaveSegment[] s0 = Sections()[0].segments;
		var reached = new System.Collections.Generic.HashSet<CaveSegment> { s0[0] };
		int ways = 0;
		// s0.Length rounds of flooding suffice, since each round spreads one step along open ways
		// inside section 0 and no path there is longer than that.
		for(int round = 0; round < s0.Length; round++){
			foreach(CaveSegment seg in s0.Where(reached.Contains).ToArray()){
				for(int i = 0; i < 6; i++){
					if(seg.ConnectingToNeighbors[i] && s0.Contains(seg.Neighbors[i])){
						reached.Add(seg.Neighbors[i]);
					}
				}
			}
		}
		// Each way is counted from both ends, so a tree of n segments gives 2 * (n - 1); six
		// segments give 10.
		foreach(CaveSegment seg in s0){
			ways += Enumerable.Range(0, 6).Count(i => seg.ConnectingToNeighbors[i] && s0.Contains(seg.Neighbors[i]));
		}
		Assert.Equal(s0.Length, reached.Count);
		Assert.Equal(2 * (s0.Length - 1), ways);
		foreach(Section section in Sections()){
			// Each section's first segment is open on side 2, and the centre is open on side (5 +
			// nr) % 6: side 5 for section 0, side 0 for section 1.
			Assert.True(section.segments[0].ConnectingToNeighbors[2]);
			Assert.True(central.ConnectingToNeighbors[(5 + section.nr) % 6]);
			for(int j = 0; j < s0.Length; j++){
				// Every section copies section 0 segment by segment: the same open sides and the
				// same crystal count at each crystal position.
				Assert.Equal(s0[j].ConnectingToNeighbors, section.segments[j].ConnectingToNeighbors);
				Assert.Equal(s0[j].crystalPositions.Select(p => p.transform.childCount), section.segments[j].crystalPositions.Select(p => p.transform.childCount));
			}
			// Only a section's first segment takes ringMat's colour.
			Assert.Equal(Find<MazeGenerator>().ringMat.color, section.segments[0].GetComponent<MeshRenderer>().material.color);
			Assert.NotEqual(Find<MazeGenerator>().ringMat.color, section.segments[1].GetComponent<MeshRenderer>().material.color);
		}
		Assert.Equal(36, FindAll<Transform>().Count(t => t.name == "Torch(Clone)"));
	}

	[Fact]
	public void OwnMinerSpawnsAtItsStartUnderControl(){
		Mine();
		Miner miner = Find<Miner>();
		Transform start = Find<MazeGenerator>().GetStartPos(0);
		// The own miner stands at start 0, is tagged Player0 throughout, wears playerMats[0], has
		// every behaviour and its camera on, and leaves a MapTrigger clone one unit below the
		// start.
		Assert.Equal(start.position, miner.transform.position);
		Assert.All(miner.GetComponentsInChildren<Transform>(), t => Assert.Equal("Player0", t.tag));
		Assert.Equal(Find<MazeGenerator>().playerMats[0].color, miner.minerGraphics.GetComponent<MeshRenderer>().material.color);
		Assert.Equal(1, GameManager.GM.RegisteredPlayers);
		Assert.All(miner.GetComponents<Behaviour>(), b => Assert.True(b.enabled));
		Assert.True(miner.GetComponentInChildren<Camera>().enabled);
		Assert.Contains(FindAll<Transform>(), t => t.name == "MapTrigger(Clone)" && t.position == start.position + Vector3.down);
		Assert.True(GameManager.GM.inputManager.enabled);
	}

	[Fact]
	public void StepsSoundByDistanceWalkedAndPauseWhileJumping(){
		Mine();
		// Full forward input over 24 steps; the walked distance gives 0.3 units per step.
		for(int i = 0; i < 24; i++){
			Play("axis Vertical 1");
		}
		// 7.2 units walked
		Assert.Equal(4, log.ToString().Split("[sound] step").Length - 1);
		// Twelve jump steps leave the step-sound count at four.
		for(int i = 0; i < 12; i++){
			Play("press Jump");
		}
		Assert.Equal(4, log.ToString().Split("[sound] step").Length - 1);
	}

	[Fact]
	public void ClickingATouchedCrystalHitsItAndTheLastHitScores(){
		Mine();
		Crystal[] red = FindAll<Crystal>().Where(c => c.crystalType == Crystal.Type.Red).ToArray();
		// Touch and click in separate steps deal no damage, so the sum stays at 4 per red crystal;
		// a click counts only in the same step as the touch.
		Play("touch RedCrystal", "mouse");
		Assert.Equal(4 * red.Length, red.Sum(c => c.hitPoints));
		Play("touch RedCrystal; mouse");
		Assert.Contains("[sound] clink", log.ToString());
		Assert.Equal(4 * red.Length - 1, red.Sum(c => c.hitPoints));
		// After three hits the score is still 0; the fourth hit removes the crystal one step later
		// and adds 50, shown first on the screen.
		string screen = Play("touch RedCrystal; mouse", "touch RedCrystal; mouse");
		Assert.Equal(0, Find<Miner>().Score);
		screen = Play("touch RedCrystal; mouse", "");
		Assert.Equal(red.Length - 1, FindAll<Crystal>().Length);
		Assert.Equal(50, Find<Miner>().Score);
		Assert.StartsWith("*crystal* 50\n", screen);
		Assert.Contains("[sound] clink2", log.ToString());
	}

	[Fact]
	public void ChatShowsScoreAndTheLastLinesOfItsLog(){
		Scenes.Start(false);
		Assert.Contains("\n*crystal* 0\n", Play("", "type 0 Anna"));
		// 151 characters are typed but the sent line keeps 150, so chat input is cut to that
		// length.
		Play("type 1 one; click Send", "type 1 two; click Send", "type 1 " + new string('x', 151));
		string screen = Play("click Send", "");
		// Three new lines push the oldest text out of the shown lines while the line starting with
		// Please adher stays.
		Assert.DoesNotContain("Welcome", screen);
		Assert.Contains("Please adher", screen);
		Assert.Contains("<Anna>: one\n<Anna>: two\n<Anna>: " + new string('x', 150) + "\n{1:} [Send]", screen);
	}

	[Fact]
	public void TouchedWallBreaksWithASound(){
		Mine();
		int walls = FindAll<DestructibleWall>().Length;
		// One touch destroys one wall; three touches in all produce both rubble sounds.
		Play("touch Wall");
		Assert.Equal(walls - 1, FindAll<DestructibleWall>().Length);
		Play("touch Wall", "touch Wall");
		Assert.Contains("[sound] rubble1", log.ToString());
		Assert.Contains("[sound] rubble2", log.ToString());
	}

	[Fact]
	public void OnlyTheOwnMinerUncoversTheMap(){
		Mine();
		CaveSegment here = Sections()[0].segments[3];
		CaveSegment there = Sections()[0].segments[4];
		// Another player's tag on segment 4 leaves its cover, while the own miner's touch of
		// ring_no uncovers segment 3.
		Host.Touch(OtherPlayer("Player1").GetComponent<Collider>(), there.GetComponent<Collider>());
		Play("touch ring_no");
		Assert.False(Active(here.mapCover));
		Assert.True(Active(there.mapCover));
	}

	[Fact]
	public void ChestsOpenOnceAndTheGoalEndsTheGame(){
		Mine();
		// Two touches give one open animation and one creak, so a chest opens only once.
		Play("touch Chest", "touch Chest");
		Assert.Single(log.ToString().Split("[animation] Kiste: open").Skip(1));
		Assert.Single(log.ToString().Split("[sound] creak").Skip(1));
		Miner miner = Find<Miner>();
		Vector3 position = miner.transform.position;
		// After the goal, forward input no longer moves the miner, and the screen shows 1000 for
		// it.
		string screen = Play("touch Goal", "axis Vertical 1", "");
		Assert.Contains("Game Over\nAnna 1000\n", screen);
		Assert.Equal(position, miner.transform.position);
	}

	[Fact]
	public void GameOverRanksTheMinersAndFreezesThemAll(){
		Mine();
		// Network.Instantiate spawns extra miners in this process; SetPlayer assigns slot and
		// name.
		Miner other = ((GameObject)Network.Instantiate(GameManager.GM.playerPrefab, Vector3.zero, Quaternion.identity, 0)).GetComponent<Miner>();
		other.SetPlayer(1, "Bob");
		other.Score = 2000;
		// a slot left empty below a miner
		Miner third = ((GameObject)Network.Instantiate(GameManager.GM.playerPrefab, Vector3.zero, Quaternion.identity, 0)).GetComponent<Miner>();
		third.SetPlayer(3, "Cleo");
		third.Score = 500;
		string screen = Play("touch Goal", "");
		// Miners are ranked by score from high to low, and the unset slot 2 adds no line; every
		// motor and pickax is disabled.
		Assert.Contains("Game Over\nBob 2000\nAnna 1000\nCleo 500\n", screen);
		Assert.All(FindAll<CharacterMotor>(), m => Assert.False(m.enabled));
		Assert.All(FindAll<Pickax>(), p => Assert.False(p.enabled));
	}

	[Fact]
	public void RestartLoadsTheSameMineForTheSamePlayers(){
		Mine();
		string layout = Layout();
		// Breaks a wall and reaches the goal first; the restart must still rebuild the layout from
		// the seed and keep one player with the same name.
		Play("touch Wall", "touch Goal");
		GameManager.GM.RestartLevel();
		Play("", "");
		Assert.Equal(layout, Layout());
		Assert.Equal("Anna", Find<Miner>().PlayerName);
		Assert.Equal(1, GameManager.GM.RegisteredPlayers);
		// A different seed must give a different layout.
		Mine(2);
		Assert.NotEqual(layout, Layout());
	}

	[Fact]
	public void PresentIsGivenOnlyToTheOwnMiner(){
		Mine();
		// GIVEN is static and survives across tests, so it is cleared here; only the own miner's
		// touch sets it and loads both pages.
		TorstensPresent.GIVEN = false;
		Host.Touch(OtherPlayer("Player1").GetComponent<Collider>(), Find<TorstensPresent>().GetComponent<Collider>());
		Play("");
		Assert.False(TorstensPresent.GIVEN);
		Play("touch Present");
		Assert.True(TorstensPresent.GIVEN);
		Assert.Contains("[page] loadIframeDawnGuard(https://", log.ToString());
		Assert.Contains("[page] loadIframeHearthFire(https://", log.ToString());
	}

	[Fact]
	public void GridWallOpensWithItsPairAndOuterWallsTurnSolid(){
		// true starts the grid scene instead of the mine.
		Scenes.Start(true);
		Play("", "");
		Wall[] walls = FindAll<Wall>();
		Assert.Equal(100, walls.Length);
		// only the exact tag Player opens a wall
		Host.Touch(OtherPlayer("Player0").GetComponent<Collider>(), walls[0].GetComponentInChildren<Collider>());
		// The own touch opens one wall and its otherside together; both are removed, leaving 98.
		Play("touch Wall");
		Wall[] open = walls.Where(w => w.Open).ToArray();
		Assert.Equal(2, open.Length);
		Assert.Same(open[0], open[1].otherside);
		Assert.Equal(98, FindAll<Wall>().Length);
		// Walls without otherside are the 20 outer ones: red and solid; every other closed wall
		// stays a trigger.
		Wall[] outer = walls.Where(w => !w.otherside).ToArray();
		Assert.Equal(20, outer.Length);
		Assert.All(outer, w => Assert.Equal(Color.red, w.GetComponentInChildren<MeshRenderer>().material.color));
		Assert.All(outer, w => Assert.False(w.GetComponentInChildren<Collider>().isTrigger));
		Assert.All(walls.Except(outer).Except(open), w => Assert.True(w.GetComponentInChildren<Collider>().isTrigger));
	}

	[Fact]
	public void NetworkMinerMovesAndChangesColourWhenNetworked(){
		Scenes.Start(false);
		NetworkMiner miner = Find<NetworkMiner>();
		// Horizontal input over these steps ends the miner at x = 2.
		Play("axis Horizontal 1", "", "axis Horizontal 0");
		Assert.Equal(new Vector3(2, 0, 0), miner.transform.position);
		Play("press Fire1");
		// Offline, Fire1 leaves the colour transparent black; with a server it changes, and after
		// connecting it is green.
		Assert.Equal(new Color(0, 0, 0, 0), miner.renderer.material.color);
		Play("click Start Server", "press Fire1");
		Assert.NotEqual(new Color(0, 0, 0, 0), miner.renderer.material.color);
		Play("click Connect");
		Assert.Equal(Color.green, miner.renderer.material.color);
	}

	[Fact]
	public void PossibleConnectionsAndSetConnectionKeepBothSidesInStep(){
		Mine();
		CaveSegment seg = Sections()[0].segments[4];
		// PossibleConnections(false) lists sides with a neighbour but no way; with true it drops
		// sides whose neighbour has exactly one connection.
		int[] free = seg.PossibleConnections(false);
		Assert.All(free, i => Assert.False(seg.ConnectingToNeighbors[i]));
		Assert.Equal(Enumerable.Range(0, 6).Count(i => seg.Neighbors[i] != null && !seg.ConnectingToNeighbors[i]), free.Length);
		Assert.Equal(free.Where(i => seg.Neighbors[i].ConnectionCount != 1), seg.PossibleConnections(true));
		int side = free[0];
		CaveSegment other = seg.Neighbors[side];
		int otherSide = seg.connectingToNeighborsEntryPointNr[side];
		int count = seg.ConnectionCount, otherCount = other.ConnectionCount;
		// SetConnection opens both ends: both counts rise by one, the other side's closing point
		// is deactivated and its map path shown.
		seg.SetConnection(side, true);
		Assert.Equal(count + 1, seg.ConnectionCount);
		Assert.Equal(otherCount + 1, other.ConnectionCount);
		Assert.True(other.ConnectingToNeighbors[otherSide]);
		Assert.False(Active(other.closingPoints[otherSide].gameObject));
		Assert.True(Active(other.mapPaths[otherSide]));
		Assert.DoesNotContain(side, seg.PossibleConnections(false));
	}
}
