/*
 * A mouse click released over this object deactivates its grandparent in the hierarchy.
 */
using UnityEngine;
/*
** MapPoiClose.cs
*/
public class MapPoiClose : MonoBehaviour {
	void OnMouseUpAsButton() {
		transform.parent.parent.gameObject.SetActive(false);
	}
}
