/*
 * Keeps an enemy's field of view as a 7x7 grid centred on the enemy and moves one danger tile onto
 * each seen cell. Start picks the shogun or normal pattern, spawns as many tiles as the pattern
 * has true cells, and faces up. LookDirection copies the pattern and rotates it a quarter turn
 * clockwise per step for right, down and left. It then shows the matching arrow and repositions
 * the tiles. Tiles call BlyaNinja or BlyaBody through SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class SightScript : MonoBehaviour {


    public bool[,] startMatrix;
    public bool[,] sightMatrix;

    public GameObject dangerTile;
    public GameObject blya;

    public GameObject upArrow;
    public GameObject downArrow;
    public GameObject rightArrow;
    public GameObject leftArrow;

    private List<GameObject> dangerTiles = new List<GameObject>();

    // Use this for initialization
    void Start () {

        sightMatrix = new bool[7, 7];

        if (GetComponent<EnemyScript>().isShogun)
        {
            // Each brace row of the literal is one x index and (3,3) is the enemy, so [3,4] is the
            // cell just above it.
            startMatrix = new[,]{   {false,false,false,false,false,false,false},
                                {false,false,false,false,false,false,false},
                                {false,false,true,true,true,false,false},
                                {false,false,false,false,true,false,false},
                                {false,false,true,true,true,false,false},
                                {false,false,false,false,false,false,false},
                                {false,false,false,false,false,false,false}};
        }
        else
        {
            startMatrix = new[,]{   {false,false,false,false,false,false,false},
                                {false,false,false,false,false,false,false},
                                {false,false,false,false,false,true,false},
                                {false,false,false,false,true,true,false},
                                {false,false,false,false,false,true,false},
                                {false,false,false,false,false,false,false},
                                {false,false,false,false,false,false,false}};
        }

        SpownDangerTiles();

        LookDirection(new Vector2(0, 1));
    }

    void SpownDangerTiles()
    {
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
            {
                // Tiles are created only once. Rotating keeps the count of true cells, so
                // UpdateDangerTiles has exactly one tile for each seen cell.
                if (startMatrix[x, y])
                {
                    GameObject tmp;
                    tmp = Instantiate(dangerTile, transform.position, Quaternion.identity) as GameObject;
                    tmp.transform.parent = transform;

                    dangerTiles.Add(tmp);
                }
            }
    }

    void UpdateDangerTiles()
    {
        int c = 0;
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
            {
                if (sightMatrix[x, y])
                {
                    // Subtracting 3 turns the index into an offset from the enemy: [3,4] becomes
                    // local (0,1).
                    dangerTiles[c].transform.localPosition = new Vector3(x - 3, y - 3,0);
                    c++;
                }                    
            }
    }

    public void DeadNeverSee()
    {

        foreach (var item in dangerTiles)
        {
            item.SetActive(false);
        }

        HideArrows();
    }

    public void HideArrows()
    {
        upArrow.SetActive(false);
        downArrow.SetActive(false);
        rightArrow.SetActive(false);
        leftArrow.SetActive(false);
    }

    public void LookDirection(Vector2 dir)
    {
        // Restarting from startMatrix on each call keeps rotations from piling up. A direction
        // other than the four unit vectors leaves the up pattern in place with no arrow shown.
        System.Array.Copy(startMatrix, sightMatrix, startMatrix.Length);
        HideArrows(); 

        if (dir.Equals(new Vector2(0, 1)))
        {
            upArrow.SetActive(true);                                  
        }

        if (dir.Equals(new Vector2(1, 0)))
        {
            Rotate90();
            rightArrow.SetActive(true);
        }


        if (dir.Equals(new Vector2(0,- 1)))
        {
            Rotate90();
            Rotate90();
            downArrow.SetActive(true);
        }

        if (dir.Equals(new Vector2(-1, 0)))
        {
            Rotate90();
            Rotate90();
            Rotate90();
            leftArrow.SetActive(true);
        }

        UpdateDangerTiles();
    }

    /// <summary>
    /// Cell (i,j) moves to (j,6-i), which sends offset (dx,dy) to (dy,-dx), a clockwise quarter
    /// turn: ahead (0,1) becomes (1,0), matching the right arrow.
    /// </summary>
    private void Rotate90()
    {
        var temp = new bool[7,7];

        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                temp[j, 6 - i] = sightMatrix[i, j];
            }
        }

        System.Array.Copy(temp, sightMatrix, temp.Length);
    }

    public void BlyaNinja(Vector2 ninjaPos)
    {
        // While spotCounter stays at 10, only the first sighting records the hero's position.
        if (GameManagerScript.spotCounter != 10)
        {
            GameManagerScript.spotCounter = 10;
            GameManagerScript.spotPosition = ninjaPos;
        }
        

        blya.SetActive(true);
    }

    public void BlyaBody()
    {
        blya.SetActive(true);
    }

    private void PrintMatrix()
    {
        string s = string.Empty;
        // Printing from y 6 downward puts the board's up at the top of the log.
        for (int i = 6; i >= 0 ; i--)
        {
            for (int j = 0; j < 7; j++)
            {
                s += (sightMatrix[j, i] ? "1": "0") + " ";
            }
            s += "\n";
        }

        Debug.Log(s);
    }
}
