/*
 * Each frame, a left click while the ball exists and stands on a turn tile turns the ball toward
 * that tile's direction.
 */
using UnityEngine;

public class GameInputHanderl : MonoBehaviour {
	public GameInputHanderl() {

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		OnTap();
	}

	private void OnTap() {
		if (Input.GetMouseButtonDown(0)&&Ball.theBall
			&& Ball.theBall.CurrentTile != null 
			&& Ball.theBall.CurrentTile is Tile_TurnDirection
			) {
			Tile_TurnDirection turnCurTile = Ball.theBall.CurrentTile as Tile_TurnDirection;
			Ball.theBall.RefreshRoleDirection(turnCurTile.m_turnDirection);
		}
	}
}
