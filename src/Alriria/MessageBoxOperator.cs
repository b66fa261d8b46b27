/*
 * Routes story text to a message box chosen by the current novel mode and talker, and forwards
 * on/off requests to the chat, recording, telephone and skip overlays. A two-level map from mode
 * to actor to box is built once. TALK maps every actor to the full message box and the other
 * filled modes to the short one, so many entries share one instance. Callers set the talker with
 * ChangeTakler before PlayMessage. PlayMessage closes the previous talker's box when it differs,
 * opens the current one and hands it the text, and the box's completion callback clears the
 * displaying and talker-set flags.
 */
using Cymemex.Utils;

using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Alriria
{
    public class MessageBoxOperator : IPosable, IMessageBoxAdaptor
    {
        /// <summary>
        /// Maps mode to actor to box. Entries within a mode usually point at the same controller,
        /// so instances rather than keys decide whether a box must close.
        /// </summary>
        private Dictionary<GameDefine.NOVEL_MODE, Dictionary<GameDefine.ACTOR, BaseMessageBoxController>> messageBoxCtrlList;
        private StreamingUIController streamingUICtrl;
        private RecordingUIController recordingUICtrl;
        private TelephoneUIController telephoneUICtrl;
        private AllowSkipUIController allowSkipUICtrl;

        /// <summary>
        /// Set by ChangeTakler when the new talker differs from the old one, and consumed by the
        /// next PlayMessage.
        /// </summary>
        private bool isTalkerChanged = false;
        private GameDefine.ACTOR preTalker = GameDefine.ACTOR.NONE;
        /// <summary>
        /// True once a talker has been chosen for the coming message. It is cleared when that
        /// message finishes or Finish runs, so a message played without a ChangeTakler call goes to
        /// NONE.
        /// </summary>
        private bool isChangeTalker = false;

        public GameDefine.NOVEL_MODE NovelMode { get; private set; }
        public GameDefine.ACTOR CurrentTalker { get; private set; }
        public bool IsMessageDisplaying { get; private set; }
        public bool IsCinematicMode { get; private set; }
        public bool IsAutoPlayMode{ get; private set; }

        public MessageBoxOperator(Transform components_root)
        {
            streamingUICtrl = components_root.GetComponentInChildren<StreamingUIController>(true);
            recordingUICtrl = components_root.GetComponentInChildren<RecordingUIController>(true);
            telephoneUICtrl = components_root.GetComponentInChildren<TelephoneUIController>(true);
            allowSkipUICtrl = components_root.GetComponentInChildren<AllowSkipUIController>(true);

            // These two lookups omit the include-inactive flag, so both boxes must be active under
            // the root when the operator is constructed.
            MessageBoxController tmp_messagebox_ctrl = components_root.GetComponentInChildren<MessageBoxController>();
            ShortMessageBoxController tmp_shortmessagebox_ctrl = components_root.GetComponentInChildren<ShortMessageBoxController>();

            messageBoxCtrlList = new Dictionary<GameDefine.NOVEL_MODE, Dictionary<GameDefine.ACTOR, BaseMessageBoxController>>();
            foreach (GameDefine.NOVEL_MODE tmp_mode in Enum.GetValues(typeof(GameDefine.NOVEL_MODE)))
            {
                messageBoxCtrlList.Add(tmp_mode, new Dictionary<GameDefine.ACTOR, BaseMessageBoxController>());
            }

            // Only SIMPLE, TALK, TELEPHONE and GIMMICK receive entries. Any other mode keeps an
            // empty map, and indexing it throws KeyNotFoundException.
            foreach (GameDefine.ACTOR tmp_actor in Enum.GetValues(typeof(GameDefine.ACTOR)))
            {
                messageBoxCtrlList[GameDefine.NOVEL_MODE.SIMPLE].Add(tmp_actor, tmp_shortmessagebox_ctrl);
                messageBoxCtrlList[GameDefine.NOVEL_MODE.TALK].Add(tmp_actor, tmp_messagebox_ctrl);
                messageBoxCtrlList[GameDefine.NOVEL_MODE.TELEPHONE].Add(tmp_actor, tmp_shortmessagebox_ctrl);
                messageBoxCtrlList[GameDefine.NOVEL_MODE.GIMMICK].Add(tmp_actor, tmp_shortmessagebox_ctrl);
            }
        }

        public void Initialize(float message_speed)
        {
            // SelectMany visits each map entry, so a shared box is initialized and given the speed
            // once per actor and mode it is mapped to, not once in total.
            foreach (BaseMessageBoxController tmp_message_box in messageBoxCtrlList.SelectMany(x => x.Value.Values))
            {
                tmp_message_box.Initialize();
                tmp_message_box.SetMessageSpeed(message_speed);
            }

            streamingUICtrl.Initialize();
            recordingUICtrl.Initialize();
            telephoneUICtrl.Initialize();
            allowSkipUICtrl.Initialize();

            // Initialize resets the mode to SIMPLE but keeps the current talker.
            NovelMode = GameDefine.NOVEL_MODE.SIMPLE;
            IsMessageDisplaying = false;
        }

        public IEnumerator Finish(Action complete_callback)
        {
            // Closes only the box for the current mode and talker. The names on every entry are
            // cleared after that close finishes.
            yield return messageBoxCtrlList[NovelMode][CurrentTalker].Close();
            Debug.Log("メッセージボックスを閉じました.");

            foreach (KeyValuePair<GameDefine.NOVEL_MODE, Dictionary<GameDefine.ACTOR, BaseMessageBoxController>> tmp_mode in messageBoxCtrlList)
            {
                foreach (KeyValuePair<GameDefine.ACTOR, BaseMessageBoxController> tmp_talker in tmp_mode.Value)
                {
                    tmp_talker.Value?.SetName(string.Empty);
                }
            }

            isChangeTalker = false;
            complete_callback?.Invoke();
        }

        public void ChangeNovelMode(GameDefine.NOVEL_MODE new_mode)
        {
            NovelMode = new_mode;
        }

        public void SetAllowSkip(bool is_on)
        {
            allowSkipUICtrl.SetEnable(is_on);
        }

        public void SetChatBoxEnable(bool is_on)
        {
            streamingUICtrl.SetEnable(is_on);
        }

        public void SetRecordingUiVisible(bool is_on)
        {
            recordingUICtrl.SetEnable(is_on);
        }

        public void SetTelephoneUiVisible(bool is_on)
        {
            telephoneUICtrl.SetEnable(is_on);
        }

        public IEnumerator ChangeVisible(bool is_visible, float duration, Action complete_callback)
        {
            var tmp_message_box_ctrl = messageBoxCtrlList[NovelMode][CurrentTalker];

			if (is_visible)
            {
                yield return tmp_message_box_ctrl.Open(duration);
            }
            else
            {
                yield return tmp_message_box_ctrl.Close(duration);
            }

            complete_callback?.Invoke();
        }

        public void ChangeTakler(GameDefine.ACTOR new_takler)
        {
            // Example: switching from NONE to another actor sets isTalkerChanged. Calling again
            // with the same actor clears it, though isChangeTalker stays true either way.
            isTalkerChanged = (CurrentTalker != new_takler);
            preTalker = CurrentTalker;
            CurrentTalker = new_takler;
            isChangeTalker = true;
        }

        public void SetCinematicMode(bool is_on)
        {
            IsCinematicMode = is_on;
            foreach (KeyValuePair<GameDefine.NOVEL_MODE, Dictionary<GameDefine.ACTOR, BaseMessageBoxController>> tmp_mode in messageBoxCtrlList)
            {
                foreach (KeyValuePair<GameDefine.ACTOR, BaseMessageBoxController> tmp_talker in tmp_mode.Value)
                {
                    tmp_talker.Value?.SetCinematicMode(IsCinematicMode);
                }
            }
        }

        public void SetAutoMode(bool is_on)
        {
            IsAutoPlayMode = is_on;
            foreach (KeyValuePair<GameDefine.NOVEL_MODE, Dictionary<GameDefine.ACTOR, BaseMessageBoxController>> tmp_mode in messageBoxCtrlList)
            {
                foreach (KeyValuePair<GameDefine.ACTOR, BaseMessageBoxController> tmp_talker in tmp_mode.Value)
                {
                    tmp_talker.Value?.SetAutoMode(IsAutoPlayMode);
                }
            }
        }

        public void SetName(string name)
        {
            messageBoxCtrlList[NovelMode][CurrentTalker].SetName(name);
        }

        public IEnumerator PlayMessage(bool is_read, string message, Func<Vector3> request_talker_pos, Action finish_open_window, Action finish_display_message)
        {
            // Without a ChangeTakler call since the last message finished, the talker falls back
            // to NONE, which may itself count as a change.
            if (!isChangeTalker)
            {
                ChangeTakler(GameDefine.ACTOR.NONE);
            }

            IsMessageDisplaying = true;

            // The previous box is looked up under the current mode and closed only when it is a
            // different instance. For example, in GIMMICK after SetMessageBoxType picks TALK,
            // moving from NONE (still on the short box) to another actor closes the short box
            // first.
            if (isTalkerChanged)
            {
                isTalkerChanged = false;
                var tmp_pre_message_box_ctrl = messageBoxCtrlList[NovelMode][preTalker];
                var tmp_next_message_box_ctrl = messageBoxCtrlList[NovelMode][CurrentTalker];
                if (tmp_pre_message_box_ctrl != tmp_next_message_box_ctrl)
                {
                    yield return tmp_pre_message_box_ctrl.Close();
                }
            }

            var tmp_message_box_ctrl = messageBoxCtrlList[NovelMode][CurrentTalker];

            // Open and the open callback complete before the text starts. The coroutine then ends
            // while the text may still be drawing, and the flags below reset only when the box
            // reports the message done.
            yield return tmp_message_box_ctrl.Open();
            finish_open_window?.Invoke();

            tmp_message_box_ctrl.SetMessage(is_read, message, () =>
            {
                isChangeTalker = false;
                IsMessageDisplaying = false;
                finish_display_message?.Invoke();
            });
        }

        public void SetChat(string name, string message)
        {
            streamingUICtrl.SetChat(name, message);
        }

        public void ShowAllMessage()
        {
            messageBoxCtrlList[NovelMode][CurrentTalker].ShowAllMessage();
        }

        public void Shake(GameDefine.ACTOR target, bool is_begin, float duration)
        {
            var tmp_message_box_ctrl = messageBoxCtrlList[NovelMode][CurrentTalker];

			if (is_begin)
            {
                tmp_message_box_ctrl.PlayShake(duration);
            }
            else
            {
                tmp_message_box_ctrl.StopShake();
            }
        }

        public void Pause()
        {
            // Only the current box and the chat overlay are paused. The recording, telephone and
            // skip overlays are not touched.
            messageBoxCtrlList[NovelMode][CurrentTalker].Pause();
            streamingUICtrl.Pause();
        }

        public void Resume()
        {
            messageBoxCtrlList[NovelMode][CurrentTalker].Resume();
            streamingUICtrl.Resume();
        }

        public void SetMessageBoxType(GameDefine.MESSAGE_BOX_TYPE type)
        {
            // SIMPLE selects the SIMPLE mapping and any other type selects TALK.
            var tmp_mode = type == GameDefine.MESSAGE_BOX_TYPE.SIMPLE ? GameDefine.NOVEL_MODE.SIMPLE : GameDefine.NOVEL_MODE.TALK;
            foreach (var tmp_actor in Enum.GetValues(typeof(GameDefine.ACTOR)))
            {
                if ((GameDefine.ACTOR)tmp_actor == GameDefine.ACTOR.NONE)
                {
                    continue;
                }

                // Rewrites GIMMICK's map so that each actor except NONE shares the box that actor
                // has under SIMPLE or TALK. NONE keeps whichever box it already had.
                messageBoxCtrlList[GameDefine.NOVEL_MODE.GIMMICK][(GameDefine.ACTOR)tmp_actor] = messageBoxCtrlList[tmp_mode][(GameDefine.ACTOR)tmp_actor];
            }
        }
    }
}
