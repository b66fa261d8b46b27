/*
 * ScriptableObject asset that lists animation entries. GetAnimationData returns the first entry
 * whose actor and label both match, or null when none does.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alriria
{
    [CreateAssetMenu(menuName = "ScriptableObject/GimmickAnimationData", fileName = "GimmickAnimationData")]
    public class GimmickAnimationData : ScriptableObject
    {
        public List<AnimationData> animationDataList;

        public AnimationData GetAnimationData(GameDefine.ACTOR actor, string label) 
        {
            // This is a linear search in list order, so if an actor/label pair appears twice, the
            // earlier entry wins.
            return animationDataList.Find(x => x.label.Equals(label) && x.actor.Equals(actor));
        }
    }

    [System.Serializable]
    public class AnimationData
    {
        public GameDefine.ACTOR actor;
        public string label;
        public int layerIdx;
        public string stateName;
        public float crossFadeTime;
    }
}
