/*
 * Declares one handler per scenario command, each taking that command's object, grouped by sound,
 * messages, items and backgrounds, standing pictures, screen effects, search, unlocks, gimmicks
 * and progress. LoadSound stands apart: it takes a sound type and a name and reports through a
 * completion callback, not through a command object. NotifyFinishScenario likewise takes only a
 * finish type. Parameter types are named after the commands as they stand, so a handler's name can
 * differ from its command's, as PlayMessage takes SetText.
 */
namespace Alriria
{
    /// <summary>
    /// シナリオコマンドの実行先（ScenarioPlayer → AdvManager）
    /// </summary>
    public interface INovelEvent
    {
        // サウンド
        void LoadSound(AppDefine.SoundType sound_type, string sound_name, System.Action complete_callback);

        // モード・メッセージ
        void ChangeMode(ChangeMode command);
        void EnableChatBox(EnablChatBox command);
        void SetMessageName(SetName command);
        void SetMessageWindow(SetWindow command);
        void PlayMessage(SetText command);
        void SetChatMessage(SetChat command);
        void WaitTime(SetWait command);
        void SetCinematicMode(CinematicMode command);
        void SetAllowSkip(AllowSkip command);

        // アイテム・背景
        void ShowItem(ShowItem command);
        void HideItem(HideItem command);
        void ShowBg(ShowBg command);
        void HideBg(HideBg command);
        /// <summary>
        /// ShakeBg moves the background only; PlayVibration and StopVibration take the PlayShake
        /// and StopShake commands, and CameraShakeEff is a separate screen effect, so each kind of
        /// shake has its own handler.
        /// </summary>
        void ShakeBg(ShakeBg command);

        // 立ち絵
        void ShowChara(ShowChara command);
        void HideChara(HideChara command);
        void FacialChara(FacialChara command);
        void MoveChara(MoveChara command);
        void ScaleChara(ScaleChara command);
        void ActionChara(ActionChara command);
        void ColoredChara(ColoredChara command);

        // 演出
        void PlayVibration(PlayShake command);
        void StopVibration(StopShake command);
        void PlayScreenEff(PlayScreenEff command);
        void ChangeTelevisionEff(TelevisionEff command);
        void ChangeChromaticEff(ChromaticEff command);
        void ChangeSaturationEff(SaturationEff command);
        void ChangeCameraShakeEff(CameraShakeEff command);
        void StopScreenEff(StopScreenEff command);
        /// <summary>
        /// Transition in and out are separate commands with separate handlers, so each handler
        /// receives only its own command type.
        /// </summary>
        void PlayTransitionIn(PlayTransitionIn command);
        void PlayTransitionOut(PlayTransitionOut command);

        // 探索
        void UpdateSearchPoint(UpdateSearchPoint command);
        void MovePlace(MovePlace command);
        void SetBlur(EnableBlur command);
        void SetCameraMoveLimit(CameraMoveLimit command);
        void MoveCamera(MoveCamera command);
        void FocusCamera(FocusCamera command);
        void ZoomCamera(ZoomCamera command);
        /// <summary>
        /// The search-character handlers take command objects; ISearchCommunicator declares
        /// same-named actions that take the same settings as explicit arguments.
        /// </summary>
        void AppearSearchChara(AppearSearchChara command);
        void DeleteSearchChara(DeleteSearchChara command);
        void MoveSearchChara(MoveSearchChara command);
        void ActionSearchChara(ActionSearchChara command);
        void FacialSearchChara(FacialSearchChara command);
        void ChangeSearchCharaLight(LightSearchChara command);
        void SetSearchCharaRunAwayMode(RunAwaySearchChara command);
        void JoinSearchChara(JoinSearchChara command);
        void ActionEnemyChara(ActionEnemyChara command);

        // 解放
        void OpenEventStill(OpenStill command);
        void OpenEnding(OpenEnding command);
        void OpenAchievement(OpenAchievement command);

        // ギミック
        void OpenGimmick(OpenGimmick command);
        void StartGimmick(StartGimmick command);
        void CloseGimmick(CloseGimmick command);
        void StillAction(StillAction command);
        void StillChange(StillChange command);
        void ChangeTimeLimitState(ChangeTimeLimitState command);

        // 進行
        void JudgeOperationChara(JudgeOperateChara command);
        void IsAdultMode(IsAdultMode command);
        void ChangeScenario(ChangeScenario command);
        void GameOver(GameOver command);
        void OpenSaveMode(OpenSaveMode command);
        void GotoStaffRoll(StaffRoll command);
        /// <summary>
        /// Takes only a finish type, with no command object.
        /// </summary>
        void NotifyFinishScenario(GameDefine.NOVEL_FINISH_TYPE finish_type);
    }
}
