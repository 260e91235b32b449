/*
 * Shows or hides one sight tile of an enemy and reports what the tile catches during the enemy
 * turn. VisibilityCheck runs at Start and on each frame of the enemy turn. It hides the tile when
 * it is off the board, or when something on blockingLayer that is not tagged Enemy or Hero lies
 * between the tile and its parent. Trigger hits reach the parent through SendMessage.
 */
using UnityEngine;

public class DangerTileScript : MonoBehaviour {

    public LayerMask blockingLayer;

    private MeshRenderer myMesh;
    private BoxCollider2D myBox;

	// Use this for initialization
	void Start () {
        myMesh = GetComponent<MeshRenderer>();
        myBox = GetComponent<BoxCollider2D>();
        
        VisibilityCheck();
	}
	
	// Update is called once per frame
	void Update () {
        if (!GameManagerScript.playersTurn)
        { 
            VisibilityCheck();
        }
    }

    void VisibilityCheck()
    {
        RaycastHit2D hit = Physics2D.Linecast(transform.position, transform.parent.position, blockingLayer);

        if ((hit.transform != null && hit.transform.tag != "Enemy" && hit.transform.tag != "Hero") || !GameManagerScript.IsOnBoard(transform.position))
        {      
            myMesh.enabled = false;
            myBox.enabled = false;
        }
        else
        { 
            myMesh.enabled = true;
            myBox.enabled = true;
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        
        if (!GameManagerScript.playersTurn)
        {

            if (col.gameObject.tag == "Hero")
            {
                transform.parent.gameObject.SendMessage("BlyaNinja", (Vector2)col.transform.position);
            }
            if (col.gameObject.tag == "EnemyDead")
            {
                transform.parent.gameObject.SendMessage("BlyaBody");
                // Disabling the body's collider stops any tile from reporting the same body again
                // during the 2 seconds before it is destroyed.
                col.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                Destroy(col.gameObject,2);
                GameManagerScript.BodyFound(transform.position);
            }
        }
    }
}
