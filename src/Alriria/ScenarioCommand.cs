/*
 * Defines the parsed scenario command record and the typed views over it. Each subclass's Convert
 * copies entries out of a source BaseCommand's int list and text field into read-only properties,
 * and a private enum serves as the slot map. ScenarioPlayer keeps one instance of each view per
 * command id and calls Convert on it for every occurrence. These properties therefore hold
 * whichever command was converted most recently.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alriria
{
    // コマンドの共通データ
    // コマンド格納時にリストが生成されるので、常時保持していることを再確認
    [System.Serializable]
    public class BaseCommand
    {
        //コマンドごとの識別ID
        public ScriptDefine.COMMAND        commandId;

        // utf変換データ
        public virtual	void	Convert( BaseCommand command ){}

        // 各コマンドから、データ格納用
        public List<int>    intValueList = new List<int>();
        public List<string> strValueList = new List<string>();
        /// <summary>
        /// Free text argument, read by JudgeValuable as the variable label and by ActionChara as
        /// the action name instead of an int slot.
        /// </summary>
        public string textValue		= string.Empty;
    }



    //--------------------------------------------
    // 背景

    // 背景非表示
    public class HideBg : BaseCommand
    {
        private const int DEFAULT_FADE_TIME = 0;

        ///トランジションID
        public	int	TransitionId { get; private set; }
        public GameDefine.IMAGE_TARGET Target { get; private set; }

        ///演出時間
        public float Duration { get; private set; }

        /// <summary>
        /// Needs at least three ints; a shorter list makes the List indexer throw
        /// ArgumentOutOfRangeException. The target cast is unchecked, so any int becomes an
        /// IMAGE_TARGET value.
        /// </summary>
        public override void Convert( BaseCommand command )
        {
            TransitionId    = command.intValueList[(int)VALUE_IDX.TRANSITION_ID];
            Target          = (GameDefine.IMAGE_TARGET)command.intValueList[(int)VALUE_IDX.TARGET];
            // The stored integer is scaled by 0.001, so a slot value of 1500 gives a Duration of
            // 1.5f and 0 gives 0f.
            Duration        = command.intValueList[(int)VALUE_IDX.DURATION] * 0.001f;
        }


        private enum VALUE_IDX
        {
            TRANSITION_ID = 0,
            TARGET ,
            DURATION,
        }
    }

    // 背景揺らし
    public class ShakeBg : BaseCommand
    {
        private const int DEFAULT_FADE_TIME = -1;


        public bool IsOn { get; private set; }
        public GameDefine.IMAGE_TARGET Target { get; private set; }

        ///演出時間
        public float Duration { get; private set; }

        public override void Convert( BaseCommand command )
        {
            // Only exactly 1 turns the shake on; 0, 2 or -1 all give false.
            IsOn       = command.intValueList[(int)VALUE_IDX.IS_ON] == 1;
            Target          = (GameDefine.IMAGE_TARGET)command.intValueList[(int)VALUE_IDX.TARGET];
            Duration        = command.intValueList[(int)VALUE_IDX.DURATION] * 0.001f;
        }

        private enum VALUE_IDX
        {
            IS_ON = 0,
            TARGET,
            DURATION,
        }
    }


    // 背景表示
    public class ShowBg : BaseCommand
    {
        private const int DEFAULT_FADE_TIME = 0;

        ///背景
        public int BgId { get; private set; }

        ///トランジションID
        public int TransitionId { get; private set; }

        public GameDefine.IMAGE_TARGET Target { get; private set; }

        ///演出時間
        public float Duration { get; private set; }

        /// <summary>
        /// Reads four ints in enum order, so the list needs at least four entries; Duration comes
        /// from slot 3 with the same 0.001 scaling as HideBg.
        /// </summary>
        public override void Convert( BaseCommand command )
        {
            BgId            = command.intValueList[(int)VALUE_IDX.BG_ID];
            TransitionId    = command.intValueList[(int)VALUE_IDX.TRANSITION_ID];
            Target          = (GameDefine.IMAGE_TARGET)command.intValueList[(int)VALUE_IDX.TARGET];
            Duration        = command.intValueList[(int)VALUE_IDX.DURATION] * 0.001f;
        }

        private enum VALUE_IDX
        {
            BG_ID = 0,
            TRANSITION_ID,
            TARGET,
            DURATION,
        }
    }
    


    //--------------------------------------------
    // フラグ制御


    // アダルトモードなら飛ぶ
    public class IsAdultMode : BaseCommand
    {
        //移動先.
        public int JumpTargetIdx { get; private set; }

        public override void Convert( BaseCommand command )
        {
            // The value is a command index into the scenario's command list; ScenarioPlayer
            // assigns jump targets of this kind straight to CurrentIdx.
            JumpTargetIdx  = command.intValueList[ (int)VALUE_IDX.TARGET_LABEL ];
        }

        private enum VALUE_IDX
        {
            TARGET_LABEL    = 0,
        }
    }

    // ある料理をしていたら飛ぶ
    public class JudgeOperateChara : BaseCommand
    {
        public GameDefine.ACTOR Actor { get; private set; }

        //移動先.
        public int JumpTargetIdx { get; private set; }

        public override void Convert( BaseCommand command )
        {
            Actor           = (GameDefine.ACTOR)command.intValueList[ (int)VALUE_IDX.ACTOR ];
            JumpTargetIdx   = command.intValueList[ (int)VALUE_IDX.TARGET_LABEL ];
        }


        private enum VALUE_IDX
        {
            ACTOR           = 0,
            TARGET_LABEL,
        }
    }





    //--------------------------------------------
    // 条件分岐


    /// <summary> 評価値による分岐 </summary>
    public class JudgeValuable : BaseCommand
    {
        //評価名.
        public string ValueLabel { get; private set; }

        //比較値.
        public int JudgeValue { get; private set; }

        //移動先.
        public int JumpTargetIdx { get; private set; }

        /// <summary>
        /// The label comes from textValue, yet the ints are read at slots 1 and 2 as the enum
        /// numbers them, so slot 0 is never read and the int list needs three entries.
        /// </summary>
        public override void Convert( BaseCommand command )
        {
            ValueLabel      = command.textValue;
            JudgeValue      = command.intValueList[(int)VALUE_IDX.JUDGE_VALUE];
            JumpTargetIdx   = command.intValueList[(int)VALUE_IDX.TARGET_LABEL];
        }

        private enum VALUE_IDX
        {
            VALUE_LABEL     = 0,
            JUDGE_VALUE,
            TARGET_LABEL,
        }
    }

    /// <summary> 指定先へ移動 </summary>
    public class JumpTo : BaseCommand
    {
        //移動先.
        public int JumpTargetIdx { get; private set; }

        public override void Convert( BaseCommand command )
        {
            JumpTargetIdx  = command.intValueList[ (int)VALUE_IDX.TARGET_LABEL ];
        }

        private enum VALUE_IDX
        {
            TARGET_LABEL    = 0,
        }
    }




    //--------------------------------------------
    // 立ち絵

    /// <summary> 立ち絵アクション </summary>
    public class ActionChara : BaseCommand
    {
        public GameDefine.ACTOR Actor { get; private set; }
        public GameDefine.IMAGE_TARGET Target { get; private set; }
        public string ActionName { get; private set; }

        public override void Convert( BaseCommand command )
        {
            // Only slots 0 and 1 of the int list are read, so the ACTION_NAME slot is not used;
            // the name comes from textValue.
            Actor   = (GameDefine.ACTOR)command.intValueList[(int)VALUE_IDX.ACTOR];
            Target  = (GameDefine.IMAGE_TARGET)command.intValueList[(int)VALUE_IDX.TARGET];
            ActionName = command.textValue;
        }

        private enum VALUE_IDX
        {
            ACTOR       = 0,
            TARGET,
            ACTION_NAME,
        }
    }




}
