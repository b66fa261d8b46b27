// Stand-in for Malee ReorderableList: a reorderable array is a plain list; the attribute only
// changes how the inspector draws it.
using System;
using System.Collections.Generic;

namespace Malee.List
{
    [Serializable]
    public class ReorderableArray<T> : List<T> { }

    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableAttribute : UnityEngine.PropertyAttribute { }
}
