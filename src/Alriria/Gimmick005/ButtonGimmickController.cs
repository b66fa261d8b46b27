/*
 * Checks a digit sequence entered through child buttons against the serialized answer, with one
 * lamp per digit. Each submit records the pressed number in the current slot, moves that slot's
 * lamp to show right or wrong, and advances. After the last slot the whole entry is compared and
 * the cursor is disabled. After a one-second pause the gimmick is either cleared, or the lamps and
 * slot index reset for another try.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cymemex.Framework;

namespace Alriria.Gimmick005
{
	public class ButtonGimmickController : MonoBehaviour, IGimmickSelectable
	{
		private float WAITING_TIME_INPUT_COMPLETED = 1.0f;

		[SerializeField]
		private string answer;

		private int inputIdx = 0;
		private int[] inputNoList = null;

		private ButtonController[] buttonControllers = null;
		private LampController[] lampControllers = null;

		private IGimmickController iGimmickController = null;

		private void Awake()
        {
			buttonControllers = GetComponentsInChildren<ButtonController>(true);
			lampControllers = GetComponentsInChildren<LampController>(true);
			// There is one slot per lamp, so the lamp count fixes the code length.
			inputNoList = new int[lampControllers.Length];
		}

		public void Initialize(IGimmickController i_gimmick_controller)
		{
			iGimmickController = i_gimmick_controller;
			inputIdx = 0;

            for (int i = 0; i < buttonControllers.Length; i++)
            {
                // Buttons are numbered in child order, so a button's No equals its index here.
                // OnSubmit relies on that when it looks up buttonControllers[idx].
                buttonControllers[i].Initialize(i, this);
            }

            for (int i = 0; i < lampControllers.Length; i++)
            {
                inputNoList[i] = 0;
                lampControllers[i].Initialize();
            }
        }

		private IEnumerator WaitingForInputCompletedCoroutine(bool is_clear)
        {
			yield return new WaitForSeconds(WAITING_TIME_INPUT_COMPLETED);

            if (is_clear)
            {             
                iGimmickController.Clear();
            }
            else
            {
                inputIdx = 0;
                //ランプ表示を初期化
                for (int j = 0; j < lampControllers.Length; j++)
                {
                    lampControllers[j].SetNormal();
                }

                iGimmickController.EnableCursor();
            }
        }

		public void OnFocus(int idx)
        {
        }

        public void OnFocusOut(int idx)
        {
        }

		public void OnSubmit(int idx)
        {
			inputNoList[inputIdx] = buttonControllers[idx].No;
			char[] answerList = answer.Trim().ToCharArray();
            // The number is compared as a character: with answer "3142", pressing button 3 first
            // gives '3' == '3'. char.Parse needs a one-character string, so this works for numbers
            // 0–9, and the trimmed answer needs one digit per lamp.
            if (answerList[inputIdx] == char.Parse(inputNoList[inputIdx].ToString()))
			{
				lampControllers[inputIdx].SetCorrectAnswer();
			}
			else
			{
				lampControllers[inputIdx].SetIncorrectAcswer();
			}

			if (inputIdx < lampControllers.Length - 1)
			{
				inputIdx++;
			}
			else
			{
				bool flag = true;
				for (int i = 0; i < answerList.Length; i++)
				{
					if (answerList[i] != char.Parse(inputNoList[i].ToString()))
					{
						flag = false;
						break;
					}
				}

				iGimmickController.DisableCursor();
				StartCoroutine(WaitingForInputCompletedCoroutine(flag));
			}
		}
    }
}
