using System.Collections.Generic;
using UnityEngine;

//Allows us to have more than one AudioClip
[CreateAssetMenu(fileName = "New Sound Clip Data", menuName = "Super Text Mesh/Sound Clip Data", order = 1)]
public class STMSoundClipData : ScriptableObject
{
    public List<AutoClip> clips = new List<AutoClip>();

    [System.Serializable]
    public class AutoClip
    {
        public string name;
        public AudioClip clip;
    }
}
