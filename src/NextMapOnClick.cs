/*
 * A click released over this object's collider moves MapManager to the next map with a fade.
 */
using UnityEngine;

public class NextMapOnClick : MonoBehaviour {

	void OnMouseUpAsButton() {
		MapManager.gotoNextMap();
	}
}
