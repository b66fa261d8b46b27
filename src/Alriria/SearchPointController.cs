/*
 * Controls one interactive point on a search map through an ordered list of containers, each with
 * a target object, start conditions, variable operations, an optional scenario label and a trigger
 * type. UpdateSearchPoint shows or hides each target according to its conditions, takes the light
 * icon from the first active one and can auto-activate. Activate picks the first active container
 * (only AUTO ones when automatic), applies its variable operations if allowed, then plays its
 * scenario through NotifyStartScenario and runs ProcAfterAction when the scenario completes, or
 * right away if there is none. For INTO_BACK or INTO_FRONT containers, ProcAfterAction hands the
 * destination data to NotifyChangeMap.
 */
using System;
using System.Linq;
using Malee.List;
using NaughtyAttributes;
using UnityEngine;
using Cymemex.Framework;

namespace Alriria
{
    /// <summary>
    /// 探索マップでの操作、表示に関わる機構をコントロールするクラス.
    /// </summary>
    /// <remarks>
    /// 操作：
    /// 　実行までの流れ
    /// 　→シナリオを再生、終了
    /// 　→変数の操作（マップの出入口以外）
    /// 　→変数の操作（マップの出入口）
    /// 　→マップ間の移動.
    /// </remarks>
    public class SearchPointController : MonoBehaviour, IActivatable
    {
        /// <summary>
        /// Concrete subclass so the reorderable container list can be serialized and shown in the
        /// inspector.
        /// </summary>
        [Serializable]
        public class SearchPointContainerList : ReorderableArray<SearchPointContainer>
        {
        }

        [Serializable]
        public class SearchPointContainer
        {
            [CustomLabel("有効化するオブジェクト")]
            public GameObject target;

            [CustomLabel("シナリオラベル"), Tooltip("再生するシナリオラベル\n再生しない場合は空文字を設定")]
            public string scenarioLabel;

            [CustomLabel("動作トリガー"), Tooltip("自動：条件が真であれば動作\n接触：プレイヤーがコライダに触れたら動作\n調査：ユーザーが調査ボタンを押下したら動作")]
            public GameDefine.ACTIVATE_TYPE procTrigger;

            [CustomLabel("強制実行")]
            public bool isForcePlay;

            [CustomLabel("マップ移動用データ")]
            public DestinationAreaData destinationData;

            [Header("動作開始条件リスト"), Reorderable]
            public CompareDataList compareList;

            [Header("動作開始前変数処理"), Reorderable]
            public OperateVariableList beginOperateVariableList;

            /// <summary>
            /// Conditions are checked in list order, and each result overwrites ret, so the value
            /// returned is the last one evaluated; an empty list returns true.
            /// </summary>
            public bool ProcCompare()
            {
                bool ret = true;
                foreach (var cmp in compareList)
                {
                    ret = cmp.Judgment();
                    // The operator on an entry decides whether to stop after it: with [A AND, B
                    // OR, C AND] and A true, B false, C true, nothing stops the loop and the
                    // result is C's true; if A were false, the loop would stop at A and return
                    // false.
                    if ((cmp.logicalOperation == CompareData.LOGICAL.AND) && !ret)
                    {
                        break;
                    }
                    if ((cmp.logicalOperation == CompareData.LOGICAL.OR) && ret)
                    {
                        break;
                    }
                }
                return ret;
            }

            public void ProcBeforeVariableOperation()
            {
                // Operations run in list order, so a later entry sees the effect of earlier ones
                // on the same value name.
                foreach(var ope in beginOperateVariableList)
                {
                    ope.ProcOperation();
                }
            }
        }

        [Serializable]
        public class DestinationAreaData
        {
            [InfoBox("このデータは「動作トリガー」が\n「奥面へ入る」「前面へ入る」のいずれかの場合利用されます", EInfoBoxType.Normal)]
            [CustomLabel("移動先マップ名")]
            public string destinationMapName;

            [CustomLabel("移動先探索ポイント")]
            public string destinationSearchPointName;

            [CustomLabel("出現方向")]
            public GameDefine.SEARCH_CHARA_DIRECTION appearanceDirection;

            [CustomLabel("出現時のX軸オフセット"), Tooltip("オブジェクトの中心が 0 で負が左、正が右")]
            public float offsetX;

            [CustomLabel("横向き移動")]
            public bool isKeepSideMotion;

            /// <summary>
            /// A plain property, so it is not saved with the serialized data; ProcAfterAction sets
            /// it just before handing the data to NotifyChangeMap.
            /// </summary>
            public bool IsGoToBack { get; set; }
        }

        [Serializable]
        public class OperateVariableList : ReorderableArray<OperateVariable>
        {
        }

        /// <summary>
        /// ゲームデータの操作データ.
        /// </summary>
        [Serializable]
        public class OperateVariable
        {
            public enum OPERATION
            {
                [InspectorName("代入")]
                ASSIGN,

