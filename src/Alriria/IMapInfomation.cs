/*
 * Queries on a search map: its name and the transforms of its pop positions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alriria
{
    /// <summary>
    /// 探索マップの情報取得
    /// </summary>
    public interface IMapInfomation
    {
        string GetMapName();
        List<Transform> GetPopPositionList();
    }
}
