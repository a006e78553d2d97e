/*
 * Collects apartment layer objects from the scene, groups them by a type read from each object's
 * name, and shows or hides a whole group by activating or deactivating its GameObjects. Start runs
 * in a fixed order: initValues fills the static settings that the APPT_LAYER constructor reads,
 * gatherLayers wraps every matching object, adds a LayerClicked to it and deactivates it, and
 * hideLayers then brings each wrapper's state flag in line. After that other scripts, such as the
 * apartment panels, call the static showLayers and hideLayers by type.
 */
using System.Collections.Generic;
using UnityEngine;

/***********************************************************************************/
/***********************************************************************************/

public class APPT_LAYER
{
    private float m_fDisplacement;          // Current displacement
    private string m_strName;               // Unique name
    private Vector3 m_v3fStartPos;          // Starting point
    private Vector3 m_v3fGoalPos;           // Goal point
    private Color m_colShownColor;          // Color when shown
    private Color m_colHiddenColor;         // Color when hidden
    private GameObject m_goLayer;           // GameObject to hide
    /// <summary>
    /// Starts true even though gatherLayers deactivates the object, which is why Start calls
    /// hideLayers once to set it false.
    /// </summary>
    private bool m_bShown = true;           // Current state

    /***********************************************************************************/

    // Constructor
    public APPT_LAYER(GameObject _goLayer, string _strUniqueName)
    {
        // Init informations
        if (_goLayer != null)
        {
            // Both checks only log a warning; the instance is still created and its fields keep
            // their defaults.
            if (_strUniqueName != string.Empty)
            {
                m_goLayer = _goLayer;
                m_v3fStartPos = m_goLayer.transform.position;
                m_strName = _strUniqueName;

                // Reads the Renderer's material colour, so each layer needs a Renderer; the shown
                // alpha comes from LayerManager.m_fMaxAlpha, which initValues must have set first.
                // Example: with m_fMaxAlphaLayer 0.75 the shown colour keeps its RGB with alpha
                // 0.75 and the hidden colour has alpha 0.
                m_colShownColor = m_goLayer.GetComponent<Renderer>().material.color;
                m_colShownColor.a = LayerManager.m_fMaxAlpha;
                m_colHiddenColor = m_colShownColor;
                m_colHiddenColor.a = 0.0f;
            }
            else
            {
                Debug.LogWarning("APPT_LAYER (Constructor) : Invalid name. Will do nothing.");
            }
        }
        else
        {
            Debug.LogWarning("APPT_LAYER (Constructor) : Invalid transform. Will do nothing.");
        }
    }

    /***********************************************************************************/

    // Show 3D mesh
    public void show(bool _bImmediate = false, float _fDisplacement = -1.0f)
    {
        // The flag makes repeated calls harmless: showing a layer already marked shown does
        // nothing.
        if(!m_bShown)
        {
            m_goLayer.SetActive(true);
            m_bShown = true;
        }
    }

    /***********************************************************************************/

    // Hide 3D mesh
    public void hide(bool _bImmediate = false)
    {
        // Same guard as show: a second hide is ignored.
        if(m_bShown)
        {
            m_goLayer.SetActive(false);
            m_bShown = false;
        }
    }
}


/***********************************************************************************/
/***********************************************************************************/


public class LayerManager : MonoBehaviour
{
    // Public params
    public float m_fMinDisplacement     = 10.0f;
    public float m_fMaxDisplacement     = 20.0f;
    public float m_fDisplacementDuration= 1.0f;
    public float m_fMaxAlphaLayer       = 0.75f;


    public static float m_fMinMove;
    public static float m_fMaxMove;
    public static float m_fMoveDuration;
    public static float m_fMaxAlpha;


    // [TYPE] , liste d'appartements
    static Dictionary<string, List<APPT_LAYER>> m_dicApptLayers;

    /***********************************************************************************/


    // Start is used to initialize any variables or game state
    private void Start()
    {
        // Order matters: the constructor used in gatherLayers reads m_fMaxAlpha, and hideLayers
        // needs the wrappers gatherLayers creates.
        initValues();
        gatherLayers();
        // An empty type selects every group; each layer's flag becomes false to match its
        // deactivated object, so a later showLayers activates it.
        hideLayers(string.Empty, true);
    }

    /***********************************************************************************/

