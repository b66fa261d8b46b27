/*
 * Root component of one search map: at Awake it gathers every SearchPointController beneath it,
 * inactive ones included, and the first global 2D light. Initialize must come after Awake because
 * it wires the scenario, map-change and permission callbacks into each gathered point before
 * initializing it. Other code then looks points up by name to get positions or to refresh which of
 * their containers are active, and reads the map's camera limits, sound name, start point and
 * enemy spawn points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cymemex.Framework.Utility;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;

namespace Alriria
{
    /// <summary>
    /// 探索マップのコントローラクラス.
    /// </summary>
    public class SearchMapController : MonoBehaviour, IMapInfomation
    {
        /// <summary>
        /// カメラスクロール制限データ構造体.
        /// </summary>
        [Serializable]
        public class CameraMoveLimit
        {
            [CustomLabel("スクロール制限：左下")]
            public Vector2 leftBottom = Vector2.zero;

            [CustomLabel("スクロール制限：右上")]
            public Vector2 rightTop = Vector2.zero;
        }

        public Transform InitialPoint => this.initialPoint;
        public string EnvironmentSound => this.environmentSound;

        [SerializeField, CustomLabel("マップ環境音")]
        private string environmentSound;

        [SerializeField, CustomLabel("カメラスクロール制限")]
        private CameraMoveLimit cameraMoveLimit;

        [SerializeField, CustomLabel("初期位置ポイント")]
        private Transform initialPoint;

        [SerializeField, CustomLabel("敵出現位置リスト")]
        private List<Transform> enemyPopPointList;

        private SearchPointController[] searchPointList;

        private Light2D grobalLight;

        private string mapName;

        private void Awake()
        {
            // Passing true includes inactive children, so points under disabled objects are still
            // registered.
            this.searchPointList = GetComponentsInChildren<SearchPointController>(true);
            // The first Light2D whose type is Global, or null when the map has none.
            this.grobalLight = GetComponentsInChildren<Light2D>(true)
                .FirstOrDefault(x => x.lightType == Light2D.LightType.Global);
        }

        public void Initialize(
            Action<string, bool, System.Action> start_scenario_callback,
            Action<SearchPointController.DestinationAreaData> change_map_callback,
            Func<bool> check_preoperate_variables
        )
        {
            foreach (var sp in this.searchPointList)
            {
                // Callbacks are assigned before sp.Initialize so they are already in place when
                // the point sets itself up.
                sp.NotifyChangeMap = change_map_callback;
                sp.NotifyStartScenario = start_scenario_callback;
                sp.CanPreOperateVariables = check_preoperate_variables;
                sp.Initialize();
            }
        }

        /// <summary>
        /// アクティブ制御.
        /// </summary>
        public void SetActive(bool is_active)
        {
            this.gameObject.SetActive(is_active);
        }

        public void SetMapName(string map_name)
        {
            this.mapName = map_name;
        }

        public CameraMoveLimit GetCameraMoveLimit()
        {
            return this.cameraMoveLimit;
        }

        public Vector2 GetSearchPointPosition(string map_object_name, bool for_camera_focus)
        {
            // Falls back to the initial point when no search point has the given name.
            var pos = this.initialPoint;
            var sp = this.searchPointList.FirstOrDefault(x => x.GetName().Equals(map_object_name));
            if (sp != null)
            {
                // For camera focus this is the first container's target, or the point itself when
                // it has no containers.
                pos = for_camera_focus ? sp.GetCameraFocusPoint() : sp.transform;
            }
            // Returns the world position; the z component is dropped in the conversion to Vector2.
            return pos.position;
        }

        public void UpdateAllSearchPoint()
        {
            foreach (var sp in this.searchPointList)
            {
                // Passing true lets each point re-evaluate its containers and then auto-activate
                // its first active AUTO container.
                sp.UpdateSearchPoint(true);
            }
        }

        public void UpdateSearchPoint(string search_point_name)
        {
            // Every point with a matching name is updated, so duplicates are all refreshed.
            foreach(var sp in this.searchPointList.Where(x => x.GetName().Equals(search_point_name)))
            {
                sp.UpdateSearchPoint(true);
            }
        }

        public string GetMapName()
        {
            return this.mapName;
        }

        public List<Transform> GetPopPositionList()
        {
            // The serialized list itself is returned, so changes made by the caller affect this
            // map.
            return this.enemyPopPointList;
        }
    }
}
