/*
 * Owns the player characters, NPCs and the single enemy on a search map, and coordinates them with
 * the search manager and the framework core that draws the footer and plays sound. Controllers are
 * created once from prefabs and then only switched on and off, and they report player actions back
 * through the notification delegates bound in CreateCharacter. Map changes, hiding, enemy
 * appearance, detection and give-up each run as Pre/Proc/Post steps: the early step blocks input
 * or enemy hits, and a later step restores them, so callers must run every step in order. Most
 * methods act on whichever character currentPlayingChara selects. That means a playable character
 * must exist before they are called, because looking up the NONE key throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace Alriria
{
	public class SearchCharaManager : Cymemex.Utils.IPosable, IPlayerStatusGetter
	{
		/// <summary>
		/// Receives requests this class cannot handle itself, such as camera focus, menus, dialogs,
		/// hide and game-over flows, and the appear, detect and give-up sequences.
		/// </summary>
		private ISearchManager					iSearchManager				= null;
		/// <summary>
		/// Parent transform under which CreateCharacter instantiates every prefab.
		/// </summary>
		private Transform						objectParent				= null;
		/// <summary>
		/// Playable characters keyed by actor; entries are reused and deactivated, never removed,
		/// so an actor that comes back keeps its controller.
		/// </summary>
		private Dictionary<GameDefine.ACTOR, SearchCharaController>		charaList			= null;
		private Dictionary<GameDefine.ACTOR, NPCCharacterController>	npcList				= null;
		private GameDefine.ACTOR				currentPlayingChara			= 0;
		/// <summary>
		/// Actors the player may switch between, without duplicates because every add checks
		/// Contains first; the list order is the cycle order OnNotifyChangeChara uses.
		/// </summary>
		private List<GameDefine.ACTOR>			playableCharaList			= null;
		/// <summary>
		/// At most one enemy; null until InstantiateEnemy or LoadEnemyFromSave creates it, which is
		/// why most enemy calls use the null-conditional operator.
		/// </summary>
		private EnemyCharaController			enemy						= null;


		/// <summary>
		/// Reads the current character's run-away state; throws KeyNotFoundException while no
		/// playable character has been set.
		/// </summary>
		public bool		IsRunAwayMode	=> charaList[ this.currentPlayingChara ].CheckNowRunAway();


		public SearchCharaManager( ISearchManager i_search_manager, Transform object_parent )
		{
			this.iSearchManager		= i_search_manager;
			this.objectParent		= object_parent;
			this.charaList			= new Dictionary<GameDefine.ACTOR, SearchCharaController>();
			this.playableCharaList  = new List<GameDefine.ACTOR>();
			this.npcList			= new Dictionary<GameDefine.ACTOR, NPCCharacterController>();
			this.currentPlayingChara			= GameDefine.ACTOR.NONE;
			this.enemy				= null;
		}

		/// <summary>
		/// Picks the footer by precedence: run-away first, otherwise MULTI when more than one actor
		/// is playable, otherwise SINGLE. For example, two playable actors while not running away
		/// give SEARCH_MAIN_MULTI.
		/// </summary>
		public void ShowFooter(){
			AppDefine.FOOTER_TYPE type;
			if( this.charaList[this.currentPlayingChara].CheckNowRunAway() ){
				type = AppDefine.FOOTER_TYPE.SEARCH_MAIN_RUNAWAY;
			}else if( this.playableCharaList.Count > 1 ){
				type = AppDefine.FOOTER_TYPE.SEARCH_MAIN_MULTI;
			}else{
				type = AppDefine.FOOTER_TYPE.SEARCH_MAIN_SINGLE;
			}
			Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.ShowFooter( type );
		}		

		/// <summary>
		/// マップ, キャラクター情報を出力する.
		/// </summary>
		/// <param name="save_data"></param>
		public void	CollectSearchCharaDataForSave( ref SearchMapInfo save_data )
		{
			save_data.OperatingTarget = this.currentPlayingChara;
			// The list is copied so later joins or removals do not change data already collected
			// for the save.
			save_data.playableCharaList = new List<GameDefine.ACTOR>( this.playableCharaList );
			save_data.playerCharaInfo = this.charaList[ this.currentPlayingChara ].GetInfoForSaveData();
			// Enemy info is null when no enemy exists.
			save_data.enemyCharaInfo = this.enemy?.GetInfoForSaveData();
		}

		/// <summary>
		/// キャラクターの生成と座標の復元
		/// </summary>
		/// <param name="save_data"></param>
		public Transform LoadCharacterFromSave( SearchMapInfo save_data, Vector2 initial_pos )
		{
			var player_info = save_data.playerCharaInfo;
			// initial_pos is a value copy whose incoming coordinates are replaced by the saved
			// ones, so the argument's own x and y are never used.
			initial_pos.x = player_info.PosX;
			initial_pos.y = player_info.PosY;
			Debug.Log( string.Format( "SearchCharaManager::LoadCharacterAndEnemyFromSave() キャラ表示座標 => {0}", initial_pos ) );
			// Passing is_playable true makes the saved operating target current, which the light
			// restore on the next line depends on.
			var result = InstantiateCharacter( save_data.OperatingTarget, true, player_info.Direction, initial_pos );
			Debug.Log( string.Format( "SearchCharaManager::LoadCharacterAndEnemyFromSave() 操作キャラ生成 => {0}", save_data.OperatingTarget ) );

			this.charaList[ this.currentPlayingChara ].SetLightActivation( player_info.IsLightOn, true );
			Debug.Log( string.Format( "SearchCharaManager::LoadCharacterAndEnemyFromSave() キャラライト点灯状態変更 => {0}", player_info.IsLightOn ) );

			// Merges saved playable actors after the operating target, which InstantiateCharacter
			// has already added, so the list order can differ from the saved order.
			foreach( var actor in save_data.playableCharaList ){
				if( !this.playableCharaList.Contains( actor ) ){
					this.playableCharaList.Add( actor );
					Debug.Log( string.Format( "SearchCharaManager::LoadCharacterAndEnemyFromSave() 操作可能キャラ登録 => {0}", actor ) );
				}
			}

			return result;
		}

		public void	LoadEnemyFromSave( SearchMapInfo save_data, IMapInfomation map_info )
		{
			var enemy_info = save_data.enemyCharaInfo;
			// No enemy is created when the saved actor is the enum's zero value or the app reports
			// that enemies cannot pop.
			if( (enemy_info.Actor == 0) || !Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.App.CanEnemyPop() ){
				return;
			}
			// Spawns at the origin as operatable, which skips the fade; the saved position is
			// applied below instead.
			this.InstantiateEnemy( enemy_info.Actor, enemy_info.Direction, Vector2.zero, null, map_info.GetMapName(), true );
			// The handlers are assigned here as well, so they are bound even when InstantiateEnemy
			// reused an existing enemy of the same actor.
			this.enemy.RegistPlayerStatusGetter( this );
			this.enemy.NotifyPlayerTouchAppearTrigger	= OnNotifyPlayerTouchAppearTrigger;
			this.enemy.NotifyPlayerDetect				= OnNotifyPlayerDetect;
			this.enemy.NotifyAttackHit					= OnNotifyAttackHit;
			this.enemy.NotifyGotoPlayerStayedMap		= OnNotifyGotoPlayerStayedMap;
			this.enemy.NotifyGiveUpSeekPlayer			= OnNotifyGiveUpSeekPlayer;
			this.enemy.SetAmbushPointIdx				( enemy_info.AmBushPointIdx );
			// Runs after InstantiateEnemy has set crazy mode from IsBeyondChapter, so the saved
			// flag wins.
			this.enemy.SetCrazyMode						( enemy_info.IsCrayMode );
			this.enemy.SetInitialPosition				( new Vector2( enemy_info.PosX, enemy_info.PosY ) );
			this.enemy.SetMapInfoOfPlayerStay			( map_info, Vector2.zero, false );
			Debug.Log( string.Format( "ApplyMapAndCharacter: 敵キャラクター生成 => {0}, {1}", Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.App.gameDataModel.GetEnemyAmbushingMapName( enemy_info.AmBushPointIdx ), enemy_info.Actor ) );
		}


		/// <summary>
		/// Reuses or creates the controller, then poses it. A playable actor becomes current, and
		/// the previous current character loses input, collision and front-most drawing. Returns
		/// the camera focus point of the current playable character, not of the actor passed in
		/// when that actor is not playable.
		/// </summary>
		public Transform InstantiateCharacter( GameDefine.ACTOR actor, bool is_playable, GameDefine.SEARCH_CHARA_DIRECTION direction, Vector2 position, string pose_name = null )
		{
			SearchCharaController temp = null;
			if( charaList.TryGetValue( actor, out temp ) ){
				temp.SetActive( true );
			}else{
				temp = CreateCharacter<SearchCharaController>( actor );
				charaList.Add( actor, temp );
			}
			temp.SetInitialPosition( position );
			// Without a pose name the motion follows the direction; with one, motion, vertical
			// offset and render layer come from the pose data.
			if( string.IsNullOrEmpty( pose_name ) ){
				temp.ChangeMotionStateByDirection( direction );
			}else{
				var pose_data = Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.App.gameDataModel.GetSearchCharaPoseData( pose_name );
				temp.ChangeMotion( pose_data.state, pose_data.layer, pose_data.animationName, pose_data.blendTime );
				temp.SetOffsetY( pose_data.offsetY );
				temp.gameObject.layer = LayerMask.NameToLayer( ( pose_data.isBgObj )? "MainGame - BgCharacter" : "MainGame - Character" );
			}
			// Faces left only for LEFT, whereas NPCs and the enemy face left for any direction
			// other than RIGHT.
			temp.SetDirection( direction == GameDefine.SEARCH_CHARA_DIRECTION.LEFT );
			if( is_playable ){
				// False on the first call, because currentPlayingChara is still NONE, so there is
				// nothing to switch off.
				if( this.charaList.ContainsKey( this.currentPlayingChara ) ){
					var last = this.charaList[ this.currentPlayingChara ];
					last.SetOperatable( false );
					last.SetCollidable( false );
					last.ChangeFrontMost( false );
				}

				// When actor is already current, last and current are the same controller: it is
				// switched off above and then back on here, so this order must stay.
				this.currentPlayingChara = actor;
				var current = this.charaList[ this.currentPlayingChara ];
				current.SetOperatable( true );
				current.SetCollidable( true );
				current.ChangeFrontMost( true );
				if( !this.playableCharaList.Contains( this.currentPlayingChara ) ){
					this.playableCharaList.Add( this.currentPlayingChara );
				}
			}else{
				temp.SetOperatable( false );
				temp.SetCollidable( false );
				temp.ChangeFrontMost( false );
			}
			temp.StartFade( true );
			// Throws when a non-playable actor is created before any playable one exists.
			return this.charaList[ this.currentPlayingChara ].CameraFocusPoint;
		}

		public void	InstantiateNPC( GameDefine.ACTOR actor, GameDefine.SEARCH_CHARA_DIRECTION direction, Vector2 position, string pose_name )
		{
			NPCCharacterController temp = null;
			if( this.npcList.TryGetValue( actor, out temp ) ){
				temp.SetActive( true );
			}else{
				temp = CreateCharacter<NPCCharacterController>( actor );
				this.npcList.Add( actor, temp );
			}
			temp.SetInitialPosition( position );

			if( string.IsNullOrEmpty( pose_name ) ){
				temp.ChangeMotionStateByDirection( direction );
			}else{
				var pose_data = Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.App.gameDataModel.GetSearchCharaPoseData( pose_name );
				temp.ChangeMotion( pose_data.state, pose_data.layer, pose_data.animationName, pose_data.blendTime );
			}

			// Any direction other than RIGHT, LEFT included, faces left.
			temp.SetDirection( direction != GameDefine.SEARCH_CHARA_DIRECTION.RIGHT );

			temp.StartFade( true );
		}

		public void	InstantiateEnemy( GameDefine.ACTOR actor, GameDefine.SEARCH_CHARA_DIRECTION direction, Vector2 position, string pose_name, string appear_map_name, bool is_operatable )
		{
			// A different actor replaces the enemy with a new controller and binds its handlers;
			// the same actor only reactivates the existing one.
			if( this.enemy == null || this.enemy.Actor != actor ){
				this.enemy = CreateCharacter<EnemyCharaController>( actor );
				this.enemy.RegistPlayerStatusGetter( this );
				this.enemy.NotifyPlayerTouchAppearTrigger	= OnNotifyPlayerTouchAppearTrigger;
				this.enemy.NotifyPlayerDetect				= OnNotifyPlayerDetect;
				this.enemy.NotifyAttackHit					= OnNotifyAttackHit;
				this.enemy.NotifyGotoPlayerStayedMap		= OnNotifyGotoPlayerStayedMap;
				this.enemy.NotifyGiveUpSeekPlayer			= OnNotifyGiveUpSeekPlayer;
			}else{
				this.enemy.SetActive( true );
			}

			this.enemy.SetInitialPosition( position );
			if( string.IsNullOrEmpty( pose_name ) ){
				this.enemy.ChangeMotionStateByDirection( direction );
			}else{
				var pose_data = Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.App.gameDataModel.GetSearchCharaPoseData( pose_name );
				this.enemy.ChangeMotion( pose_data.state, pose_data.layer, pose_data.animationName, pose_data.blendTime );
			}

			this.enemy.SetDirection( direction != GameDefine.SEARCH_CHARA_DIRECTION.RIGHT );
			this.enemy.SetAppearMapName( appear_map_name );
			this.enemy.SetOperatable( is_operatable );
			// Crazy mode is recomputed on every call from the chapter state.
			this.enemy.SetCrazyMode( Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.App.IsBeyondChapter() );

			// Only a non-operatable enemy fades in; an operatable one appears at once.
			if( !is_operatable ){
				this.enemy.StartFade( true );
			}
		}

		/// <summary>
		/// Hands control from the current character to new_chara at the same position and facing,
		/// carrying over the light state and any waypoint progress. Callers in this class skip the
		/// call when new_chara is already current.
		/// </summary>
		public Transform ChangeChara( GameDefine.ACTOR new_chara )
		{
			Debug.Log( string.Format( "<color=green>キャラ交代開始: {0} => {1}</color>", this.currentPlayingChara, new_chara ) );
			// State is read before InstantiateCharacter, because that call switches
			// currentPlayingChara to new_chara.
			var last_chara_ctrl		 = this.charaList[ this.currentPlayingChara ];
			bool last_light			 = last_chara_ctrl.IsLightOn;
			GameDefine.SEARCH_CHARA_DIRECTION last_direction	= last_chara_ctrl.Direction;

			last_chara_ctrl.SetOperatable			( false );

			Vector2 last_position1 = last_chara_ctrl.GetCurrentPosition();
			bool is_wp_mode = last_chara_ctrl.IsWaypointMode;
			Vector2[] wp_list = null;
			int wp_idx = -1;
			int sort_ord = 0;
			bool is_wp_dir_left = true;

			if( is_wp_mode ){
				wp_list = last_chara_ctrl.GetWaypointList();
				wp_idx = last_chara_ctrl.GetWaypointIdx();
				sort_ord = last_chara_ctrl.GetSortingOrder();
				is_wp_dir_left = last_chara_ctrl.IsWaypointDirLeft();
			}
			// Spawns the new character in a fixed pose name.
			var result = InstantiateCharacter( new_chara, true, last_direction, last_position1, "横：待機" );
			// 前のキャラを非アクティブにする
			last_chara_ctrl.SetActive( false );

			// Now resolves to the new character.
			var curr_chara_ctrl = this.charaList[ this.currentPlayingChara ];
			curr_chara_ctrl.PlayTakeTurnsVoice();
			// 前のキャラのウェイポイントモードを新しいキャラに引き継ぐ
			if( is_wp_mode ){
				curr_chara_ctrl.SetWaypointData( wp_list, is_wp_dir_left, wp_idx, sort_ord );
			}else{
				// With no waypoint state to inherit, a reused controller that is still in waypoint
				// mode is forced out of it.
				if( curr_chara_ctrl.IsWaypointMode )
					curr_chara_ctrl.ForceFinishWaypointMode();
			}

			curr_chara_ctrl.SetLightActivation( last_light, true );
			// The enemy keeps chasing whoever is now being controlled.
			this.enemy?.SetChaseTarget( curr_chara_ctrl.transform );

			return result;
		}

		/// <summary>
		/// The callback always runs exactly once: at once when the actor is unknown or already
		/// inactive, otherwise after the fade-out. The current character is not changed even when
		/// it is the actor deactivated.
		/// </summary>
		public void DeactivateCharacter( GameDefine.ACTOR actor, System.Action complete_callback )
		{
			Debug.Log( string.Format( "キャラクター非アクティブ化: [{0}]", actor ) );
			var target = GetTargetCharacterController( actor );
			if( target == null || !target.gameObject.activeInHierarchy ){
				complete_callback?.Invoke();
				return;
			}

			target.SetOperatable( false );
			target.SetCollidable( false );
			target.StartFade( false, () => {
					target.ResetBodyInteractableTarget();
					target.SetActive( false );
					complete_callback?.Invoke();
				} );
		}

		/// <summary>
		/// Only playable characters other than the current one are hidden; NPCs and the enemy are
		/// left as they are.
		/// </summary>
		public void DeactivateNonPlayerCharacter()
		{
			Debug.Log( "非操作キャラクター非アクティブ化" );
			foreach( var kvp in this.charaList ){
				if( kvp.Key != this.currentPlayingChara && kvp.Value.gameObject.activeInHierarchy ){
					kvp.Value.SetActive( false );
				}
			}
		}

		/// <summary>
		/// The callback runs at once when there is nothing active to move; otherwise it is handed
		/// to ForceMove.
		/// </summary>
		public void ForceMoveCharacter( GameDefine.ACTOR actor, float pos_x, string motion_name, float duration, System.Action complete_callback )
		{
			var target = GetTargetCharacterController( actor );
			if( target == null || !target.gameObject.activeInHierarchy ){
				complete_callback?.Invoke();
				return;
			}

			target.ForceMove( motion_name, pos_x, duration, complete_callback );
		}

		public void	ActionCharacter( GameDefine.ACTOR actor, string pose_name, GameDefine.SEARCH_CHARA_DIRECTION direction )
		{
			var target = GetTargetCharacterController( actor );
			if( target == null ){
				return;
			}
			// The light state is read before the pose change and applied again afterwards.
			var is_light = target.IsLightOn;
			var pose_data = Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.App.gameDataModel.GetSearchCharaPoseData( pose_name );
			target.ChangeMotion				( pose_data.state, pose_data.layer, pose_data.animationName, pose_data.blendTime );
			target.SetOffsetY				( pose_data.offsetY );
			target.SetDirection				( direction == GameDefine.SEARCH_CHARA_DIRECTION.LEFT );
			target.SetLightActivation		( is_light, false );
		}

		public void	ChangeCharacterFacial( GameDefine.ACTOR actor, string eye_pose_name, string lip_pose_name )
		{
			var target = GetTargetCharacterController( actor );
			if( target == null ){
				return;
			}
			target.ChangeEye	( eye_pose_name );
			target.ChangeLip	( lip_pose_name );
		}

		public void	ChangeCharactersLight( GameDefine.ACTOR actor, bool is_on, float angle )
		{
			var target = GetTargetCharacterController( actor );
			if( target == null ){
				return;
			}
			target.SetLightActivation( is_on, false );
			if( is_on ){
				// The angle is applied only when the light is being turned on.
				target.ChangeLightAngleByScript( angle );
			}
		}

		public void	SetCharaRunAwayMode( bool is_on )
		{
			this.charaList[ this.currentPlayingChara ].SetRunAwayMode( is_on );
		}

		/// <summary>
		/// Joining adds the actor and can switch to it at once, refocusing the camera. Leaving
		/// removes it from the cycle but does not change who is current, even when that is the
		/// actor removed.
		/// </summary>
		public void JoinSearchChara( GameDefine.ACTOR actor, bool is_join, bool is_immediate_playable )
		{
			if( is_join ){
				if( !this.playableCharaList.Contains( actor ) ){
					this.playableCharaList.Add( actor );
				}
				if( is_immediate_playable && this.currentPlayingChara != actor ){
					this.iSearchManager.FocusTarget( this.ChangeChara( actor ), true );
				}
			}else{
				if( this.playableCharaList.Contains( actor ) ){
					this.playableCharaList.Remove( actor );
				}
			}
		}

		public void	ChangeEnemyAction( GameDefine.ENEMY_ACTION_MODE action_mode, IMapInfomation map_info )
		{
			// With no enemy these calls do nothing, and the argument on the next line is not
			// evaluated either.
			this.enemy?.UpdatePlayerStayMapInfo( map_info );
			this.enemy?.SetChaseTarget( this.charaList[ this.currentPlayingChara ].transform );

			// Unlisted modes only update map info and the chase target.
			switch( action_mode ){
				case GameDefine.ENEMY_ACTION_MODE.AMBUSH:
					this.enemy?.StartAmbush( true );
					break;
				case GameDefine.ENEMY_ACTION_MODE.LOOKINTO:
					this.enemy?.StartLookInto();
					break;
				case GameDefine.ENEMY_ACTION_MODE.CHASE:
					this.enemy?.StartChase();
					break;
				case GameDefine.ENEMY_ACTION_MODE.DROPHEAD:
					this.enemy?.StartDropHead();
					break;
                case GameDefine.ENEMY_ACTION_MODE.PARTROL:
					this.enemy?.StartPatrol();
                    break;
			}
		}

		public bool IsCurrentOperatingChara( GameDefine.ACTOR actor )
		{
			return actor == this.currentPlayingChara;
		}

		public void	ChangeCharacterOperatable( bool is_on )
		{
			this.charaList[ this.currentPlayingChara ].SetOperatable( is_on );
		}

		public void	ChangeCharacterCollidable( bool is_on )
		{
			this.charaList[ this.currentPlayingChara ].SetCollidable( is_on );
		}

		public void ChangeEnemyOperatable( bool is_on )
		{
			this.enemy?.SetOperatable( is_on );
		}

		public void	RequestChangeEnemyVisible( bool is_visible )
		{
			this.enemy?.SetVisible( is_visible );
		}

		public void ShowOffUsedItemMark()
		{
			this.charaList[ this.currentPlayingChara ].DisableUseItemMark();
		}

		public Vector2 GetTargetCharacterPosition( GameDefine.ACTOR actor )
		{
			var target = GetTargetCharacterController( actor );
			return (target == null) ? Vector2.zero : target.GetCurrentPosition();
		}

		public Vector2 GetTargetCharacterFocusPoint( GameDefine.ACTOR actor )
		{
			var target = GetTargetCharacterController( actor );
			// The Vector3 zero converts implicitly to the Vector2 return type.
			return (target == null) ? Vector3.zero : target.CameraFocusPoint.position;
		}

		/// <summary>
		/// Lookup order is enemy, NPCs, the PLAYER alias for the current character, then playable
		/// characters by actor. For example, an actor present both as an NPC and in charaList
		/// resolves to the NPC.
		/// </summary>
		private BaseSearchCharaController GetTargetCharacterController( GameDefine.ACTOR actor )
		{
			if( this.enemy != null ){
				if( this.enemy.Actor.Equals( actor ) ){
					return this.enemy;
				}
			}

			if( this.npcList.ContainsKey( actor ) ){
				return this.npcList[ actor ];
			}

			if( actor.Equals( GameDefine.ACTOR.PLAYER ) ){
				return this.charaList[ this.currentPlayingChara ];
			}

			if( this.charaList.ContainsKey( actor ) ){
				return this.charaList[ actor ];
			}
            return null;
		}

		/// <summary>
		/// Step one of a map change. It blocks input, collision and enemy hits and starts the
		/// walk-out, and the callback runs when that motion ends.
		/// </summary>
		public void PreProcForChangeMap( SearchPointController.DestinationAreaData destination_map, System.Action complete_callback )
		{
			var temp			= charaList[ currentPlayingChara ];
			temp.SetOperatable			( false );
			temp.SetCollidable			( false );
			this.enemy?.SetAttackHitable		( false );
			temp.SetDirection	( false );
			temp.StartOutgoingMove	( destination_map.IsGoToBack, destination_map.isKeepSideMotion, complete_callback );
		}

		/// <summary>
		/// Step two places the character at the new map's entry point and starts the walk-in.
		/// </summary>
		public void ProcForChangeMap( Vector2 new_chara_position, bool is_left_dir, System.Action complete_callback )
		{
			var temp			= charaList[ currentPlayingChara ];
			temp.ResetBodyInteractableTarget();
			temp.SetInitialPosition( new_chara_position );
			temp.SetDirection( is_left_dir );
			temp.StartIncomingMove( is_left_dir, complete_callback );
		}

		/// <summary>
		/// Step three tells the enemy where the player is. On a map the enemy cannot chase, a
		/// run-away state ends and the BGM is stopped with argument 1.
		/// </summary>
		public void PostProcForChangeMap( IMapInfomation player_stay_map_info, Vector2 player_appear_pos )
		{
			Debug.Log( "<color=green>プレイヤーマップ移動：事後処理</color>" );
			var can_chase_map = Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.App.gameDataModel.IsChasableMap( player_stay_map_info.GetMapName() );
			this.enemy?.SetMapInfoOfPlayerStay( player_stay_map_info, player_appear_pos, can_chase_map );
			// Re-enables the enemy hits that PreProcForChangeMap disabled.
			this.enemy?.SetAttackHitable( true );
			var curr_chara = this.charaList[ this.currentPlayingChara ];
			if( !can_chase_map ){
                if( curr_chara.CheckNowRunAway() ){
                    curr_chara.SetRunAwayMode( false );
                	Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.Sound.StopBgm( 1f );    
                }
			}
		}

		/// <summary>
		/// Final step: input and collision return only here, after PostProcForChangeMap, and the
		/// footer is redrawn.
		/// </summary>
		public void FinishProcForChangeMap()
		{
			var temp = charaList[ currentPlayingChara ];
			temp.SetOperatable	( true );
			temp.SetCollidable	( true );
			ShowFooter();
		}

		/// <summary>
		/// Coroutine that warns after a map change when the enemy is on the same map. It skips the
		/// warning while running away, and holds input until the light blink reports completion.
		/// </summary>
		public IEnumerator CautionEnemySameMap()
		{
			Debug.Log( "<color=yellow>!! プレイヤーがマップ移動</color>" );
			if( this.enemy == null || this.IsRunAwayMode || !this.enemy.IsStaySameMap ){
				yield break;
			}

			var playing_chara = this.charaList[ this.currentPlayingChara ];
			playing_chara.SetOperatable( false );
			this.enemy.PlayCautionSound();
			bool is_finish_blink_light = false;
			playing_chara.BlinkLight( () => {
					is_finish_blink_light= true;
				} );
			yield return new WaitUntil( () => { return is_finish_blink_light; } );
			playing_chara.SetOperatable( true );
		}

		/// <summary>
		/// First hide step toward the back: it hides the footer, blocks input and enemy hits, and
		/// lets an enemy that may pop prepare to search. Enemy hits come back only in
		/// ProcPlayerFinishHide.
		/// </summary>
		public void PreProcHideToBack( System.Action complete_callback )
		{
			var temp = charaList[ currentPlayingChara ];
			Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.HideFooter();
			temp.SetOperatable( false );
			this.enemy?.SetAttackHitable( false );
			if( this.enemy != null && Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.App.CanEnemyPop() ){
				this.enemy.ReadyToSearch();
			}
			temp.StartPreHiding( true, complete_callback );
		}

		public Transform ProcHideToBack( System.Action complete_callback )
		{
			var temp = charaList[ currentPlayingChara ];
			// The light is switched off as hiding starts; the returned focus point lets the caller
			// move the camera.
			temp.StartHiding( true, complete_callback );
			temp.SetLightActivation( false, false );
			return temp.CameraFocusPoint;
		}

		public void PostProcHideToBack()
		{
			var temp = charaList[ currentPlayingChara ];
			temp.ResetBodyInteractableTarget();
			// While running away, input and the hiding footer stay off.
			if( !temp.CheckNowRunAway() ){
				Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.ShowFooter( AppDefine.FOOTER_TYPE.SEARCH_HIDING );
				temp.SetOperatable( true );
			}
		}

		/// <summary>
		/// Same as PreProcHideToBack, but it starts the pre-hiding motion toward the front.
		/// </summary>
		public void PreProcHideToFront( System.Action complete_callback )
		{
			var temp = charaList[ currentPlayingChara ];
			Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.HideFooter();
			temp.SetOperatable( false );
			this.enemy?.SetAttackHitable( false );
			if( this.enemy != null && Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.App.CanEnemyPop() ){
				this.enemy.ReadyToSearch();
			}
			temp.StartPreHiding( false, complete_callback );
		}

		public Transform ProcHideToFront( System.Action complete_callback )
		{
			var temp = charaList[ currentPlayingChara ];
			temp.StartHiding( false, complete_callback );
			temp.SetLightActivation( false, false );
			return temp.CameraFocusPoint;
		}

		public void PostProcHideToFront()
		{
			var temp = charaList[ currentPlayingChara ];
			temp.ResetBodyInteractableTarget();
			if( !temp.CheckNowRunAway() ){
				Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.ShowFooter( AppDefine.FOOTER_TYPE.SEARCH_HIDING );
				temp.SetOperatable( true );
			}
		}

		/// <summary>
		/// Starts leaving a hiding place. Input is not restored anywhere in the cancel steps, and
		/// collision is restored in PostCancelHide.
		/// </summary>
		public Transform PreProcCancelHide( bool from_back, System.Action complete_callback )
		{			
			Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.HideFooter();
			var temp = charaList[ currentPlayingChara ];
			temp.StartPreCancelHide( from_back, complete_callback );
			return temp.CameraFocusPoint;
		}

		public void ProcCancelHide( bool from_back, System.Action complete_callback )
		{
			charaList[ currentPlayingChara ].StartCancelHide( from_back, complete_callback );
		}

		public Transform PostCancelHide( )
		{
			var temp = charaList[ currentPlayingChara ];
			// The light is turned on regardless of its state before hiding.
			temp.SetLightActivation( true, true );
			temp.SetCollidable( true );
			return temp.CameraFocusPoint;
		}

		/// <summary>
		/// Ends hiding by redrawing the footer and re-enabling the enemy hits turned off when
		/// hiding began.
		/// </summary>
		public void ProcPlayerFinishHide()
		{
			ShowFooter();
			this.enemy?.SetAttackHitable( true );
		}

		/// <summary>
		/// The enemy-appear steps dereference enemy directly, so an enemy must exist before they
		/// are called.
		/// </summary>
		public Vector2 PreProcEnemyAppear()
		{
			enemy.SetChaseTarget(charaList[currentPlayingChara].transform);

			return enemy.CameraFocusPoint.position;
		}

		public void ProcEnemyAppear( System.Action complete_callback )
		{
			enemy.StartAppear( complete_callback );
		}

		public Vector2 PostProcEnemyAppear()
		{
			var temp = charaList[ currentPlayingChara ];
			// Appearance always puts the player in run-away mode; a player who is hiding sends the
			// enemy straight into search mode.
			temp.SetRunAwayMode( true );
			this.enemy.StartChase();
			Debug.Log( string.Format( "敵キャラ出現：後処理：キャラ逃走中？={0}, キャラ隠れ中？= {1}", temp.CheckNowRunAway(), temp.CheckNowHiding() ) );
			if( temp.CheckNowHiding() ){
				Debug.Log( "敵キャラ出現：後処理：キャラが隠れているので捜索モードへ" );
				this.enemy.ReadyToSearch();
			}

			return temp.CameraFocusPoint.position;
		}

		public Vector2 PreProcDetectPlayer()
		{
			enemy.SetChaseTarget(charaList[currentPlayingChara].transform);
			enemy.StartPreDetection();

			// Run-away mode and its footer are set before the detection animation plays.
			charaList[ currentPlayingChara ].SetRunAwayMode( true );			
			Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.ChangeFooter( AppDefine.FOOTER_TYPE.SEARCH_MAIN_RUNAWAY );

			return enemy.CameraFocusPoint.position;
		}

		public void ProcDetectPlayer( System.Action complete_callback )
		{
			enemy.StartDetection	( complete_callback );
		}

		public Vector2 PostProcDetectPlayer()
		{
			enemy.StartChase();
			var playing_chara = charaList[ currentPlayingChara ];
			Debug.Log( string.Format( "プレイヤー状態：逃げ = {0}, 隠れ = {1}", playing_chara.CheckNowRunAway(), playing_chara.CheckNowHiding() ) );
			// Search mode is entered only when the player is both running away and hiding.
			if( playing_chara.CheckNowRunAway() && playing_chara.CheckNowHiding() ){
				enemy.ReadyToSearch();
			}
			return playing_chara.CameraFocusPoint.position;
		}

		public void ProcGiveUpSeekPlayer()
		{
			enemy.GotoNextMap();
		}

		/// <summary>
		/// Ends the chase: run-away is cleared and input returns, and the hiding footer is shown
		/// instead of the normal footer when the player is still hidden.
		/// </summary>
		public void PostProcGiveUpSeekPlayer()
		{
			var temp = charaList[ currentPlayingChara ];
			temp.SetRunAwayMode( false );
			temp.SetOperatable( true );
			if( temp.CheckNowHiding() ){
				Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.ShowFooter( AppDefine.FOOTER_TYPE.SEARCH_HIDING );
			}else{
				ShowFooter();
			}			
		}
		/// <summary>
		/// Pauses playable characters and the enemy; NPC controllers are not paused here.
		/// </summary>
		public void Pause()
		{
			foreach( var kvp in charaList ){
				kvp.Value.Pause();
			}
			this.enemy?.Pause();
		}

		public void Resume()
		{
			foreach( var kvp in charaList ){
				kvp.Value.Resume();
			}
			this.enemy?.Resume();
		}

		/// <summary>
		/// These checks forward to the current character, and the enemy reaches them through the
		/// RegistPlayerStatusGetter registration.
		/// </summary>
		public bool CheckNowHiding()
		{
			return charaList[ currentPlayingChara ].CheckNowHiding();
		}

		public bool CheckNowRunAway()
		{
			return charaList[ currentPlayingChara ].CheckNowRunAway();
		}

		public bool CheckOperatable()
		{
			return charaList[ currentPlayingChara ].CheckOperatable();
		}

		/// <summary>
		/// Cycles to the next playable actor. With [A, B, C] and C current, idx 2 gives (2 + 1) % 3
		/// = 0, so A. With one actor, idx 0 gives new_idx 0 and the call returns without a switch.
		/// </summary>
		private void OnNotifyChangeChara()
		{
			int idx = playableCharaList.FindIndex( x => x == currentPlayingChara );
			int new_idx = ( idx + 1 ) % playableCharaList.Count;

			if( new_idx == idx ){
				return;
			}
			iSearchManager.FocusTarget( ChangeChara( playableCharaList[ new_idx ] ), false );
		}

		private void OnNotifyOpenMenu()
		{
			// Blocks input while the open motion, the menu and the close motion run in turn
			// through nested callbacks. Only the last callback restores the footer, input,
			// collision and the light state read before the menu opened.
			var target_chara = charaList[ currentPlayingChara ];
			target_chara.SetOperatable( false );
			target_chara.SetCollidable( false );
			var is_light_on = target_chara.IsLightOn;
			target_chara.GetMenuPosition();
			target_chara.StartOpenInventoryMotion( () => {
					iSearchManager.OpenMenu(target_chara.GetMenuPosition(), () => {
							target_chara.StartCloseInventoryMotion( Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.App.IsUseItem, () => {
									ShowFooter();
									target_chara.SetOperatable( true );
									target_chara.SetCollidable( true );
									target_chara.SetLightActivation( is_light_on, true );
								} );
						} );
				} );
		}

		private void OnNotifyRequestReturnToTitle()
		{
			// The enemy is stopped while the dialog is open, and the callback resumes both the
			// enemy and player input.
			this.enemy?.SetOperatable( false );
			this.enemy?.Pause();
			var target_chara = charaList[ currentPlayingChara ];
			target_chara.SetOperatable( false );
			iSearchManager.OpenReturnToTitleDialog( () => {
					target_chara.SetOperatable( true );
					this.enemy?.Resume();
					this.enemy?.SetOperatable( true );
				} );
		}

		private void OnNotifyPlayerTouchAppearTrigger()
		{
			Debug.Log( "敵キャラの出現トリガーにプレイヤーが侵入しました." );
			this.iSearchManager.StartAppearProc();
		}

		private void OnNotifyPlayerDetect()
		{
			var temp = charaList[ currentPlayingChara ];
			// Detection counts only while the light is on or the character is moving.
			if( temp.IsLightOn || temp.IsMoving ){
				this.iSearchManager.StartDetectPlayerProc();
			}
		}

		private void OnNotifyAttackHit()
		{
			Debug.Log( "敵キャラの攻撃がプレイヤーに命中しました." );
			// Game over starts at once; the enemy is paused only later, from the sound-effect
			// callback.
			Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.Sound.StopBgm( 0 );
			var player_chara = charaList[ currentPlayingChara ];
			player_chara.SetOperatable( false );
			this.enemy.SetOperatable( false );
			player_chara.PlayDesperateVoice();
			Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.Sound.PlaySe( "SE_012", false, 0, ( val ) => {
					this.enemy.Pause();
				} );
			Debug.Log( "ゲームオーバー" );
			this.iSearchManager.StartGameOverByDead();
		}

		private void OnNotifyGotoPlayerStayedMap()
		{
			Debug.Log( "<color=yellow>!! 敵キャラクターがプレイヤーの居るマップに侵入しました！</color>" );
			var playing_chara = this.charaList[ this.currentPlayingChara ];
			// The chase target is updated even when the warning is skipped during run-away.
			this.enemy.SetChaseTarget( playing_chara.transform );
			if( this.IsRunAwayMode ){
				Debug.Log( "<color=yellow>逃走中なのでスキップ</c>" );
				return;
			}
			playing_chara.SetOperatable( false );
			this.enemy.PlayCautionSound();
			playing_chara.BlinkLight( () => {
					playing_chara.SetOperatable( true );
				} );
		}

		private void OnNotifyGiveUpSeekPlayer()
		{
			Debug.Log( "敵キャラクター：捜索打ち切り" );
			this.iSearchManager.StartGiveUpSeekPlayer();
				
			Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.Sound.StopBgm( 1f );
		}

		private void OnNotifyChangeHideMode( bool is_on, bool go_to_back )
		{
			if( is_on ){
				var playing_chara = this.charaList[ this.currentPlayingChara ];
				// Hiding is refused while running away and the enemy reports it can block the
				// hide.
				if( this.enemy != null && this.enemy.CheckCanBlockPlayerHide() && playing_chara.CheckNowRunAway() ){
					Debug.Log( "<color=yellow>敵キャラとの距離が近すぎる為隠れられません！</color>" );
					return;
				}
				playing_chara.SetOperatable( false );
				playing_chara.SetDirection( false );
				this.iSearchManager.StartHideProc( go_to_back );
			}else{
				this.iSearchManager.StartCancelHide( go_to_back );
			}
		}

		private T CreateCharacter<T>( GameDefine.ACTOR actor ) where T : BaseSearchCharaController
		{
			// The prefab is instantiated under objectParent keeping its world position, and the
			// component of type T is taken from it.
			var temp = Object.Instantiate<GameObject>( Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.App.gameDataModel.GetSearchCharaPrefab( actor ), this.objectParent, true ).GetComponent<T>();
			temp.Initialize();

			// Every created controller, NPC and enemy included, reports character switch, hide,
			// menu and title requests to this manager.
			temp.NotifyChangeChara			= OnNotifyChangeChara;
			temp.NotifyChangeHideMode		= OnNotifyChangeHideMode;
			temp.NotifyOpenMenu				= OnNotifyOpenMenu;
			temp.NotifyRequestReturnToTitle	= OnNotifyRequestReturnToTitle;

			return temp;
		}
	}
}
