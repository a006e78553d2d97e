// Stand-in for Standard Assets' image effect DepthOfField: plain, only what src/ uses (focalLength, focalSize); it draws nothing. See README.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfField : MonoBehaviour
    {
        public float focalLength = 10.0f;
        public float focalSize = 0.05f;
    }
}
