/*
 * Moves a Rigidbody2D sideways on each physics step from a stored input vector. It either moves
 * freely along x at a speed taken from the character parameters, or moves through a copied list of
 * waypoint positions with gravity and the circle collider switched off. Awake must run first,
 * because Initialize, FixedUpdate and the waypoint methods use the container it creates.
 * SetCharaParameter must come before ChangeMoveSpeed, which reads the speed from that parameter
 * object. Direction flips and the end of waypoint mode are reported through the public delegates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cymemex.Utils;

namespace Alriria {
    public class BaseOperationController : MonoBehaviour, IPosable
    {
        /// <summary>
        /// Only x drives movement: its sign picks the side (negative is left) and its size scales
        /// the speed in both movement modes.
        /// </summary>
        protected Vector2 moveInputVector = Vector2.zero;
        /// <summary>
        /// Input from the previous physics step, compared with the current input to detect a
        /// direction change.
        /// </summary>
        Vector2 preMoveInputVector = Vector2.zero;

        // キャラパラメータ.
        CharacterParameter characterParamter = null;
        Rigidbody2D rb2d = null;
        CircleCollider2D groundCheckCollider = null;

        // キャラステータス.
        float moveSpeed = 0.0f;
        /// <summary>
        /// Set by ChangeMoveSpeed and reset to WALK by Initialize, but Initialize does not
        /// recompute moveSpeed. The speed from the last ChangeMoveSpeed call stays in effect, and
        /// it is zero, so there is no movement, until the first call.
        /// </summary>
        protected CharacterParameter.MOVE_STATE moveState = CharacterParameter.MOVE_STATE.WALK;

        // 各種フラグ.
        protected bool isDisableMove = false;
        /// <summary>
        /// Created in Awake, so IsWaypointMode and every waypoint method throw if used before Awake
        /// has run.
        /// </summary>
        protected WaypointContainer waypointContainer = null;

        // デリゲート.
        public System.Action<bool> NotifyChangeDirection;
        public System.Action<float> NotifyMoveRate;
        /// <summary>
        /// Raised at the end of FinishWaypointMode, after gravity and the collider are back on.
        /// </summary>
        public System.Action NotifyFinishUseWaypoint;

        // プロパティ.
        public virtual bool IsOperatable => false;
        public bool IsWaypointMode => waypointContainer.IsUsingWaypoint;
        public Vector2 MoveVector => moveInputVector;

        protected virtual void Awake()
        {
            rb2d = GetComponent<Rigidbody2D>();
            waypointContainer = new WaypointContainer();
            groundCheckCollider = GetComponent<CircleCollider2D>();
        }

        public void SetCharaParameter(CharacterParameter chara_param)
        {
            characterParamter = chara_param;
        }

        /// <summary>
        /// Zeroing both vectors means the first nonzero input afterwards counts as a direction
        /// change in FixedUpdate. The container reset clears its list but leaves gravityScale and
        /// the collider as they are.
        /// </summary>
        public virtual void Initialize()
        {
            moveInputVector = Vector2.zero;
            preMoveInputVector = moveInputVector;

            moveState = CharacterParameter.MOVE_STATE.WALK;
            isDisableMove = false;

            waypointContainer.Initialize();
        }

        /// <summary>
        /// Blocks movement in FixedUpdate, but preMoveInputVector is still updated each step while
        /// blocked.
        /// </summary>
        public void SetDisableMove(bool is_on)
        {
            isDisableMove = is_on;
            Debug.Log($"移動禁止：{isDisableMove}");
        }

        /// <summary>
        /// Dereferences characterParamter, so calling this before SetCharaParameter throws a
        /// NullReferenceException.
        /// </summary>
        public void ChangeMoveSpeed(CharacterParameter.MOVE_STATE move_state)
        {
            moveState = move_state;
            moveSpeed = characterParamter.GetSpeed(move_state);
        }

        private void FixedUpdate()
        {
            // Nothing moves while input x is exactly zero, even in waypoint mode.
            if (!isDisableMove && Mathf.Abs(moveInputVector.x) > 0.0f)
            {
                Vector2 target_position = rb2d.position;

                // ウェイポイント使用時.
                if (waypointContainer.IsUsingWaypoint)
                {
                    // A negative x passes true (moving left), which the container compares against
                    // the direction its list runs.
                    Vector2 target = waypointContainer.GetTargetWaypointPosition(this.moveInputVector.x < 0.0f);
                    // Arrival works because MoveTowards returns the target itself once it is
                    // within one step, and Vector2 == compares with a small tolerance.
                    if (rb2d.position == target)
                    {
                        Debug.Log($"目標ウェイポイントに到達: {target}");
                        // 目標地点を変更.
                        if(!waypointContainer.ChangeWaypoint(this.moveInputVector.x < 0.0f))
                        {
                            Debug.Log("目標ウェイポイントがありません.");
                            this.FinishWaypointMode();
                        }
                    }

                    // target still holds the point read before ChangeWaypoint, so on the arrival
                    // step the body stays put and heads for the new point from the next step.
                    // Example: moveSpeed 3, fixedDeltaTime 0.02 and x of -0.5 give a step of at
                    // most 0.03 units.
                    target_position = Vector2.MoveTowards(rb2d.position, target, Time.fixedDeltaTime * moveSpeed * Mathf.Abs(this.moveInputVector.x));
                }
                else
                {
                    // The component-wise product with Vector2.right keeps x and zeroes y. Example:
                    // x of -1, speed 4 and a step of 0.02 move the body 0.08 to the left.
                    target_position += this.moveInputVector * Vector2.right * Time.fixedDeltaTime * this.moveSpeed;
                }

                rb2d.MovePosition(target_position);

                // 進行方向の変更通知.
                if (preMoveInputVector.x * moveInputVector.x <= 0.0f)
                {
                    this.NotifyChangeDirection?.Invoke(this.moveInputVector.x < 0.0f);
                }
            }

            // Runs on every step, including while movement is disabled or idle.
            preMoveInputVector = moveInputVector;
        }

        /// <summary>
        /// Refuses to start while a list is already in use. Otherwise it turns off gravity and
        /// ground checking and zeroes velocity before handing over the list. A waypoint_idx of -1
        /// starts at index 0.
        /// </summary>
        public bool BeginUseWayPoint(Vector2[] waypoint_list, bool is_left_dir, int waypoint_idx = -1)
        {
            if (waypointContainer.IsUsingWaypoint)
                return false;

            rb2d.gravityScale = 0.0f;
            groundCheckCollider.enabled = false;
            rb2d.velocity = Vector2.zero;

            waypointContainer.BeginUseWaypoint(waypoint_list, is_left_dir, waypoint_idx);

            return true;
        }

        public bool IsWaypointDirLeft()
        {
            return waypointContainer.IsWaypointToLeft;
        }

        /// <summary>
        /// Returns the container's own copy, which is null outside waypoint mode.
        /// </summary>
        public Vector2[] GetWaypointList()
        {
            return waypointContainer.WaypointList;
        }

        public int GetCurrentWaypointIdx()
        {
            return waypointContainer.TargetWaypointIdx;
        }

        /// <summary>
        /// Not guarded by IsUsingWaypoint. gravityScale is set to 1.0, not to any earlier value.
        /// FixedUpdate calls this when the list runs out.
        /// </summary>
        public void FinishWaypointMode()
        {
            waypointContainer.FinishUseWaypoint();

            groundCheckCollider.enabled = true;
            rb2d.gravityScale = 1.0f;

            this.NotifyFinishUseWaypoint?.Invoke();
        }

        /// <summary>
        /// Empty hooks for subclasses.
        /// </summary>
        public virtual void Pause() { }

        public virtual void Resume() { }

        // ウェイポイント機能提供クラス.
        protected class WaypointContainer
        {
            // ウェイポイント間を移動中であるか否か.
            public bool IsUsingWaypoint { get; private set; }
            // 使用するウェイポイント(座標)リスト.
            public Vector2[] WaypointList { get; private set; }
            // 目指しているウェイポイントのインデックス.
            public int TargetWaypointIdx { get; private set; }
            // 目指しているウェイポイントが進行方向に対して左右どちらにあるか.
            public bool IsWaypointToLeft { get; private set; }

            /// <summary>
            /// Resets to the defaults: no list, index 0, list runs left.
            /// </summary>
            public void Initialize()
            {
                IsUsingWaypoint = false;
                WaypointList = null;
                TargetWaypointIdx = 0;
                IsWaypointToLeft = true;
            }

            // ウェイポイント使用開始.
            public void BeginUseWaypoint(Vector2[] src_waypoint_list, bool is_left_dir, int target_waypoint_idx = -1)
            {
                this.IsWaypointToLeft = is_left_dir;
                // Any negative index becomes 0.
                this.TargetWaypointIdx = target_waypoint_idx >= 0 ? target_waypoint_idx : 0;

                // Copies the list, so later changes to the caller's array do not affect the path.
                this.WaypointList = new Vector2[src_waypoint_list.Length];
                src_waypoint_list.CopyTo(this.WaypointList, 0);

                this.IsUsingWaypoint = true;
            }

            // ウェイポイント使用終了.
            public void FinishUseWaypoint()
            {
                this.IsUsingWaypoint = false;
                WaypointList = null;
            }

            // 次に目指すウェイポイント座標を取得.
            public Vector2 GetTargetWaypointPosition(bool is_left_dir)
            {
                // Moving the same way the list runs targets TargetWaypointIdx; moving against it
                // targets the point before it, clamped into the array. Example: length 4, index 2,
                // list running left, moving right gives index 1; at index 0 moving back, the clamp
                // keeps index 0.
                return WaypointList[Mathf.Clamp(TargetWaypointIdx + (is_left_dir == IsWaypointToLeft ? 0 : -1), 0, WaypointList.Length - 1)];
            }

            // 次に歩くウェイポイントのインデックス変更.
            public bool ChangeWaypoint(bool is_left_dir)
            {
                // True when the movement direction matches IsWaypointToLeft, meaning the move goes
                // forward along the list.
                var is_to_left = is_left_dir == IsWaypointToLeft;
                // Forward past the last point fails. Example: length 3 at index 2 gives 3 >= 3.
                if (is_to_left && (TargetWaypointIdx + 1 >= WaypointList.Length))
                {
                    Debug.Log($"次のウェイポイントがありません: {TargetWaypointIdx} / {WaypointList.Length}, [{is_left_dir} : {IsWaypointToLeft}]");
                    return false;
                }
                else if (!is_to_left && (TargetWaypointIdx - 1 < 0))
                {
                    Debug.Log($"前のウェイポイントがありません. [{is_left_dir} : {IsWaypointToLeft}]");
                    return false;
                }

                this.TargetWaypointIdx += is_to_left ? +1 : -1;

                Debug.Log($"次のウェイポイントは {TargetWaypointIdx} です (max: {WaypointList.Length}). [{is_left_dir} : {IsWaypointToLeft}]");

                return true;
            }
        }
    }
}
