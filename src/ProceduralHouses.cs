/*
 * At start, gives every object tagged MurRandom one of three wall materials and every object
 * tagged ToitRandom one of three roof materials, each chosen at random with roughly equal odds.
 */
using UnityEngine;

public class ProceduralHouses : MonoBehaviour {

	public Material m_matMur1;
	public Material m_matMur2;
	public Material m_matMur3;
	public Material m_matToit1;
	public Material m_matToit2;
	public Material m_matToit3;

	// Use this for initialization
	void Start () {
		float randomFloat;
		GameObject[] lghouses = GameObject.FindGameObjectsWithTag("MurRandom");
		foreach(GameObject ghouse in lghouses) {
			randomFloat =  Random.Range(0f,1f);
			// Above 0.666 takes the first material, above 0.333 the second, otherwise the third;
			// e.g. 0.5 picks m_matMur2.
			ghouse.GetComponent<Renderer>().material = randomFloat>0.666f?m_matMur1:(randomFloat>0.333f?m_matMur2:m_matMur3);
		}
		GameObject[] lgroofs = GameObject.FindGameObjectsWithTag("ToitRandom");
		foreach(GameObject ghouse in lgroofs) {
			randomFloat =  Random.Range(0f,1f);
			ghouse.GetComponent<Renderer>().material = randomFloat>0.666f?m_matToit1:(randomFloat>0.333f?m_matToit2:m_matToit3);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
