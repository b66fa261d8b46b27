/*
 * Contract for activatable objects: activation (auto or not), name, activate type, 2D position,
 * focus toggle and named animation playback.
 */
using UnityEngine;

namespace Alriria
{
    /// <summary>
    /// 調査・接触で動作するもの（探索ポイント、ギミックの部品など）
    /// </summary>
    public interface IActivatable
    {
        void Activate(bool is_auto);
        string GetName();
        GameDefine.ACTIVATE_TYPE GetActivateType();
        Vector2 GetPosition();
        void Focus(bool is_focus);
        void PlayAnimation(string animation_state_name);
    }
}
