/*
 * Groups spawnable models under one tag, with a tag weight and the sum of the model weights, kept
 * sorted by model name. updateList syncs the list with a given set of prefabs: it drops models not
 * in the set, adds new ones with weight 1 and adjusts the total incrementally.
 * calculateOverallWeight recomputes the total from scratch.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TraficModels
{
	public bool m_bIsFolded;
	public List<TraficModel> m_lstModels;
	public int m_iTagWeight;
	public int m_iOverallWeight;

	public string m_strTag;

	public TraficModels()
	{
		m_strTag = null;
		m_iTagWeight = 1;
		m_iOverallWeight = 0;
		m_lstModels = new List<TraficModel>();
		m_bIsFolded = true;
	}

	public TraficModels(string _strTag, GameObject[] _agoModels)
	{
		m_strTag = _strTag;
		m_lstModels = new List<TraficModel>();
		if (_agoModels != null)
		{
			m_iOverallWeight = _agoModels.Length;
			for (int i = 0; i < m_iOverallWeight; i++)
			{
				if (_agoModels[i] != null)
				{
					m_lstModels.Add(new TraficModel(_agoModels[i], 1));
				}
			}
			m_lstModels.Sort(CompareModelByName);
			calculateOverallWeight();
		}
		m_iTagWeight = 1;
		m_bIsFolded = true;
	}

	public TraficModels(string _strTag, List<TraficModel> _lstModels)
	{
		m_strTag = _strTag;
		m_iTagWeight = 1;
		if (_lstModels != null)
		{
			// The given list is kept rather than copied, and it is sorted in place.
			m_lstModels = _lstModels;
		}
		else
		{
			m_lstModels = new List<TraficModel>();
		}
		m_lstModels.Sort(CompareModelByName);

		calculateOverallWeight();

		m_bIsFolded = true;
	}

	public void updateList(GameObject[] _agoModels)
	{
		if (_agoModels != null)
		{
			// Removal then Insertion
			bool _bAlreadyIn;
			int i = 0;
			while (i < m_lstModels.Count)
			{
				_bAlreadyIn = false;

				if (m_lstModels[i] != null)
				{
					// Stops scanning once a match is found. Entries whose model is no longer given
					// are removed and their weight is subtracted from the total.
					for (int j = 0; !_bAlreadyIn && j < _agoModels.Length; j++)
					{
						_bAlreadyIn = m_lstModels[i].m_goModel == _agoModels[j];
					}
				}
				
				if (_bAlreadyIn)
				{
					i++;
				}
				else
				{
					m_iOverallWeight -= m_lstModels[i].m_iWeight;
					m_lstModels.RemoveAt(i);
				}
			}

			for (int j = 0; j < _agoModels.Length; j++)
			{
				if (_agoModels[j] != null)
				{
					_bAlreadyIn = false;
					// Only prefabs not already listed are added, each with weight 1, so a prefab
					// repeated in the array is added once and calling again with the same array
					// changes nothing.
					for (int k = 0; !_bAlreadyIn && k < m_lstModels.Count; k++)
					{
						_bAlreadyIn = m_lstModels[k].m_goModel == _agoModels[j];
					}

					if (!_bAlreadyIn)
					{
						m_lstModels.Add(new TraficModel(_agoModels[j], 1));
						m_iOverallWeight += 1;
					}
				}
			}

			m_lstModels.Sort(CompareModelByName);
		}
	}

	public void calculateOverallWeight()
	{
		m_iOverallWeight = 0;

		for (int i = 0; i < m_lstModels.Count; i++)
		{
			m_iOverallWeight += m_lstModels[i].m_iWeight;
		}
	}

	public void addToOverallWeight(int _iToAdd)
	{
		m_iOverallWeight += _iToAdd;
	}

	public int getOverallWeight()
	{
		return m_iOverallWeight;
	}

	public int getTagWeight()
	{
		return m_iTagWeight;
	}

	public void setTagWeight(int _iWeight)
	{
		// Non-positive weights are ignored, keeping the tag weight at 1 or more.
		if (_iWeight > 0)
		{
			m_iTagWeight = _iWeight;
		}
	}

	public string getTagName()
	{
		return m_strTag;
	}

	public void setTagName(string _strTagName)
	{
		if (m_strTag != _strTagName)
		{
			m_strTag = _strTagName;
		}
	}

	private static int CompareModelByName(TraficModel _model1, TraficModel _model2)
	{
		// Orders models by prefab name using string.CompareTo, which is culture-sensitive.
		return _model1.m_goModel.name.CompareTo(_model2.m_goModel.name);
	}
}
