/*
 * Contract the search side offers: granting operation to characters and enemies, placing, moving
 * and posing characters by actor, updating search points and changing maps, and controlling camera
 * blur, limits, movement, focus and zoom. Appear, delete, move, map change, camera move, focus and
 * zoom take completion callbacks; SetBlur and PlayMapVibration take a duration but no callback.
 * IsCurrentOperatingChara is the only member returning a value.
 */
using UnityEngine;

namespace Alriria
{
    /// <summary>
    /// 探索側への窓口
    /// </summary>
    public interface ISearchCommunicator
    {
        // 操作許可
        void AllowCharaOperatable();
        void AllowEnemyProccess();

        // キャラクター
        void AppearChara(GameDefine.ACTOR actor, string appear_point, string motion_name, bool is_operatable, float offset_x, GameDefine.APPEAR_CHARA_TYPE appear_chara_type, GameDefine.SEARCH_CHARA_DIRECTION direction, System.Action complete_callback);
        void DeleteChara(GameDefine.ACTOR actor, System.Action complete_callback);
        void MoveChara(GameDefine.ACTOR actor, float pos_x, string motion_name, float duration, System.Action complete_callback);
        void ActionChara(GameDefine.ACTOR actor, string pose_name, GameDefine.SEARCH_CHARA_DIRECTION direction);
        void FacialChara(GameDefine.ACTOR actor, string eye_pose_name, string lip_pose_name);
        void ChangeSearchCharaLight(GameDefine.ACTOR actor, bool is_on, float angle);
        void SetCharaRunAwayMode(bool is_on);
        void JoinSearchChara(GameDefine.ACTOR actor, bool is_join, bool is_immediate_playable);
        void ActionEnemyChara(GameDefine.ENEMY_ACTION_MODE action_mode);
        bool IsCurrentOperatingChara(GameDefine.ACTOR actor);

        // 探索ポイント・マップ
        void UpdateAllSearchPoint();
        void UpdateSearchPoint(string target_name);
        /// <summary>
        /// The map and the appear point are both given by name.
        /// </summary>
        void MovePlace(string map_name, string appear_point_name, bool is_dir_left, System.Action complete_callback);
        void PlayMapVibration(float duration);
        void StopMapVibration();

        // カメラ
        void SetBlur(bool is_active, float duration);
        void SetCameraMoveLimit(bool is_on);
        void MoveCamera(Vector2 target_pos, float duration, System.Action complete_callback);
        void FocusCamera(GameDefine.FOCUS_TARGET_TYPE focus_target_type, string focus_target_name, float duration, System.Action complete_callback);
        void ZoomCamera(float zoom_rate, float duration, System.Action complete_callback);
    }
}
