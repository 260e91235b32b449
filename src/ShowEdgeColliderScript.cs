/*
 * Draws the edge collider's points as blue gizmo lines, in edit mode too. The points and position
 * are read once in Start, so later changes do not show and rotation and scale are ignored.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShowEdgeColliderScript : MonoBehaviour {
	EdgeCollider2D thisCollider;
	Vector2[] points;
	Vector3 origin;
	
	void Start() {
		thisCollider = GetComponent("EdgeCollider2D") as EdgeCollider2D;
		points = thisCollider.points;
		origin = thisCollider.transform.position;
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		
		for (int i = 0; i < points.Length - 1; i++) {
			Gizmos.DrawLine(new Vector3(points[i].x + origin.x, points[i].y + origin.y), new Vector3(points[i + 1].x + origin.x, points[i + 1].y + origin.y));
		}
	}
}
