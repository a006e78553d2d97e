/*
 * Holds one spawnable model, its selection weight (at least 1) and an optional thumbnail.
 */
using UnityEngine;

[System.Serializable]
public class TraficModel
{
	public int m_iWeight;
	public GameObject m_goModel;
	public Texture2D m_texThumb;

	public TraficModel(GameObject _goModel, int _iWeight)
	{
		m_iWeight = _iWeight > 0 ? _iWeight : 1;
		m_goModel = _goModel;
		m_texThumb = null;
	}
}
