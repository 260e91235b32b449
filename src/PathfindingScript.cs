/*
 * Plans an enemy's route with a breadth-first flood fill that starts at the destination.
 * CreatePathMap numbers walkable cells outward from the destination, which is marked -1, until it
 * dequeues the enemy's own cell. BuildPath then walks from the enemy to ever smaller numbers and
 * writes one unit direction per step into EnemyScript.path. FindNewDestinition targets a random
 * walkable cell, and PathToNinja targets GameManagerScript.spotPosition, except for a shogun.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class PathfindingScript : MonoBehaviour {

    public bool isShogun;

    /// <summary>
    /// In this map 0 means not reached or not walkable, so it is reallocated before every search.
    /// </summary>
    private int[,] boardMap;

    private Vector2 destinition;
    private List<Vector2> checkList = new List<Vector2>();
    private List<Vector2> futureCheckList = new List<Vector2>();

    private BoardGeneratorScript boardGenerator;
    private EnemyScript moveScript;
    private Rigidbody2D rb2D;

    void Start () {
        moveScript = GetComponent<EnemyScript>();
        rb2D = GetComponent<Rigidbody2D>();

        boardGenerator = GameManagerScript.boardGenerator;

        Vector2 worldPosition;

        if (isShogun)
        {
            // A shogun starts in the last tenth of walkable: with 50 cells, start is 45 and
            // Random.Range returns 45 to 49, since the upper bound is exclusive. Other enemies
            // never get index 0.
            int start = boardGenerator.walkable.Count - boardGenerator.walkable.Count / 10;

            worldPosition = boardGenerator.walkable[Random.Range(start, boardGenerator.walkable.Count)]; 
        }
        else
        {
            worldPosition = boardGenerator.walkable[Random.Range(1, boardGenerator.walkable.Count)];
        }

        if (isShogun)
            transform.position = new Vector3(worldPosition.x, worldPosition.y,transform.position.z - 1);
        else
            transform.position = new Vector3(worldPosition.x, worldPosition.y, transform.position.z);
        
        FindNewDestinition();
    }

    public void FindNewDestinition()
    {
        boardMap = new int[boardGenerator.boardWidth, boardGenerator.boardHeight];
        
            destinition = boardGenerator.walkable[Random.Range(0, boardGenerator.walkable.Count)];

        // When the destination is the current cell, path is left unchanged.
        if (destinition != rb2D.position)
        {  
            CreatePathMap();

            BuildPath();
        }
    }

    public void PathToNinja()
    {
        boardMap = new int[boardGenerator.boardWidth, boardGenerator.boardHeight];
        if (isShogun)
            destinition = boardGenerator.walkable[Random.Range(0, boardGenerator.walkable.Count)];
        else 
            destinition = GameManagerScript.spotPosition;

        if (destinition != rb2D.position)
        {
            CreatePathMap();

            BuildPath();
        }
    }

    private void BuildPath()
    {
        moveScript.path.Clear();

        int x = (int)transform.position.x;
        int y = (int)transform.position.y;

        // Example: the destination (0,0) holds -1, (1,0) holds 1 and the enemy's cell (2,0) holds
        // 2. The walk picks (-1,0) twice and stops on -1, giving path [(-1,0),(-1,0)].
        int length = boardMap[x, y];

        Vector2 dir = Vector2.zero;


        while (length != -1)
        {

            try
            {
                // Neighbours are tried up, right, down, left, and only a strictly smaller nonzero
                // value replaces the current pick, so the earlier direction wins a tie. An index
                // off the board throws and is skipped.
                if (boardMap[x, y + 1] != 0 && boardMap[x, y + 1] < length)
                {
                    length = boardMap[x, y + 1];
                    dir = new Vector2(0, 1);
                }
            }
            catch (System.IndexOutOfRangeException) {; }

            try
            {

                if (boardMap[x + 1, y] != 0 && boardMap[x + 1, y] < length)
                {
                    length = boardMap[x + 1, y];
                    dir = new Vector2(1, 0);
                }
            }
            catch (System.IndexOutOfRangeException) {; }

            try
            {

                if (boardMap[x, y - 1] != 0 && boardMap[x, y - 1] < length)
                {
                    length = boardMap[x, y - 1];
                    dir = new Vector2(0, -1);
                }
            }
            catch (System.IndexOutOfRangeException) {; }

            try
            {

                if (boardMap[x - 1, y] != 0 && boardMap[x - 1, y] < length)
                {
                    length = boardMap[x - 1, y];
                    dir = new Vector2(-1, 0);
                }
            }
            catch (System.IndexOutOfRangeException) {; }

            // Entries are offsets rather than cells, and EnemyScript passes them to AttemptMove.
            moveScript.path.Add(dir);

            x += (int)dir.x;
            y += (int)dir.y;
        }
        
    }

    private void CreatePathMap()
    {
        checkList.Clear();
        futureCheckList.Clear();

        int x = (int)destinition.x;
        int y = (int)destinition.y;
        int length = 1;

        boardMap[(int)destinition.x, (int)destinition.y] = -1;

        checkList.Add(destinition);

        // Cells are processed level by level: when checkList runs out, futureCheckList becomes the
        // next level and length grows by one.
        while (x != (int)rb2D.position.x || y != (int)rb2D.position.y)
        {
            Vector2 cell = checkList[0];
            checkList.RemoveAt(0);
            x = (int)cell.x;
            y = (int)cell.y;

            CheckNeigborgh(length, x, y);

            if (checkList.Count == 0)
            {
                length++;
                checkList = new List<Vector2>(futureCheckList);
                futureCheckList.Clear();
            }
        }
    }

    private void CheckNeigborgh(int length, int x, int y)
    {
        CheckCell(length, x, y + 1);
        CheckCell(length, x + 1, y);
        CheckCell(length, x, y - 1);
        CheckCell(length, x - 1, y);
    }

    private void CheckCell(int length, int x, int y)
    {
        try
        {
            // A cell counts as walkable when its board string matches '.', 'f' or 'p'. It is
            // numbered only when first reached, so the destination's -1 is never overwritten.
            if (Regex.Match(boardGenerator.boardMap[x, y], @"\.|f|p").Length > 0 && boardMap[x, y] == 0)
            {
                boardMap[x, y] = length;
                futureCheckList.Add(new Vector2(x, y));
            }

        }
        catch (System.IndexOutOfRangeException) {; }
    }

    private void PrintBoardMap()
    {
        string s = string.Empty;

        // Rows are printed from the top down so the log reads like the board.
        for (int y = boardGenerator.boardWidth - 1; y >= 0; y--)
        {
            for (int x = 0; x < boardGenerator.boardHeight; x++)
            {
                s += boardMap[x, y].ToString() + " ";
            }
            s += "\n"; 
        }

        Debug.Log(s);
    }
}
