/*
 * Drives one enemy's turn along the unit directions that PathfindingScript writes into path, and
 * plans a new route when the list is empty. A step is taken only when the next direction repeats
 * the previous one, so turning to face a new direction uses up a whole move. Death and OnCantMove
 * hand off to SightScript, GameManagerScript and the MoveObject coroutines.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyScript : MoveObject {

    public bool isShogun;

    private PathfindingScript myPathfinding;
    private SightScript mySight;
    public List<Vector2> path = new List<Vector2>();

    /// <summary>
    /// Starts as up, matching the up-facing view that SightScript sets in Start, so a first move
    /// upward is taken at once.
    /// </summary>
    private Vector2 previousPoint = Vector2.up;

    protected override void Start()
    {
        base.Start();

        myPathfinding = GetComponent<PathfindingScript>();
        mySight = GetComponent<SightScript>();

        GameManagerScript.AddEnemy(this);
    }

    void OnDisable()
    {
        GameManagerScript.RemoveEnemy(this);
    }

    public void NextMove()
    {
        if (GameManagerScript.spotCounter > 8)
            myPathfinding.PathToNinja();
        
        if (path.Count > 0 )
        {
            Vector2 nextPoint = path[0];

            if (previousPoint.Equals(nextPoint))
            {
                path.RemoveAt(0);
                AttemptMove<HeroScript>((int)nextPoint.x, (int)nextPoint.y);
                mySight.LookDirection(nextPoint);
            }
            else
            {

                mySight.LookDirection(nextPoint);
            }
            
            previousPoint = nextPoint;
        }
        else
        {
            myPathfinding.FindNewDestinition();
        }
    }

    public void Death()
    {
        GetComponent<AudioSource>().Play();

        GameManagerScript.RemoveEnemy(this);

        mySight.DeadNeverSee();

        // The new tag is what lets DangerTileScript recognise the body.
        gameObject.tag = "EnemyDead";

        if (isShogun)
        {
            GameManagerScript.ShogunDead();
        }

        StartCoroutine(DeathFlip());
    }

    /// <summary>
    /// Only AttemptMove&lt;HeroScript&gt; is called in this class, so component is the hero that
    /// blocked the step.
    /// </summary>
    protected override void OnCantMove <T>(T component)
    {
        HeroScript hit = component as HeroScript;

        mySight.DeadNeverSee();

        hit.Death();

        StartCoroutine(HitSword(hit.transform.position));
    }

}
