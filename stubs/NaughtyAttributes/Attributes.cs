// Stand-in for NaughtyAttributes: inspector attributes, kept so the game's fields compile.
using System;

namespace NaughtyAttributes
{
    public enum EInfoBoxType { Normal, Warning, Error }

    [AttributeUsage(AttributeTargets.Field)]
    public class InfoBoxAttribute : UnityEngine.PropertyAttribute
    {
        public InfoBoxAttribute(string text, EInfoBoxType type = EInfoBoxType.Normal) { }
    }
}