    // Initializes values
    private void initValues()
    {
        // Swapped bounds are repaired: min 30 and max 20 become min 20 and max 30.
        if (m_fMinDisplacement > m_fMaxDisplacement)
        {
            float fTempoValue   = m_fMinDisplacement;
            m_fMinDisplacement  = m_fMaxDisplacement;
            m_fMaxDisplacement  = fTempoValue;
        }
        m_fMinMove          = m_fMinDisplacement;
        m_fMaxMove          = m_fMaxDisplacement;

        if (m_fDisplacementDuration < 0.0f)
        {
            m_fDisplacementDuration = 0.0f;
        }

        // Clamps alpha into 0..1: 1.3 becomes 1, -0.2 becomes 0, and 0.75 stays as it is.
        m_fMaxAlpha         = (m_fMaxAlphaLayer >= 0.0f ? (m_fMaxAlphaLayer <= 1.0f ? m_fMaxAlphaLayer : 1.0f) : 0.0f);
        m_fMoveDuration     = m_fDisplacementDuration;
        // A fresh dictionary per Start; the static field holds only this manager's layers.
        m_dicApptLayers     = new Dictionary<string, List<APPT_LAYER>>();
    }

    /***********************************************************************************/

    // Search for layers
    private static void gatherLayers()
    {
        // Get all objects to be managed
        GameObject[] lstLayers = GameObject.FindGameObjectsWithTag("ApptLayer");
        // Counts only objects whose name matches, giving wrapper names apptLayer0, apptLayer1 and
        // so on.
        int nbLayer = 0;
        foreach (GameObject go in lstLayers)
        {
            // The prefix test ignores case, so "layer_" and "LAYER_" also match; other tagged
            // objects are skipped.
            if (go.name.StartsWith("Layer", System.StringComparison.CurrentCultureIgnoreCase))
            {
                // Names need at least five parts separated by underscores, or the indexing below
                // throws. Example: "Layer_A_B_C_D" gives type A, group B, apartment C and model
                // name D; any further parts are ignored.
                string[] splitted    = go.name.Split("_"[0]);
                string strName      = splitted[1];
                string strGroup     = splitted[2];
                string strAppart    = splitted[3];
                string strModelName = splitted[4];

                // Create new entry in dictionnary if it doesn't exist
                if (!m_dicApptLayers.ContainsKey(strName))
                {
                    // Layers sharing the type in the second part go into one list keyed by that
                    // type.
                    m_dicApptLayers[strName] = new List<APPT_LAYER>();
                }

                // Create objects and add them to new entry
                m_dicApptLayers[strName].Add(new APPT_LAYER(go, "apptLayer" + nbLayer));

                // An existing LayerClicked is kept as it is and does not receive the parsed
                // strings.
                if (go.GetComponent<LayerClicked>() == null)
                {
                    LayerClicked lc = go.AddComponent<LayerClicked>();
                    lc.setName(strName);
                    lc.setGroup(strGroup);
                    lc.setAppart(strAppart);
                    lc.setAppartModelName(strModelName);
                }

                // Every gathered layer starts inactive; its APPT_LAYER flag is corrected
                // afterwards by hideLayers in Start.
                go.SetActive(false);
                nbLayer++;
            }
        }
    }


    /***********************************************************************************/

    // Show layers
    public static void showLayers(string _strType = "", bool _bImmediate = false)
    {
        // The dictionary is null before Start, in which case nothing happens.
        if (m_dicApptLayers != null)
        {
            // For all entry...
            foreach (KeyValuePair<string, List<APPT_LAYER>> kvp in m_dicApptLayers)
            {
                // An empty type selects every group; a type with no matching key selects none.
                if ((_strType == string.Empty) || (kvp.Key == _strType))
                {
                    // Show all layers in category
                    foreach (APPT_LAYER apptLayer in kvp.Value)
                    {
                        apptLayer.show(_bImmediate);
                    }
                }
            }
        }
    }


    /***********************************************************************************/

    // Hide layers
    public static void hideLayers(string _strType = "", bool _bImmediate = false)
    {
        if (m_dicApptLayers != null)
        {
            // For all entry...
            foreach (KeyValuePair<string, List<APPT_LAYER>> kvp in m_dicApptLayers)
            {
                // Same selection rule as showLayers.
                if ((_strType == string.Empty) || (kvp.Key == _strType))
                {
                    // Hide all layers in category
                    foreach (APPT_LAYER apptLayer in kvp.Value)
                    {
                        apptLayer.hide(_bImmediate);
                    }
                }
            }
        }
    }
}
