/*
 * Runs a loaded scenario's command list one batch at a time: Play walks from CurrentIdx, converts
 * each record into its typed view and either acts on it directly (sound, game variables, jumps) or
 * hands it to the INovelEvent receiver. Play stops at the first command that needs time or input,
 * saves its position in the game data, and waits to be called again. Begin must come before Play,
 * and End stops it. While CurrentIdx is below the load target, commands with lasting side effects
 * are skipped so that state can be rebuilt quickly. Typed views are cached per command id, and
 * BGM, environment sound and looping SE state is shared with asynchronous sound callbacks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Alriria
{
    //====================================================================
    //シナリオプレイヤー

    public class ScenarioPlayer
    {
        /// <summary>
        /// Set only through SetSkipMode and kept across Begin and End; while true, PLAY_SE,
        /// PLAY_JINGLE and PLAY_VOICE are passed over.
        /// </summary>
        private bool                    isSkiping;
        /// <summary>
        /// Read inside the asynchronous BGM load callback, so a STOP_BGM handled before the load
        /// finishes keeps the late callback from starting playback; isEnvironmentStop does the same
        /// for environment sound.
        /// </summary>
        private bool                    isBgmStop;
        private bool                    isEnvironmentStop;
        /// <summary>
        /// Commands before this index run in loading mode; see IsLoading.
        /// </summary>
        private int                     loadFinishTargetIdx;
        /// <summary>
        /// Maps an SE id to the track of its looping play, so STOP_SE can find it. Keys are unique:
        /// a second looping PLAY_SE of the same id before its STOP_SE takes over the entry.
        /// </summary>
        private Dictionary<int,int>     playingSeTrackList;
        /// <summary>
        /// Null until Begin and again after End; Play relies on IsPlaying to avoid dereferencing it
        /// while null.
        /// </summary>
        private ScenarioData            scenarioData = null;

        public  bool                IsPlaying { get; private set; }
        public  int                 CurrentScenarioId { get; private set; }
        public  int                 CurrentIdx { get; private set; }
        /// <summary>
        /// For example, Begin with a load target of 12 runs commands 0 to 11 as loading. With a
        /// target of 0 the player is never loading.
        /// </summary>
        public  bool                IsLoading { get { return ( CurrentIdx < loadFinishTargetIdx ); } }

        private INovelEvent                             novelEventThrower;
        /// <summary>
        /// Survives Begin and End, so instances made for one scenario are reused in the next.
        /// </summary>
        private Dictionary<ScriptDefine.COMMAND,BaseCommand>    commandCacheList;		// 生成済みのコマンドを配置しておく

        // コンストラクタ
        public ScenarioPlayer( INovelEvent novel_event )
        {
            novelEventThrower = novel_event;
            playingSeTrackList = new Dictionary<int, int>();
            commandCacheList = new Dictionary<ScriptDefine.COMMAND, BaseCommand>();
        }

        // シナリオを開始する
        public void Begin( int scenario_id, ScenarioData scenario_data, int load_finish_target_idx )
        {
            // Resets the position to the first command but leaves the skip flag, the SE track map
            // and the command cache as they were.
            loadFinishTargetIdx = load_finish_target_idx;
            CurrentScenarioId = scenario_id;
            CurrentIdx = 0;
            scenarioData = scenario_data;
            IsPlaying = true;
        }

        // シナリオを終了する
        public void End()
        {
            // CurrentIdx is not reset; any Play after this only logs and returns because IsPlaying
            // is false.
            CurrentScenarioId = -1;
            scenarioData = null;
            IsPlaying = false;
        }

        // 現在のコマンドIDを書き換える
        public void ChangeCurrentIdx( int new_idx )
        {
            // No range check is made. A value equal to the command count makes the next Play skip
            // the loop and report the scenario finished; a larger value reports nothing.
            CurrentIdx = new_idx;
        }

        // スキップ中
        public void SetSkipMode( bool is_on )
        {
            isSkiping = is_on;
        }

        // シナリオのテキスト数を取得
        public int GetScenarioTextCount()
        {
            if ( scenarioData == null ) { return 0; }
            // Counts SET_TEXT records in the whole list, whatever the current position; with no
            // scenario loaded the result is 0.
            return scenarioData.commandList.Count( x =>  x.commandId == ScriptDefine.COMMAND.SET_TEXT );
        }

        /// <summary>
        /// 次のコマンドへ進む
        /// </summary>
        public void Play()
        {
            // Guards every use of scenarioData below, which is null before Begin and after End.
            if ( !IsPlaying )
            {
                Debug.Log( "シナリオ開始されていません！" );
                return;
            }

            var core        = Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I;
            var gameData    = core.App.gameDataModel;
            var is_break    = false;
            // Captured once, so the loop bound, the end check and the finish check all use the
            // count at the start of this call.
            var scenario_count  = scenarioData.commandList.Count;
            var is_change_scenario = false;		// シナリオ切り替えが入った
            var infiite_loop_add = 10000;

            Debug.Log( string.Format( "シナリオ再生開始: {0} / {1}", CurrentIdx, scenario_count ) );

            // Runs commands until one sets is_break or the index reaches the end; jumps rewrite
            // CurrentIdx inside the loop, so the walk need not be linear.
            while ( !is_break && CurrentIdx < scenario_count )
            {
                BaseCommand command   = scenarioData.commandList[CurrentIdx];
                    // Advancing before dispatch makes CurrentIdx point past the command being run.
                    // A jump can then overwrite it cleanly, and after a break it names the command
                    // to resume with.
                    CurrentIdx ++;

                switch( command.commandId )
                {
                    case ScriptDefine.COMMAND.PLAY_BGM:
                        // BGM is not started while loading, but STOP_BGM further down still runs
                        // then.
                        if ( !IsLoading )
                        {
                            isBgmStop = false;
                            var play_bgm = this.Convert<PlayBgm>( command );
                                // The playing id is recorded at once, although the sound itself
                                // only starts in the load callback below.
                                core.App.gameDataModel.SetPlayingBgmId( play_bgm.BgmId );

                            novelEventThrower.LoadSound
                            (   AppDefine.SoundType.Bgm, Cymemex.Define.Sound.BGM_LIST[play_bgm.BgmId], () =>
                                {
                                    // Skips playback if a STOP_BGM was processed between this
                                    // command and the end of the load.
                                    if ( !isBgmStop )
                                    {
                                        Debug.Log( string.Format( "PlayBgm( {0} ): {1}", Cymemex.Define.Sound.BGM_LIST[play_bgm.BgmId], play_bgm.FadeTime ) );
                                        core.Sound.PlayBgm( Cymemex.Define.Sound.BGM_LIST[play_bgm.BgmId], play_bgm.FadeTime );
                                    }
                                }
                            );
                        }
                        break;

                    case ScriptDefine.COMMAND.STOP_BGM:
                        // The flag is set before stopping so that a BGM load still pending from an
                        // earlier PLAY_BGM does not start afterwards.
                        isBgmStop = true;
                    {
                        var stop_bgm = this.Convert<StopBgm>( command );
                            core.App.gameDataModel.SetPlayingBgmId( -1 );
                        core.Sound.StopBgm( stop_bgm.FadeTime );
                    }
                        break;

                    case ScriptDefine.COMMAND.PLAY_SE:
                        // A negative play count means an endless loop, which is started even while
                        // loading so that it is already sounding when loading ends. A count of
                        // zero or more is a finite repeat and is skipped while loading.
                        if ( !isSkiping)
                        {
                            var play_se = this.Convert<PlaySe>( command );
                            var play_num= play_se.PlayNum;
                            if ( play_num < 0 )
                            {
                                var track_id = core.Sound.PlaySe( Cymemex.Define.Sound.SE_LIST[play_se.SeId], true/*loop*/ );
                                // Indexer assignment rather than Add, so a second looping play of
                                // the same SE id replaces the stored track without throwing.
                                playingSeTrackList[play_se.SeId] = track_id;
                            }
                            else if ( !IsLoading )
                            {
                                PlayRepeatSe( play_se.SeId, play_num );
                            }
                        }
                        break;

                    case ScriptDefine.COMMAND.STOP_SE:
                    {
                        var stop_se = this.Convert<StopSe>( command );
                        var track_id= 0;
                        // An SE id with no recorded looping track is ignored; a found track is
                        // stopped with a fade of 0f and its entry removed, so a repeated STOP_SE
                        // does nothing.
                        if ( playingSeTrackList.TryGetValue( stop_se.SeId, out track_id ) )
                        {
                            core.Sound.StopSe( track_id, 0f );
                            playingSeTrackList.Remove( stop_se.SeId );
                        }
                        break;
                    }


                    case ScriptDefine.COMMAND.PLAY_JINGLE:
                        // Jingles, and voices below, are one-shot sounds and are dropped both
                        // while loading and while skipping.
                        if ( !IsLoading && !isSkiping)
                        {
                            var play_jingle = this.Convert<PlayJingle>( command );
                            core.Sound.PlaySe( Cymemex.Define.Sound.JINGLE_LIST[play_jingle.JingleId] );
                        }
                        break;

                    case ScriptDefine.COMMAND.PLAY_VOICE:
                        if ( !IsLoading && !isSkiping)
                        {
                            var play_voice = this.Convert<PlayVoice>( command );
                            novelEventThrower.LoadSound
                            (   AppDefine.SoundType.Voice, play_voice.VoiceLabel, () =>
                                {
                                    core.Sound.PlayVoice( play_voice.VoiceLabel );
                                }
                            
                            );
                        }
                        break;

                    case ScriptDefine.COMMAND.PLAY_ENVIRONMENT_SOUND:
                        // Follows the same pattern as BGM: the flag is cleared here and checked in
                        // the load callback, so a later STOP_ENVIRONMENT_SOUND cancels a pending
                        // start. The sound name is taken from the BGM list.
                        isEnvironmentStop = false;

                    {
                        var play_env = this.Convert<PlayEnvironmentSound>( command );
                        novelEventThrower.LoadSound
                        (   AppDefine.SoundType.Environment, Cymemex.Define.Sound.BGM_LIST[play_env.EnvironmentSoundId], () =>
                            {
                                if ( !isEnvironmentStop )
                                {
                                    Debug.Log( string.Format( "PlayEnvironment( {0} ): {1}", Cymemex.Define.Sound.BGM_LIST[play_env.EnvironmentSoundId], play_env.FadeTime ) );
                                    core.Sound.PlayEnvironment( Cymemex.Define.Sound.BGM_LIST[play_env.EnvironmentSoundId], play_env.FadeTime );
                                }
                            }
                        

                        );

                        break;
                    }


                    case ScriptDefine.COMMAND.STOP_ENVIRONMENT_SOUND:
                        isEnvironmentStop = true;

                    {
                        var stop_env = this.Convert<StopEnvironmentSound>( command );
                        core.Sound.StopEnvironment( stop_env.FadeTime );
                    }
                        break;





                    case ScriptDefine.COMMAND.CHANGE_MODE:
                    {
                        var mode = this.Convert<ChangeMode>( command );
                        novelEventThrower.ChangeMode( mode );
                        break;
                    }

                    case ScriptDefine.COMMAND.ENABLE_CHATBOX:
                    {
                        var enable = this.Convert<EnablChatBox>( command );
                        novelEventThrower.EnableChatBox( enable );
                        break;
                    }


                    case ScriptDefine.COMMAND.SHOW_ITEM:
                        // Commands that set is_break end this Play call once their handler has
                        // been invoked, so presentation steps such as showing an item or
                        // background must be followed by another Play call to continue.
                        is_break    = true;
                    {
                        var item = this.Convert<ShowItem>( command );
                        novelEventThrower.ShowItem( item );
                        break;
                    }

                    case ScriptDefine.COMMAND.HIDE_ITEM:
                        is_break    = true;
                    {
                        var item = this.Convert<HideItem>( command );
                        novelEventThrower.HideItem( item );
                        break;
                    }
                        
                    case ScriptDefine.COMMAND.SHOW_BG:
                        is_break    = true;
                    {
                        var bg = this.Convert<ShowBg>( command );
                        novelEventThrower.ShowBg( bg );
                        break;
                    }

                    case ScriptDefine.COMMAND.HIDE_BG:
                        is_break    = true;
                    {
                        var bg = this.Convert<HideBg>( command );
                        novelEventThrower.HideBg( bg );
                        break;
                    }

                    case ScriptDefine.COMMAND.SHAKE_BG:
                    {
                        var bg = this.Convert<ShakeBg>( command );
                        novelEventThrower.ShakeBg( bg );
                        break;
                    }

                    case ScriptDefine.COMMAND.SHOW_CHARA:
                    {
                        var chara = this.Convert<ShowChara>( command );
                        novelEventThrower.ShowChara( chara );
                        break;
                    }

                    case ScriptDefine.COMMAND.HIDE_CHARA:
                    {
                        var chara = this.Convert<HideChara>( command );
                        novelEventThrower.HideChara( chara );
                        break;
                    }

                    case ScriptDefine.COMMAND.FACIAL_CHARA:
                    {
                        var chara = this.Convert<FacialChara>( command );
                        novelEventThrower.FacialChara( chara );
                        break;
                    }

                    case ScriptDefine.COMMAND.MOVE_CHARA:
                    {
                        var chara = this.Convert<MoveChara>( command );
                        novelEventThrower.MoveChara( chara );
                        break;
                    }

                    case ScriptDefine.COMMAND.SCALE_CHARA:
                    {
                        var chara = this.Convert<ScaleChara>( command );
                        novelEventThrower.ScaleChara( chara );
                        break;
                    }

                    case ScriptDefine.COMMAND.ACTION_CHARA:
                    {
                        var chara = this.Convert<ActionChara>( command );
                        novelEventThrower.ActionChara( chara );
                        break;
                    }

                    case ScriptDefine.COMMAND.COLOR_CHARA:
                    {
                        var chara = this.Convert<ColoredChara>( command );
                        novelEventThrower.ColoredChara( chara );
                        break;
                    }

                    case ScriptDefine.COMMAND.SET_NAME:
                    {
                        var name = this.Convert<SetName>( command );
                        novelEventThrower.SetMessageName( name );
                        break;
                    }

                    case ScriptDefine.COMMAND.SET_TEXT:
                        // Each text line stops the batch, so a message is always the last command
                        // run in its Play call.
                        is_break    = true;
                    {
                        var text = this.Convert<SetText>( command );
                        novelEventThrower.PlayMessage( text );
                        break;
                    }

                    case ScriptDefine.COMMAND.SET_CHAT:
                    {
                        var text = this.Convert<SetChat>( command );
                        novelEventThrower.SetChatMessage( text );
                        break;
                    }

                    case ScriptDefine.COMMAND.SET_WAIT:
                        is_break    = true;
                    {
                        var wait = this.Convert<SetWait>( command );
                        novelEventThrower.WaitTime( wait );
                        break;
                    }

                    case ScriptDefine.COMMAND.PLAY_SHAKE:
                    {
                        var shake = this.Convert<PlayShake>( command );
                            novelEventThrower.PlayVibration( shake );
                        break;
                    }

                    case ScriptDefine.COMMAND.STOP_SHAKE:
                    {
                        var shake = this.Convert<StopShake>( command );
                        novelEventThrower.StopVibration( shake );
                        break;
                    }

                    case ScriptDefine.COMMAND.PLAY_SCREEN_EFF:
                        is_break    = true;
                    {
                        var screen_eff = this.Convert<PlayScreenEff>( command );
                        novelEventThrower.PlayScreenEff( screen_eff );
                        break;
                    }
                        
                    case ScriptDefine.COMMAND.TELEVISION_EFF:
                        is_break    = true;
                    {
                        var eff = this.Convert<TelevisionEff>( command );
                            novelEventThrower.ChangeTelevisionEff( eff );
                        break;
                    }


                    case ScriptDefine.COMMAND.CHROMATIC_EFF:
                        is_break    = true;
                    {
                        var eff = this.Convert<ChromaticEff>( command );
                        novelEventThrower.ChangeChromaticEff( eff );
                        break;
                    }

                    case ScriptDefine.COMMAND.SATURATION_EFF:
                        is_break    = true;
                    {
                        var eff = this.Convert<SaturationEff>( command );
                        novelEventThrower.ChangeSaturationEff( eff );
                        break;
                    }

                    case ScriptDefine.COMMAND.CAMERA_SHAKE_EFF:
                        is_break    = true;
                    {
                        var eff = this.Convert<CameraShakeEff>( command );
                        novelEventThrower.ChangeCameraShakeEff( eff );
                        break;
                    }


                    case ScriptDefine.COMMAND.STOP_SCREEN_EFF:
                    {
                        var eff = this.Convert<StopScreenEff>( command );
                            is_break    = true;
                        novelEventThrower.StopScreenEff( eff );
                        break;
                    }

                    case ScriptDefine.COMMAND.TRANSITION_IN:
                        is_break    = true;
                    {
                        var trans = this.Convert<PlayTransitionIn>( command );
                            novelEventThrower.PlayTransitionIn( trans );
                        break;
                    }
                        
                    case ScriptDefine.COMMAND.TRANSITION_OUT:
                        is_break    = true;
                    {
                        var trans = this.Convert<PlayTransitionOut>( command );
                        novelEventThrower.PlayTransitionOut( trans );
                        break;
                    }


                    case ScriptDefine.COMMAND.JUMP:
                    {
                        var jump = this.Convert<JumpTo>( command );
                            // The increment at the loop top has already happened, so the target
                            // command itself runs next. A target of 0 restarts the scenario, and a
                            // target at or past the command count ends the loop.
                            CurrentIdx  = jump.JumpTargetIdx;
                            infiite_loop_add--;
                        break;
                    }


                    case ScriptDefine.COMMAND.LESS_THAN:
                    {
                        var jump = this.Convert<JudgeValuable>( command );
                        // The variable named by ValueLabel is tested against JudgeValue using the
                        // game data's IsLessEqThan. Only a true result jumps; otherwise execution
                        // falls through to the next command.
                        if ( gameData.IsLessEqThan( jump.ValueLabel, jump.JudgeValue ) )
                        {
                            CurrentIdx = jump.JumpTargetIdx;
                            infiite_loop_add--;
                        }
                        break;
                    }

                    case ScriptDefine.COMMAND.GREATER_THAN:
                    {
                        var jump = this.Convert<JudgeValuable>( command );
                        if ( gameData.IsGreaterEqThan( jump.ValueLabel, jump.JudgeValue ) )
                        {
                            CurrentIdx = jump.JumpTargetIdx;
                            infiite_loop_add--;
                        }
                        break;
                    }

                    case ScriptDefine.COMMAND.EQUAL_TO:
                    {
                        var jump = this.Convert<JudgeValuable>( command );
                        if ( gameData.IsEqualTo( jump.ValueLabel, jump.JudgeValue ) )
                        {
                            CurrentIdx = jump.JumpTargetIdx;
                            infiite_loop_add--;
                        }
                        break;
                    }

                    case ScriptDefine.COMMAND.OPERATION_CHARA:
                        // The outcome of this check is left to the event receiver, which can steer
                        // the scenario through ChangeCurrentIdx before calling Play again.
                        is_break    = true;
                    {
                        var judge = this.Convert<JudgeOperateChara>( command );
                        novelEventThrower.JudgeOperationChara( judge );
                        break;
                    }


                    case ScriptDefine.COMMAND.ASSIGN_VALUE:
                        // Variable writes are skipped while loading; the same holds for ADD_VALUE
                        // and SUB_VALUE.
                        if ( !IsLoading )
                        {
                            var ope = this.Convert<OperationVariable>( command );
                                gameData.AssignValue( ope.ValueLabel, ope.OperateValue );
                        }
                        break;

                    case ScriptDefine.COMMAND.ADD_VALUE:
                        if ( !IsLoading )
                        {
                            var ope = this.Convert<OperationVariable>( command );
                            gameData.AddValue( ope.ValueLabel, ope.OperateValue );
                        }
                        break;

                    case ScriptDefine.COMMAND.SUB_VALUE:
                        if (!IsLoading)
                        {
                            var ope = this.Convert<OperationVariable>(command);
                            gameData.SubValue( ope.ValueLabel,  ope.OperateValue);
                        }
                        break;

                    case ScriptDefine.COMMAND.UPDATE_SEARCH_POINT:
                    {
                        var point = this.Convert<UpdateSearchPoint>( command );
                        novelEventThrower.UpdateSearchPoint( point );
                        break;
                    }

                        
                        
                    case ScriptDefine.COMMAND.MOVE_PLACE:
                        is_break    = true;
                    {
                        var place = this.Convert<MovePlace>( command );
                        novelEventThrower.MovePlace( place );
                        break;
                    }
                        
                    case ScriptDefine.COMMAND.SET_BLUR:
                    {
                        var blur = this.Convert<EnableBlur>( command );
                            novelEventThrower.SetBlur( blur );
                        break;
                    }

                    case ScriptDefine.COMMAND.SET_CAMERA_MOVE_LIMIT:
                    {
                        var lim = this.Convert<CameraMoveLimit>( command );
                        novelEventThrower.SetCameraMoveLimit( lim );
                        break;
                    }

                    case ScriptDefine.COMMAND.MOVE_CAMERA:
                        is_break    = true;
                    {
                        var cam = this.Convert<MoveCamera>( command );
                        novelEventThrower.MoveCamera( cam );
                        break;
                    }

                    case ScriptDefine.COMMAND.FOCUS_CAMERA:
                        is_break    = true;
                    {
                        var cam = this.Convert<FocusCamera>( command );
                        novelEventThrower.FocusCamera( cam );
                        break;
                    }

                    case ScriptDefine.COMMAND.ZOOM_CAMERA:
                    {
                        var cam = this.Convert<ZoomCamera>( command );
                        novelEventThrower.ZoomCamera( cam );
                        break;
                    }

                    case ScriptDefine.COMMAND.APPEAR_SEARCH_CHARA:
                        is_break    = true;
                    {
                        var chara = this.Convert<AppearSearchChara>( command );
                        novelEventThrower.AppearSearchChara( chara );
                        break;
                    }


                    case ScriptDefine.COMMAND.DELETE_SEARCH_CHARA:
                        is_break    = true;
                    {
                        var chara = this.Convert<DeleteSearchChara>( command );
                        novelEventThrower.DeleteSearchChara( chara );
                        break;
                    }

                
                    case ScriptDefine.COMMAND.MOVE_SEARCH_CHARA:
                    {
                        var chara = this.Convert<MoveSearchChara>( command );
                        novelEventThrower.MoveSearchChara( chara );
                        break;
                    }


                    case ScriptDefine.COMMAND.ACTION_SEARCH_CHARA:
                    {
                        var chara = this.Convert<ActionSearchChara>( command );
                        novelEventThrower.ActionSearchChara( chara );
                        break;
                    }

                    case ScriptDefine.COMMAND.FACIAL_SEARCH_CHARA:
                    {
                        var chara = this.Convert<FacialSearchChara>( command );
                        novelEventThrower.FacialSearchChara( chara );
                        break;
                    }

                    case ScriptDefine.COMMAND.LIGHT_SEARCH_CHARA:
                    {
                        var chara = this.Convert<LightSearchChara>( command );
                        novelEventThrower.ChangeSearchCharaLight( chara );
                        break;
                    }

                    case ScriptDefine.COMMAND.CHANGE_RUNAWAY_CHARA:
                    {
                        var chara = this.Convert<RunAwaySearchChara>( command );
                        novelEventThrower.SetSearchCharaRunAwayMode( chara );
                        break;
                    }

                    case ScriptDefine.COMMAND.JOIN_SEARCH_CHARA:
                    {
                        var chara = this.Convert<JoinSearchChara>( command );
                        novelEventThrower.JoinSearchChara( chara );
                        break;
                    }

                    case ScriptDefine.COMMAND.ACTION_ENEMY_CHARA:
                    {
                        var chara = this.Convert<ActionEnemyChara>( command );
                        novelEventThrower.ActionEnemyChara( chara );
                        break;
                    }
                    
                    //---------------------

                    case ScriptDefine.COMMAND.OPEN_STILL:
                        if ( !IsLoading )
                        {
                            var still = this.Convert<OpenStill>( command );
                            novelEventThrower.OpenEventStill( still );
                        }
                        break;
                
                    case ScriptDefine.COMMAND.OPEN_ENDING:
                        if ( !IsLoading )
                        {
                            var ending = this.Convert<OpenEnding>(command);
                                novelEventThrower.OpenEnding(ending);
                        }
                        break;


                    case ScriptDefine.COMMAND.OPEN_GIMMICK:
                        is_break    = true;
                    {
                        var gimmick = this.Convert<OpenGimmick>( command );
                            novelEventThrower.OpenGimmick( gimmick );
                        break;
                    }

                    case ScriptDefine.COMMAND.START_GIMMICK:
                    {
                        var gimmick = this.Convert<StartGimmick>( command );
                        novelEventThrower.StartGimmick( gimmick );
                        break;
                    }

                    case ScriptDefine.COMMAND.CLOSE_GIMMICK:
                        is_break    = true;
                    {
                        var gimmick = this.Convert<CloseGimmick>( command );
                        novelEventThrower.CloseGimmick( gimmick );
                        break;
                    }

                    //---------------------

                    case ScriptDefine.COMMAND.STILL_ACTION:
                    {
                        var act = this.Convert<StillAction>( command );
                            novelEventThrower.StillAction( act );
                        break;
                    }

                    case ScriptDefine.COMMAND.STILL_CHANGE:
                    {
                        var change = this.Convert<StillChange>( command );
                        novelEventThrower.StillChange( change );
                        break;
                    }

                    //---------------------

                    case ScriptDefine.COMMAND.CHANGE_TIMELIMIT_STATE:
                    {
                        var state = this.Convert<ChangeTimeLimitState>( command );
                        novelEventThrower.ChangeTimeLimitState( state );
                        break;
                    }

                    case ScriptDefine.COMMAND.CHANGE_SCENARIO:
                        is_break    = true;
                        // Flagged separately so that the code after the loop neither saves a
                        // position nor reports a finish for the scenario being left.
                        is_change_scenario  = true;
                    {
                        var scenario = this.Convert<ChangeScenario>( command );
                        novelEventThrower.ChangeScenario( scenario );
                        break;
                    }


                    //---------------------

                    case ScriptDefine.COMMAND.SET_WINDOW:
                        is_break    = true;
                    {
                        var window = this.Convert<SetWindow>( command );
                        novelEventThrower.SetMessageWindow( window );
                        break;
                    }


                    //---------------------

                    case ScriptDefine.COMMAND.OPEN_ACHIVEMENT:
                    {
                        var achi = this.Convert<OpenAchievement>( command );
                            novelEventThrower.OpenAchievement( achi );
                        break;
                    }

                    case ScriptDefine.COMMAND.SET_CINEMATIC_MODE:
                    {
                        var cinematic = this.Convert<CinematicMode>( command );
                            novelEventThrower.SetCinematicMode( cinematic );
                        break;
                    }


                    case ScriptDefine.COMMAND.GAMEOVER:
                        is_break    = true;
                    {
                        var end = this.Convert<GameOver>( command );
                            novelEventThrower.GameOver( end );
                        break;
                    }
                
                    case ScriptDefine.COMMAND.OPEN_SAVEMODE:
                        is_break    = true;
                    {
                        var open = this.Convert<OpenSaveMode>( command );
                        novelEventThrower.OpenSaveMode( open );
                        break;
                    }

                    case ScriptDefine.COMMAND.GOTO_STAFFROLL:
                    {
                        var roll = this.Convert<StaffRoll>( command );
                        novelEventThrower.GotoStaffRoll( roll );
                        break;
                    }



                    case ScriptDefine.COMMAND.GENERATE_RANDOM:
                        if ( !IsLoading )
                        {
                            var random  = this.Convert<GenerateRandom>(command);
                            // The int overload of UnityEngine.Random.Range excludes its upper
                            // bound, so a MaxValue of 6 stores 0 to 5 under the fixed variable
                            // label.
                            var value   = UnityEngine.Random.Range( 0, random.MaxValue );

                            gameData.AssignValue( "乱数値", value );
                        }
                        break;


                    case ScriptDefine.COMMAND.ALLOW_SKIP:
                    {
                        var allow = this.Convert<AllowSkip>(command);
                            novelEventThrower.SetAllowSkip(allow);
                        break;
                    }

                    case ScriptDefine.COMMAND.IS_ADULT_MODE:
                    {
                        var adult = this.Convert<IsAdultMode>( command );
                            novelEventThrower.IsAdultMode( adult );
                        break;
                    }
                }
            }



            // シナリオが変更された時は終了
            if ( is_change_scenario ) { return; }


            // Progress is saved only for a real stop outside loading, so fast-forwarding through
            // loaded commands does not overwrite the saved point.
            if ( !IsLoading & is_break )
            {
                var is_end_scenario = CurrentIdx >= scenario_count;
                // CurrentIdx - 1 is the command that caused the stop: a SET_TEXT at index 7 leaves
                // CurrentIdx at 8 and saves 7. When that command was the last one, scenario id -1
                // is saved.
                gameData.ApplyPlayingScenario( is_end_scenario ? -1 : CurrentScenarioId, CurrentIdx - 1 );
                  // When the scenario has not ended, this reads the next command's id for the log,
                  // which exists because CurrentIdx is below the count.
                  Debug.Log( string.Format( "ScenarioPlayer::Break Playing Scenario({0}:{1} / {2} [{3}])", is_end_scenario ? -1 : CurrentScenarioId, CurrentIdx, scenario_count, is_end_scenario ? "EOC" : scenarioData.commandList[CurrentIdx].commandId.ToString() ) );
            }

            // シナリオ終了した時
            if ( !is_break && CurrentIdx == scenario_count )
            {
                // Moving one past the count keeps later Play calls from matching this check again
                // and repeating the finish notice. With 40 commands, CurrentIdx becomes 41.
                CurrentIdx ++;
                Debug.Log( string.Format( "ScenarioPlayer::Notify Finish Scenario({0})", GameDefine.NOVEL_FINISH_TYPE.NORMAL ) );
                // This check is also reached when a break on the last command is followed by
                // another Play: the loop does not run, is_break stays false and CurrentIdx equals
                // the count.
                novelEventThrower.NotifyFinishScenario( GameDefine.NOVEL_FINISH_TYPE.NORMAL );
            }
        }

       /// <summary>
        /// コマンドに対してコスト軽減をかけてコマンドを生成する
		/// 一度生成したコマンドを使い回すのでGC(ガーベッジ)が発生しない
        /// </summary>
        /// <typeparam name="T">生成したいコマンドクラス</typeparam>
        /// <param name="command">コマンドシートの情報</param>
        /// <returns>生成したコマンド</returns>
        private T Convert<T>( BaseCommand command ) where T : BaseCommand, new()
        {
            // 既にコマンドを生成しているか確認する
            BaseCommand cache_command = null;
            // Lookup is by command id alone. LESS_THAN, GREATER_THAN and EQUAL_TO each get their
            // own JudgeValuable instance, and the returned object is shared and overwritten by the
            // next conversion of that id.
            if ( commandCacheList.TryGetValue( command.commandId, out cache_command ) )
            {
                cache_command.Convert( command );
                // The as cast gives null if the instance cached for this id is of a different type
                // than T.
                return cache_command as T;
            }

           // 未生成だったら、生成して変換処理、キャッシュの処理を行う
            T new_command = new T();
            new_command.commandId = command.commandId;
            new_command.Convert( command );

            // Add cannot hit a duplicate here because the lookup above has just failed for this
            // id.
            commandCacheList.Add( new_command.commandId, new_command );
            return new_command;
        }


        /// <summary>
        /// Plays an SE play_num times back to back. Each play's completion callback starts the next
        /// with a count one lower, so 3 gives three plays and 0 gives none.
        /// </summary>
        private void PlayRepeatSe( int se_id, int play_num )
        {
            if ( play_num > 0 )
            {
                Debug.Log( string.Format( "PlayRepeatSe( {0} ): {1}", Cymemex.Define.Sound.SE_LIST[se_id], play_num ) );
                var core    = Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I;
                    play_num--;
                // The lambda captures play_num after the decrement, so the chain recurses with 2,
                // 1 and 0; the track id passed to the callback is not used.
                core.Sound.PlaySe(Cymemex.Define.Sound.SE_LIST[se_id], false, 0f, track_id => PlayRepeatSe(se_id, play_num));
            }
        }


    }

}