                [InspectorName("加算")]
                ADD,

                [InspectorName("減算")]
                SUB,
            }

            public string valueName;
            public OPERATION operation;
            public int value;

            /// <summary>
            /// データ演算処理.
            /// </summary>
            public void ProcOperation()
            {
                // Every operation works on a named integer value in the global game data model; an
                // OPERATION outside the three cases changes nothing.
                var gameDataModel = SingletonMonoBehaviour<Core>.I.App.gameDataModel;

                switch (this.operation)
                {
                    case OPERATION.ASSIGN:
                        {
                            gameDataModel.AssignValue(this.valueName, this.value);
                        }
                        break;

                    case OPERATION.ADD:
                        {
                            gameDataModel.AddValue(this.valueName, this.value);
                        }
                        break;

                    case OPERATION.SUB:
                        {
                            gameDataModel.SubValue(this.valueName, this.value);
                        }
                        break;
                }
            }

        }

        [Serializable]
        public class CompareDataList : ReorderableArray<CompareData>
        {
        }

        /// <summary>
        /// ゲームデータの比較データ.
        /// </summary>
        [Serializable]
        public class CompareData
        {
            public enum OPERATION
            {
                [InspectorName("==")]
                EQUAL,

                [InspectorName("!=")]
                NOT_EQUAL,

                [InspectorName(">")]
                GREATER,

                [InspectorName(">=")]
                GREATER_EQ,

                [InspectorName("<")]
                LESS,

                [InspectorName("<=")]
                LESS_EQ,
            }

            public enum LOGICAL
            {
                [InspectorName("AND")]
                AND,

                [InspectorName("OR")]
                OR,
            }

            public string valueName;
            public OPERATION operation;
            public int value;
            public LOGICAL logicalOperation;

            public bool Judgment()
            {
                var gameDataModel = SingletonMonoBehaviour<Core>.I.App.gameDataModel;

                switch (this.operation)
                {
                    case OPERATION.EQUAL:
                        return gameDataModel.IsEqualTo(this.valueName, this.value);

                    case OPERATION.NOT_EQUAL:
                        return gameDataModel.IsNotEqual(this.valueName, this.value);

                    case OPERATION.GREATER:
                        return gameDataModel.IsGreaterThan(this.valueName, this.value);

                    case OPERATION.GREATER_EQ:
                        return gameDataModel.IsGreaterEqThan(this.valueName, this.value);

                    case OPERATION.LESS:
                        return gameDataModel.IsLessThan(this.valueName, this.value);

                    case OPERATION.LESS_EQ:
                        return gameDataModel.IsLessEqThan(this.valueName, this.value);
                }

                // Reached only for an operation value outside the six cases, which then counts as
                // not met.
                return false;
            }
        }

        public bool IsForExtraMode => this.isForExtraMode;

        [SerializeField, CustomLabel("探索ポイント名"), Tooltip("スクリプトからはこの名前で参照する")]
        private string searchPointName;

        [SerializeField, CustomLabel("エクストラでも利用")]
        private bool isForExtraMode;

        [SerializeField, Reorderable]
        private SearchPointContainerList searchPointContainerList;

        /// <summary>
        /// Set by Activate and cleared by ProcAfterAction; a second Activate before the scenario
        /// completes replaces it, so the completion acts on the later container.
        /// </summary>
        private SearchPointContainer afterActionTarget;
        /// <summary>
        /// Taken from the first active container in UpdateSearchPoint; when none is active, the
        /// previous icon is kept.
        /// </summary>
        private LightReaction lightReactionIcon;

        private Animator[] animatorList;

        /// <summary>
        /// 各種処理のコールバック関数群.
        /// </summary>
        public Action<string, bool, System.Action> NotifyStartScenario;

        public Action<DestinationAreaData> NotifyChangeMap;

        public Action<bool> NotifyHide;

        public Func<bool> CanPreOperateVariables;

