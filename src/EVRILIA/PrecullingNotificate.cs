/*
 * Forwards the camera's OnPreCull message to CustomPlayerLoop.OnPreCulling.
 */
using UnityEngine;

namespace EVRILIA
{
    public class PrecullingNotificate : MonoBehaviour
    {
        void OnPreCull()
        {
            CustomPlayerLoop.OnPreCulling();
        }
    }
}
