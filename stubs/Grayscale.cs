// Stand-in for the Grayscale image effect of Unity's standard assets
// (UnityStandardAssets.ImageEffects): the camera enables it at death; it draws nothing, so its enabled
// flag is all there is.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : MonoBehaviour
    {
    }
}
