/*
 * Base for grid pieces that move one cell per call. AttemptMove calls Move, which linecasts to the
 * target cell against blockingLayer and opponentLayer. If the cell is on the board and the line is
 * clear, the piece slides there with SmoothMove. If the line is blocked by an object carrying T,
 * the subclass's OnCantMove runs instead. DeathFlip and HitSword are animation coroutines that
 * subclasses start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class MoveObject : MonoBehaviour {

    public LayerMask blockingLayer;
    public LayerMask opponentLayer;
    public Sprite deadSprite;
    public GameObject sword;

    private BoxCollider2D boxCollider;
    protected Rigidbody2D rb2D;
    public float moveTime = 0.1f;    
     
    protected virtual void Start () {
        boxCollider = GetComponent <BoxCollider2D> ();

        rb2D = GetComponent<Rigidbody2D> ();
    }

    protected virtual void AttemptMove<T> (int DirX, int DirY)
        where T : Component
    {
        RaycastHit2D hit;

        bool canMove = Move(DirX, DirY, out hit);

        // No hit means either the move succeeded or the cell is off the board with a clear line;
        // in both cases there is nothing to react to.
        if (hit.transform == null)
            return;

        T component = hit.transform.GetComponent<T>();

        if (!canMove && component != null)
            OnCantMove(component);
    }

    protected bool Move(int DirX, int DirY, out RaycastHit2D hit)
    {
        Vector2 start = transform.position;
        Vector2 end = start + new Vector2(DirX, DirY);

        // The mover's own collider is switched off so the linecast, which starts inside it, does
        // not report the mover itself.
        boxCollider.enabled = false;

        hit = Physics2D.Linecast(start, end, blockingLayer | opponentLayer);

        boxCollider.enabled = true;

        // The bounds test comes after the cast, so hit is still filled in for an off-board cell.
        if (end.x < 0 || end.y < 0 || end.x >= GameManagerScript.boardGenerator.boardWidth || end.y >= GameManagerScript.boardGenerator.boardHeight)
            return false;

        if (hit.transform == null) 
        {
            StartCoroutine (SmoothMove (end));
            return true;
        }

        return false;
    }

    protected IEnumerator SmoothMove (Vector2 end){
        float sqrRemainingDistance = (rb2D.position - end).sqrMagnitude;

        while(sqrRemainingDistance > float.Epsilon){
            // Each frame covers Time.deltaTime/moveTime units, so with moveTime 0.1 one cell takes
            // about 0.1 seconds.
            Vector3 newPosition = (Vector3) Vector2.MoveTowards (rb2D.position, end, Time.deltaTime/moveTime);

            rb2D.MovePosition ((Vector2) newPosition);

            sqrRemainingDistance = (rb2D.position - end).sqrMagnitude;

            yield return null;
        }
    }

    protected IEnumerator DeathFlip()
    {
        float startTime = Time.time;
        float timeFactor = 0.0f;

        while (timeFactor < 1)
        {
            // A factor of 4 makes the 0 to 90 degree roll last 0.25 seconds; Lerp clamps the
            // overshoot on the last frame.
            timeFactor = (Time.time - startTime) * 4;
            transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 90), timeFactor);

            yield return null;
        }

        GetComponent<SpriteRenderer>().sprite = deadSprite;

        // Destroys only this component, leaving the object with its dead sprite on the board.
        Destroy(this);

        yield return null;
    }

    protected IEnumerator HitSword(Vector3 point)
    {
        float startTime = Time.time;
        float timeFactor = 0;
        // The sword flies from half a cell below-left of the mover to the struck point over 0.1
        // seconds (factor 10), then stays for 0.5 seconds before hiding.
        Vector3 start = transform.position - new Vector3(0.5f, 0.5f, 0);
        Vector3 end = start;

        end.x = point.x;
        end.y = point.y;

        sword.SetActive(true);
        sword.GetComponent<AudioSource>().Play();

        while (timeFactor < 1.0)
        {
            timeFactor = (Time.time - startTime) * 10;
            sword.transform.position = Vector3.Slerp(start, end, timeFactor);
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        sword.SetActive(false);

        yield return null;
    }

    protected abstract void OnCantMove<T> (T component) where T : Component;

}
