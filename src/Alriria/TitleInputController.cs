/*
 * Turns the base controller's up, down and submit input into the callbacks the title menu
 * registers through SetCallBack. The callbacks are null-checked, so input before SetCallBack, or
 * with null arguments, does nothing. Calling SetCallBack again replaces all three.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using System;
using Cymemex;

namespace Alriria
{
    public class TitleInputController : BaseInputController
    {
        Action upSelectedEvent;

        Action downSelectedEvent;

        Action submitEvent;

        /// <summary>
        /// メニュー遷移後に実行できるイベントをセットする
        /// </summary>
        /// <param name="notice_up_selected_event">上入力毎に実行するイベント</param>
        /// <param name="notice_down_selected_event">下入力毎に実行するイベント</param>
        /// <param name="notice_submit">決定入力毎に実行するイベント</param>
        public void SetCallBack(Action notice_up_selected_event, Action notice_down_selected_event, Action notice_submit)
        {
            upSelectedEvent = notice_up_selected_event;
            downSelectedEvent = notice_down_selected_event;
            submitEvent = notice_submit;
        }

        protected override void OnUp()
        {
            upSelectedEvent?.Invoke();
        }

        protected override void OnDown()
        {
            downSelectedEvent?.Invoke();
        }

        protected override void OnSubmit()
        {
            submitEvent?.Invoke();
        }
    }
}
