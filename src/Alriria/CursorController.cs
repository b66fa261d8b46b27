/*
 * Moves an on-screen cursor inside a canvas from stick or pointer input and makes it the
 * interaction point for the scene. Update moves the cursor along the stick direction, clamps it to
 * the rectangle set by Initialize and reports nearness to an edge to the gimmick callback.
 * OnMouseMove snaps it to the pointer instead. Trigger callbacks track one focused collider and
 * swap the cursor image. The activate, cancel, menu and shoulder actions are forwarded to the
 * focused target or to the callbacks from SetCallback.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using static Cymemex.Framework.InputSystemControls;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace Alriria {
	public class CursorController : MonoBehaviour, ICursorActions, Cymemex.Utils.IPosable {

		[SerializeField, Range(0.1f, 10000f)]
		private float speed = 100f;

		[SerializeField, CustomLabel( "カーソル画像" )]
		private Image cursorImg;

		[SerializeField, CustomLabel( "タッチ可能時" )]
		private Image tappableCursorImg;

		[SerializeField, CustomLabel( "アイテム使用時画像" )]
		private Image itemGrabCursorImg;

		[SerializeField, CustomLabel( "アイテムアイコン用画像" )]
		protected Image itemIcon;

		[SerializeField]
		private GameObject lightCursor;



		private Collider2D focusTarget    = null;

		private CursorActions input;
		private Vector2      direction;
		private Rect         movableArea;
		private bool         isOperatable;
		private ICancelable  cancelInterface;
		private IGimmick     gimmickInterface;

		private bool  isUseItemMode;

		private float colliderRadius;

		private const float FORCE_MOVE_DURATION = 0.1f;

		private const float SCROLL_BEGIN_THRESHOLD = 100f;

		private Camera canvasCamera;


		private Vector2 forceMoveTarget;
		private Vector2 preMousePos;
		/// <summary>
		/// When true, OnTriggerStay2D treats an overlapping collider as newly entered. It is set on
		/// enable, on becoming operatable and after leaving the focused target.
		/// </summary>
		private bool    isRecheck;

		public System.Action NotifyRequestOpenMenu;

		private void Awake()
		{
			input = new CursorActions( new Cymemex.Framework.InputSystemControls());
			input.SetCallbacks(this);

			isOperatable = false;
			isUseItemMode = false;

			var collider = this.GetComponent<CircleCollider2D>();

			var canvas = this.GetComponentInParent<Canvas>();
			var scale = canvas.GetComponent<RectTransform>().localScale;
			canvasCamera = canvas.worldCamera;

			// Collider radius in canvas units, scaled by the smaller canvas axis; radius 20 with
			// scale (0.5, 0.6) gives 10.
			colliderRadius = collider.radius * Mathf.Min( scale.x, scale.y );

			Debug.Log( $"CursorCtrl::Awake() collderRadius = {colliderRadius} [{collider.radius} * {scale}]" );

		} // CursorController::Awake()

		private void Update() {
			var elapsed_time = Time.deltaTime;

			// Movement is in local units per second; direction (1, 0) at speed 100 with a 0.016 s
			// frame moves 1.6 units.
			var new_pos = transform.localPosition + ( Vector3 )( direction * elapsed_time * speed );

            /*
             *  移動限界到達時のスクロールチェック
             */
            Vector2 scroll_dir = Vector2.zero;

            // Within 100 units of an edge, scroll_dir points away from that edge. Near the left
            // edge x is +1 and near the right it is -1, and the same holds for bottom and top.
            if( new_pos.x < movableArea.xMin + SCROLL_BEGIN_THRESHOLD ) {
                scroll_dir.x = 1f;
            } else if( new_pos.x > movableArea.xMax - SCROLL_BEGIN_THRESHOLD ) {
                scroll_dir.x = -1f;
            }

            if( new_pos.y < movableArea.yMin + SCROLL_BEGIN_THRESHOLD ) {
                scroll_dir.y = 1f;
            }else if( new_pos.y > movableArea.yMax - SCROLL_BEGIN_THRESHOLD ) {
                scroll_dir.y = -1f;
            }

			new_pos.x = Mathf.Clamp( new_pos.x, movableArea.xMin, movableArea.xMax );
			new_pos.y = Mathf.Clamp( new_pos.y, movableArea.yMin, movableArea.yMax );

			transform.localPosition = new_pos;

			if( !scroll_dir.Equals( Vector2.zero ) ) {
                // Edge reports go out only while the input actions are enabled, so a paused or
                // non-operatable cursor sends none.
                if( input.enabled ) {
					gimmickInterface?.NotifyReachScreenEdge( scroll_dir );
				}
            }

        } // CursorController::Update()

		/// <summary>
		/// 移動限界などを初期化
		/// </summary>
		public void Initialize() {
			var scaler = GetComponentInParent< CanvasScaler >();
			var screen_size = scaler.referenceResolution * 0.5f;
			var rect = GetComponent< RectTransform >();
			// Treats the canvas as the reference resolution centered on the origin and shrinks it
			// by half the cursor size. For example, 1920x1080 with a 64x64 cursor gives x from
			// -928 to 928 and y from -508 to 508.
			movableArea = new Rect( -screen_size.x, -screen_size.y, scaler.referenceResolution.x, scaler.referenceResolution.y );
			movableArea.xMin += rect.rect.width * 0.5f;
			movableArea.xMax -= rect.rect.width * 0.5f;
			movableArea.yMin += rect.rect.height * 0.5f;
			movableArea.yMax -= rect.rect.height * 0.5f;

			isRecheck = false;

            SetEnable( false );

		} // CursorController::Initialize()

		/// <summary>
		/// コールバック先設定
		/// </summary>
		/// <param name="cancelable"></param>
		public void SetCallback( ICancelable cancelable, IGimmick i_gimmick ) {
			this.cancelInterface = cancelable;
			this.gimmickInterface = i_gimmick;
		} // CursorController::SetCallback()

		/// <summary>
		/// カーソル表示設定
		/// </summary>
		/// <param name="is_on"></param>
		public void SetEnable( bool is_on ) {

			this.gameObject.SetActive( is_on );
			if( is_on ) {
                // Lets OnTriggerStay2D focus a collider that is already overlapping when the
                // cursor is shown.
                isRecheck = true;
            }
        } // CursorController::SetEnable()

		/// <summary>
		/// モデルとのタッチ可否を設定
		/// </summary>
		/// <param name="is_on"></param>
		public void SetOperatable( bool is_on ) {
			isOperatable = is_on;
			if( isOperatable ) {
                input.Enable();
                isRecheck    = true;
            } else {
                input.Disable();
            }
		} // CursorController::SetOperatable()

		/// <summary>
		/// 通常カーソルを表示
		/// </summary>
		public void ActiveNormalCursor() {
			lightCursor.SetActive( false );
		} // CursorController::ActiveNormalCursor()

		public void ActiveLightCursor() {
			lightCursor.SetActive( true );
		} // CursorController::ActiveLightCursor()


		/// <summary>
		/// アイテムアイコン表示/非表示
		/// </summary>
		/// <param name="is_on"></param>
		public void SetActiveItemIcon( bool is_on, Sprite item_sprite = null ) {
			isUseItemMode = is_on;
			itemIcon.sprite  = item_sprite;
			itemIcon.enabled = is_on;
			itemGrabCursorImg.enabled = is_on;
			cursorImg.enabled = !is_on;
			// While the tappable image is on, it stays the only visible cursor image, even in item
			// mode.
			if( tappableCursorImg.enabled ) {
				cursorImg.enabled = false;
				itemGrabCursorImg.enabled = false;
			}
		} // CursorController::SetActiveItemIcon()

		public void ResetClickableTargets() {
			if( focusTarget != null ) {
				// Unfocuses the target and restores the plain or item-grab image according to item
				// mode. Nothing visual changes when no target is focused.
				focusTarget.GetComponentInParent<IActivatable>()?.Focus( false );
				tappableCursorImg.enabled = false;
				itemGrabCursorImg.enabled = isUseItemMode;
				cursorImg.enabled = !isUseItemMode;
			}
			focusTarget = null;
		}

		/// <summary>
		/// 指定位置まで強制移動
		/// </summary>
		/// <param name="target_pos"></param>
		public void MoveToTarget( Vector2 target_pos ) {
			transform.DOMove( target_pos, FORCE_MOVE_DURATION );
		} // CursorController::MovToTarget()

		private void OnDestroy()
		{
			input.Disable();
		}

		private void OnEnable() {
			input.Enable();
			// Enabling the object makes the cursor operatable even after an earlier
			// SetOperatable(false).
			isOperatable = true;
		}
		
		private void OnDisable()
		{
			// Disabling drops focus and leaves item mode, so a re-enabled cursor starts in the
			// plain state.
			ResetClickableTargets();
			SetActiveItemIcon(false, null);
			input.Disable();
		}


		public void Pause() {

			// Pause and Resume touch input only while operatable, so they don't override
			// SetOperatable(false).
			if( isOperatable ) {
				input.Disable();
			}
		}

		public void Resume() {
			if( isOperatable ) {
				input.Enable();
			}
		}



		public void OnMove(InputAction.CallbackContext context)
		{
			direction = context.ReadValue<Vector2>();
		}

		/// <summary>
		/// マウスの移動量取得
		/// </summary>
		/// <param name="context"></param>
		public void OnMouseMove(InputAction.CallbackContext context) {
			if( context.performed ) {
				var pre_pos     = transform.position;
				var mouse_curso = context.ReadValue< Vector2 >();

                // A repeated reading equal to the last pointer position is ignored. This lets the
                // stick move the cursor away without the unchanged pointer snapping it back.
                if( mouse_curso.Equals( preMousePos ) ) {
                    return;
                }

                var world = canvasCamera.ScreenToWorldPoint( mouse_curso );
                world.z = 0f;

				transform.position = world;

				var pos = transform.localPosition;

				// The pointer is converted to world space through the canvas camera. If the
				// resulting local position falls outside the movable area, the move is undone.
				if( pos.x < movableArea.xMin || pos.x > movableArea.xMax ||
                    pos.y < movableArea.yMin || pos.y > movableArea.yMax
                   ) {
                    transform.position = pre_pos;
                }

                preMousePos = mouse_curso;

			}
		} // CursorController::OnMouseMove()

		/// <summary>
		/// [InputSystem] タッチ操作アクション
		/// </summary>
		/// <param name="context"></param>
		public void OnActivate( InputAction.CallbackContext context ) {
			if( context.started ) {
				// Acts on the nearest IActivatable among the focused collider's parents; with no
				// focus this does nothing.
				focusTarget?.GetComponentInParent<IActivatable>()?.Activate( false );
			}
		} // CursorController::OnActivate()

		/// <summary>
		/// [InputSystem] キャンセルアクション
		/// </summary>
		/// <param name="context"></param>
		public void OnCancel( InputAction.CallbackContext context ) {
			if( context.started ) {
				if( isUseItemMode ) {
					Debug.Log( "カーソル：アイテム使用モードをキャンセル" );
					// Item mode is left before the cancel is forwarded, so the callback sees the
					// cursor back in its plain state.
					SetActiveItemIcon( false, null );
				}
				cancelInterface?.DoCancel();
			}
		} // CursorController::OnCancel()

		/// <summary>
		/// [InputSystem] メニュー表示アクション
		/// </summary>
		/// <param name="context"></param>
		public void OnOpenMenu( InputAction.CallbackContext context ) {
			if( context.started ) {
				NotifyRequestOpenMenu?.Invoke();
			}
		}

		/// <summary>
		/// [InputSystem] レバー操作アクション(←)
		/// </summary>
		/// <param name="context"></param>
		public void OnLShoulder( InputAction.CallbackContext context ) {
			if( context.started ) {
				gimmickInterface?.NotifyPushL();
			}
		}

		/// <summary>
		/// [InputSystem] レバー操作アクション(→)
		/// </summary>
		/// <param name="context"></param>
		public void OnRShoulder( InputAction.CallbackContext context ) {
			if( context.started ) {
				gimmickInterface?.NotifyPushR();
			}
		}

		/// <summary>
		/// カーソルが触れた時の当たり判定取得
		/// </summary>
		/// <param name="collision"></param>
		public void OnTriggerEnter2D( Collider2D collision ) {
			if( collision.tag.Equals( "ZoomedObject" ) || collision.tag.Equals( "Gimmick" ) ) {
                // Only colliders tagged ZoomedObject or Gimmick can take focus. The previous
                // target is unfocused when a different one takes over, so one target holds focus
                // at a time.
                if( focusTarget != null && collision != focusTarget ) {
                    focusTarget.GetComponentInParent<IActivatable>()?.Focus( false );
                }
				focusTarget = collision;
				focusTarget.GetComponentInParent<IActivatable>()?.Focus( true );
				itemGrabCursorImg.enabled = false;
				cursorImg.enabled = false;
				tappableCursorImg.enabled = true;
                // Ends rechecking so OnTriggerStay2D stops re-focusing every frame.
                isRecheck = false;
            }
		} // CursorController::OnTriggerEnter2D()

        public void OnTriggerStay2D( Collider2D collision ) {
            if( isRecheck ) {
                OnTriggerEnter2D( collision );
            }
        }


        /// <summary>
        /// カーソルが離れた時の当たり判定取得
        /// </summary>
        /// <param name="collision"></param>
        public void OnTriggerExit2D( Collider2D collision ) {
			// Leaving an unfocused collider changes nothing. Leaving the focused one clears it and
			// turns rechecking on, so another overlapping collider can take focus.
			if( collision == focusTarget ) {
				ResetClickableTargets();
                isRecheck = true;
            }

		} // CursorController::OnTriggerExit2D()
	} // class CursorController
} // namespace
