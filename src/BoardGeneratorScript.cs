/*
 * Builds a random tile map for a level, then starts play. Start runs its steps in order: fill
 * boardMap with open cells and list each one in walkable, stamp houses, scatter sakuras, tables
 * and stones, then instantiate prefabs for every cell before calling GameManagerScript.Begin.
 * Cells hold one-letter codes: "." is open, "p" is the path around a house, "w" is a wall or
 * stone, "f" is floor, "s" is a sakura and "t" is a table. walkable is also read by the game
 * manager, so any cell that turns into a wall or an object is removed from it.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using System.Collections.Generic;

public class BoardGeneratorScript : MonoBehaviour {
	public int boardHeight = 22;
	public int boardWidth = 22;
	public int houseAmount = 2;
	public int minHouseSize = 3;
	public int maxHouseSize = 12;
	public int maxWayOuts = 3;
	public int sakuras = 7;
	public int tables = 3;
	public int stones = 4;
	public GameObject[] grass;
	public GameObject[] wall;
	public GameObject[] floor;
	public GameObject sakura;
	public GameObject tabel;
	public List<Vector2> walkable = new List<Vector2>();
	public string[,] boardMap;
	private Transform board;

	void Start() {
		SetupCells();
		SetupHouses();
		DropRandomStuff();
		RenderMap();
		GameManagerScript.Begin();
	}
	
	void SetupCells() {
		boardMap = new string[boardWidth, boardHeight];
		
		for (int i = 0; i < boardWidth; i++) {
			for (int j = 0; j < boardHeight; j++) {
				boardMap[i, j] = ".";
				walkable.Add(new Vector2(i, j));
			}
		}
	}
	
	void SetupHouses() {
		int triesToBuild = 30;
		
		for (int i = 0; i < houseAmount; i++) {
			// Random.Range on ints excludes the upper bound, so with 3 and 12 the sides run from 3
			// to 11. The size is drawn once and reused for all 30 tries.
			int houseWidth = Random.Range(minHouseSize, maxHouseSize);
			int houseHeight = Random.Range(minHouseSize, maxHouseSize);
			
			// If every try overlaps something, the house is skipped, so a board can end up with
			// fewer than houseAmount houses.
			for (int j = 0; j < triesToBuild; j++) {
				if (PlaceHouse(houseWidth, houseHeight)) {
					break;
				}
			}
		}
	}
	
	void RenderMap() {
		board = new GameObject("Board").transform;
	
		for (int i = 0; i < boardWidth; i++) {
			for (int j = 0; j < boardHeight; j++) {
				// Paths share the grass look. Sakura and table cells get only their prefab, with
				// no ground tile under them.
				switch (boardMap[i, j]) {
					case ".":
					case "p":
						CreateTile(grass[Random.Range(0, grass.Length)], i, j);
						break;
					case "w":
						CreateTile(wall[Random.Range(0, wall.Length)], i, j);
						break;
					case "f":
						CreateTile(floor[Random.Range(0, floor.Length)], i, j);
						break;
					case "s":
						GameObject mySakura = Instantiate(sakura, new Vector3(i, j, 0), Quaternion.identity) as GameObject;
						mySakura.transform.parent = board;
						break;
					case "t":
						GameObject myTabel = Instantiate(tabel, new Vector3(i, j, 0), Quaternion.identity) as GameObject;
						myTabel.transform.parent = board;
						break;
				}
			}
		}
	}
	
	void CreateTile(GameObject obj, int x, int y) {
		int[] rotationZ = new int[] {0, 90, 180, 270};
		// Each ground tile is turned by a random multiple of 90 degrees.
		Vector3 rand = new Vector3(0, 0, rotationZ[Random.Range(0, rotationZ.Length)]);
		GameObject tile = Instantiate(obj, new Vector3(x, y, 0), Quaternion.Euler(rand)) as GameObject;
		tile.transform.parent = board;
	}
	
	bool PlaceHouse(int houseWidth, int houseHeight) {
		// The exclusive bound keeps the house inside the board. With a width of 22 and a house
		// width of 11, randomX runs from 0 to 10, so the house ends by column 20.
		int randomX = Random.Range(0, boardWidth - houseWidth);
		int randomY = Random.Range(0, boardHeight - houseHeight);
		int newMinX = randomX;
		int newMaxX = randomX + houseWidth;
		int newMinY = randomY;
		int newMaxY = randomY + houseHeight;
		
		// true means the area is occupied. Any cell other than "." fails, so a new house cannot
		// overlap an earlier house's path ring.
		bool isMapOccupied = CheckPlace(randomX, randomY, randomX + houseWidth, randomY + houseHeight);
		
		if(!isMapOccupied) {
			PutHouseInPlace(newMinX, newMaxX, newMinY, newMaxY);
			return true;
		}
		
		return false;
	}
	
	bool CheckPlace(int startX, int startY, int endX, int endY) {
		for (int i = startX; i < endX; i++) {
			for (int j = startY; j < endY; j++) {
				if (boardMap[i, j] != ".") {
					return true;
				}
			}
		}
		
		return false;
	}
	
	void PutHouseInPlace(int newMinX, int newMaxX, int newMinY, int newMaxY) {
		Home myHome = new Home();
		
		for (int i = newMinX; i < newMaxX; i++) {
			for (int j = newMinY; j < newMaxY; j++) {
				// The outer ring becomes path, the next ring becomes wall and the rest becomes
				// floor. For example, a 5 by 5 house at (0,0) has path where x or y is 0 or 4,
				// corners at (1,1), (1,3), (3,1) and (3,3), straight walls at (1,2), (2,1), (2,3)
				// and (3,2), and floor at (2,2).
				if (i == newMinX || i == newMaxX - 1 || j == newMinY || j == newMaxY - 1) {
					if (boardMap[i, j] == ".") {
						boardMap[i, j] = "p";
					}
				} else if (i == newMinX + 1 || i == newMaxX - 2 || j == newMinY + 1 || j == newMaxY - 2) {
					boardMap[i, j] = "w";

					if (i == newMinX + 1 || i == newMaxX - 2) {
						if (j == newMinY + 1 || j == newMaxY - 2) {
							myHome.corner.Add(new Vector2(i, j));
						} else {
							myHome.wall.Add(new Vector2(i, j));
						}
					} else {
						myHome.wall.Add(new Vector2(i, j));
					}
				
					// Only wall cells leave walkable; path and floor cells stay available to be
					// picked.
					walkable.Remove(new Vector2(i, j));
				} else {
					boardMap[i, j] = "f";
					myHome.floor.Add(new Vector2(i, j));
				}
			}
		}
		
		MakeDoor(myHome);
	}
	
	void DropRandomStuff() {
		for (int i = 0; i < sakuras; i++) {
			Vector2 randomCell;
			
			// Draws again until a cell passes IsPlacebael. Each placed object then leaves
			// walkable, so it is not picked twice.
			do {
				randomCell = walkable[Random.Range(0, walkable.Count)];
			} while(!IsPlacebael(randomCell));
			
			boardMap[(int)randomCell.x, (int)randomCell.y] = "s";
			walkable.Remove(randomCell);
		}
		
		for (int i = 0; i < tables; i++) {
			Vector2 randomCell;
			
			do {
				randomCell = walkable[Random.Range(0, walkable.Count)];
			} while(!IsPlacebael(randomCell));
			
			boardMap[(int)randomCell.x, (int)randomCell.y] = "t";
			walkable.Remove(randomCell);
		}
		
		for (int i = 0; i < stones; i++) {
			Vector2 randomCell;
			
			do {
				randomCell = walkable[Random.Range(0, walkable.Count)];
			} while(!IsPlacebael(randomCell));
			
			// Stones reuse the wall code, so they render with wall prefabs and block like walls.
			boardMap[(int)randomCell.x, (int)randomCell.y] = "w";
			walkable.Remove(randomCell);
		}
	}
	
	bool IsPlacebael(Vector2 cell) {
		int amount = 0;
		
		// Checks the eight neighbours, and off-board ones count as blocked. At most one blocked
		// neighbour is allowed, so a border cell such as (0,5), with three off-board neighbours,
		// is never chosen.
		for (int i = (int)cell.x - 1; i < (int)cell.x + 2; i++) {
			
			for (int j = (int)cell.y - 1; j < (int)cell.y + 2; j++) {
				if (cell.x == i && cell.y == j) {
					continue;
				}
			
				if (!IsWalkable(new Vector2(i, j))) {
					amount++;
				}
			}
		}
		
		if(amount <= 1) {
			return true;
		}
		
		return false;
	}
	
	bool IsWalkable(Vector2 cell) {
		// The bounds come from GameManagerScript, which finds this generator in its Awake.
		if (!GameManagerScript.IsOnBoard(cell)) {
			return false;
		}
	
		// Codes w, s and t block; ".", "p" and "f" are open.
		if (Regex.Match(boardMap[(int)cell.x, (int)cell.y], "w|s|t").Length > 0) {
			return false;
		}
		
		return true;
	}
	
	void MakeDoor(Home myHome) {
		// A house of side 3 or 4 has only corner wall cells, so it gets no door.
		if (myHome.wall.Count == 0) {
			return;
		}

		// The bound is drawn again at each loop test, so the number of picks varies, and repeated
		// picks give fewer distinct doors. A door cell becomes floor but stays out of walkable,
		// because it was removed there as a wall.
		for (int i = 0; i < Random.Range(1, maxWayOuts); i++) {
			Vector2 randomPos = myHome.wall[Random.Range(0, myHome.wall.Count)];
			boardMap[(int)randomPos.x, (int)randomPos.y] = "f";
		}
	}
	
	/// <summary>
	/// Holds one house's cells: the wall ring split into corners and straight sections, plus the
	/// floor. Only the straight sections become doors.
	/// </summary>
	public class Home {
		public List<Vector2> wall;
		public List<Vector2> corner;
		public List<Vector2> floor;
		
		public Home() {
			wall = new List<Vector2>();
			corner = new List<Vector2>();
			floor = new List<Vector2>();
		}
	}
}
