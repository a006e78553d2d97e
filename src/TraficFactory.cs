using System.Collections.Generic;
using UnityEngine;

public class TraficFactory : MonoBehaviour {
    public static TraficFactory ms_singleton = null;

    public List<TraficModels>         m_lstModels;
    public List<string>               ms_lstAvailableTags;


    // Description : Initialize the singleton
    void Awake()
    {
        if(ms_singleton == null)
            ms_singleton = this;
        else
        {
            Debug.LogError("TraficFactory.cs (Start) on gameobject '" + gameObject.name + "' : TraficFactory is a singleton. An instance already exists on gameobject '" + ms_singleton.gameObject.name + "'. This script will be disabled.");
            enabled = false;
        }
    }

    // Description : Get a random follower from the wanted tags
    public static GameObject getFollower(string[] _astrTags)
    {
        bool        bFound;
        int         iOverallWeight = 0;
        List<TraficModels> lstModelsTag = new List<TraficModels>();

        for(int i = 0; i < _astrTags.Length; i++)
        {
            bFound = false;
            foreach(TraficModels tagDatas in ms_singleton.m_lstModels)
            {
                if(tagDatas.getTagName() == _astrTags[i])
                {
                    iOverallWeight += tagDatas.getTagWeight();
                    lstModelsTag.Add(tagDatas);
                    bFound = true;
                    break;
                }
            }

            if(!bFound)
                Debug.LogWarning("TraficFactory.cs (getFollower) : The tag '" + _astrTags[i] + "' does not exists in the current context.");
        }

        if(lstModelsTag.Count > 0)
            return getFollower(lstModelsTag, iOverallWeight);

        return null;
    }

    // Description : Get a random following by tag index
    public static GameObject getFollower(List<int> _lstiTags)
    {
        int                 iOverallWeight = 0;
        List<TraficModels>  lstModelsTag = new List<TraficModels>();

        for(int i = 0; i < _lstiTags.Count; i++)
        {
            if(_lstiTags[i] >= 0 && _lstiTags[i] < ms_singleton.m_lstModels.Count)
            {
                iOverallWeight += ms_singleton.m_lstModels[_lstiTags[i]].getTagWeight();
                lstModelsTag.Add(ms_singleton.m_lstModels[_lstiTags[i]]);
            }
            else
                Debug.LogWarning("TraficFactory.cs (getFollower) : The tag index '" + _lstiTags[i] + "' does not exists in the current context.");
        }

        if(lstModelsTag.Count > 0)
            return getFollower(lstModelsTag, iOverallWeight);

        return null;
    }

    // Description : Get a random following from the wanted tags
    public static GameObject getFollower(List<TraficModels> _lstTags, int _iOverallTagsWeight = -1)
    {
        if(_lstTags.Count > 0)
        {
            if(_iOverallTagsWeight == -1)
            {
                _iOverallTagsWeight = 0;
                foreach(TraficModels tag in _lstTags)
                {
                    _iOverallTagsWeight += tag.getTagWeight();
                }
            }

            int iRandomValue = Random.Range(0, _iOverallTagsWeight);
            int iCurWeight = 0;
            int i = -1;
            do
            {
                i++;
                iCurWeight += _lstTags[i].getTagWeight();
            }while(iCurWeight <= iRandomValue);

            return getFollower(_lstTags[i]);
        }

        return null;
    }

    // Description : Get a random follower from the wanted tag
    public static GameObject getFollower(string _strTag)
    {
        TraficModels testedTag = null;
        for(int i = 0; i < ms_singleton.m_lstModels.Count; i++)
        {
            if(ms_singleton.m_lstModels[i].getTagName() == _strTag)
            {
                testedTag = ms_singleton.m_lstModels[i];
                break;
            }
        }

        if(testedTag != null)
            return getFollower(testedTag);
        else
            Debug.LogWarning("TraficFactory.cs (getFollower) : The tag '" + _strTag + "' does not exist in the current context.");

        return null;
    }

    // Description : Get a random follower from the table
    public static GameObject getFollower(TraficModels _wantedModels)
    {
        if(_wantedModels != null)
        {
            int iRandomValue = Random.Range(0, _wantedModels.getOverallWeight());
            int iCurWeight = 0;
            int i = -1;
            do
            {
                i++;
                iCurWeight += _wantedModels.m_lstModels[i].m_iWeight;
            }while(iCurWeight <= iRandomValue);

            return GameObject.Instantiate(_wantedModels.m_lstModels[i].m_goModel);
        }

        return null;
    }

    // Description : Update a tag name
    public void updateTagName(string _strCurTagName, string _strNewTagName)
    {
        // Do nothing if the original and new tag names are the same or are restricted to null/empty
        if(_strCurTagName != _strNewTagName &&
           _strNewTagName != null && _strNewTagName != string.Empty)
        {
            // If the available tags list if not initialized, do it
            if(ms_lstAvailableTags == null)
                ms_lstAvailableTags = new List<string>();

            // Check if this is a new tag name
            if(_strCurTagName != null && _strCurTagName != string.Empty)
            {
                for(int i = 0; i < ms_lstAvailableTags.Count; i++)
                {
                    if(_strCurTagName == ms_lstAvailableTags[i])
                    {
                        // We found it, update it and stop the loop
                        ms_lstAvailableTags[i] = _strNewTagName;
                        break;
                    }
                }
            }
            else
            {
                ms_lstAvailableTags.Add(_strNewTagName);
            }
        }
    }

    // Description : Remove the wanted tag name
    public void removeTagName(string _strTagName)
    {
        // Do nothing if the tag is restricted to null/empty
        if(_strTagName != null && _strTagName != string.Empty)
        {
            for(int i = 0; i < ms_lstAvailableTags.Count; i++)
            {
                if(_strTagName == ms_lstAvailableTags[i])
                {
                    ms_lstAvailableTags.RemoveAt(i);
                    break;
                }
            }
        }
    }

    // Description : Return the vailable tags into an array
    public string[] getAvailableTags()
    {
        return ms_lstAvailableTags.ToArray();
    }
}