        private void Awake()
        {
            this.afterActionTarget = null;
            // Includes inactive children; PlayAnimation later picks the first one whose object is
            // active.
            this.animatorList = GetComponentsInChildren<Animator>(true);
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// アクティブな要素を更新.
        /// </summary>
        public void UpdateSearchPoint(bool is_auto_activate)
        {
            foreach (var cont in this.searchPointContainerList)
            {
                // Each target follows only its own condition result, so several containers can be
                // active at once.
                cont.target.SetActive(cont.ProcCompare());
            }

            // activeInHierarchy also requires active parents, so if this point's own object is
            // inactive, no container counts as active; in list order the first active one wins
            // here, in Activate and in GetActivateType.
            var current = this.searchPointContainerList.FirstOrDefault(x => x.target.activeInHierarchy);
            if (current != null)
            {
                this.lightReactionIcon = current.target.GetComponentInChildren<LightReaction>();
            }

            if (is_auto_activate)
            {
                Activate(true);
            }
        }

        public Transform GetCameraFocusPoint()
        {
            // This is the first container whatever its active state, not the current one.
            var target = this.searchPointContainerList.FirstOrDefault();
            if (target == null)
            {
                return this.transform;
            }

            return target.target.transform;
        }

        private void ProcAfterAction()
        {
            if (this.afterActionTarget == null)
            {
                Debug.Log($"ProcAfterAction( ): 事後処理対象がありません.");
                return;
            }

            // マップ移動.
            if ((this.afterActionTarget.procTrigger == GameDefine.ACTIVATE_TYPE.INTO_BACK)
                || (this.afterActionTarget.procTrigger == GameDefine.ACTIVATE_TYPE.INTO_FRONT))
            {
                // INTO_BACK sets IsGoToBack to true and INTO_FRONT sets it to false.
                this.afterActionTarget.destinationData.IsGoToBack = (this.afterActionTarget.procTrigger == GameDefine.ACTIVATE_TYPE.INTO_BACK);
                this.NotifyChangeMap?.Invoke(this.afterActionTarget.destinationData);
                Debug.Log($"ProcAfterAction( " + (this.afterActionTarget.destinationData.IsGoToBack ? "奥へ" : "手前へ") + $" ): マップ移動を行います.");
                Debug.Log($"ProcAfterAction( {afterActionTarget.procTrigger} ): {this.afterActionTarget.destinationData.ToString()}");
            }

            // Cleared after every run, whether or not the map changes, so each activation gets
            // post-processing only once.
            this.afterActionTarget = null;
        }

        public void Activate(bool is_auto)
        {
            SearchPointContainer act = null;

            if (is_auto)
            {
                // Automatic activation considers only AUTO containers; manual activation below
                // takes the first active container of any trigger type.
                act = this.searchPointContainerList.FirstOrDefault(x => x.target.activeInHierarchy && x.procTrigger == GameDefine.ACTIVATE_TYPE.AUTO);
            }
            else
            {
                act = this.searchPointContainerList.FirstOrDefault(x => x.target.activeInHierarchy);
            }

            if (act != null)
            {
                Debug.Log($"{this.searchPointName}::Activate({act.procTrigger})");
                // Operations run when the container is forced, when no permission callback is set,
                // or when it returns true; when skipped, the scenario or after-action still runs.
                if (act.isForcePlay || (this.CanPreOperateVariables == null || CanPreOperateVariables.Invoke()))
                {
                    // シナリオ再生前の変数操作を行う.
                    // このタイミングで行う為、このクラスをシナリオ再生側にてExecuteLabelの呼び出し時に、
                    // Activateを 実行するようにする.
                    act.ProcBeforeVariableOperation();
                }

                this.afterActionTarget = act;

                // An empty or null label means no scenario, so post-processing happens at once.
                // With a label but no NotifyStartScenario assigned, nothing is invoked and
                // afterActionTarget stays set until the next Activate.
                if (!string.IsNullOrEmpty(act.scenarioLabel))
                {
                    this.NotifyStartScenario?.Invoke(act.scenarioLabel, act.isForcePlay, () =>
                    {
                        ProcAfterAction();
                    });
                }
                else
                {
                    // シナリオ無し.
                    ProcAfterAction();
                }
            }
        }

        public string GetName()
        {
            return this.searchPointName;
        }

        public GameDefine.ACTIVATE_TYPE GetActivateType()
        {
            // INVALID is returned when no container is active.
            var ret = GameDefine.ACTIVATE_TYPE.INVALID;
            var act = this.searchPointContainerList.FirstOrDefault(x => x.target.activeInHierarchy);
            if (act != null)
            {
                ret = act.procTrigger;
            }
            return ret;
        }

        public Vector2 GetPosition()
        {
            // Local position, relative to the parent, unlike the world position the map controller
            // returns.
            return this.transform.localPosition;
        }

        public void Focus(bool is_focus)
        {
            // Has no effect until UpdateSearchPoint has found an icon.
            if (this.lightReactionIcon != null)
            {
                this.lightReactionIcon.SetEnable(is_focus);
            }
        }

        /// <summary>
        /// 子オブジェクトののAnimatorを再生.
        /// </summary>
        /// <param name="animation_state_name"></param>
        public void PlayAnimation(string animation_state_name)
        {
            if (this.animatorList == null || this.animatorList.Length <= 0)
            {
                return;
            }
            // Only the first animator whose object is active plays; when none is active, nothing
            // happens.
            var anim = this.animatorList.FirstOrDefault(x => x.gameObject.activeInHierarchy);
            if (anim != null)
            {
                anim.Play(animation_state_name);
            }
        }
    }
}
