/*
 * ScriptableObject asset storing one integer delay count, which its constructor can set.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Delay Data", menuName = "Super Text Mesh/Delay Data", order = 1)]
public class STMDelayData : ScriptableObject
{
    public int count;

    public STMDelayData(int delay)
    {
        count = delay;
    }
}
