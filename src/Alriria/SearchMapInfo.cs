/*
 * Serializable snapshot of the search map state. It holds the map name, the actor being
 * controlled, the list of playable actors, and player and enemy state. Values live in short
 * serialized fields with typed properties over them, and enums are stored as ints. SetFirstData
 * builds a fresh starting state. UpdateData and Apply copy from another snapshot, rounding
 * positions to one decimal place and updating the existing player and enemy objects in place.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alriria
{
    [System.Serializable]
    public class SearchMapInfo
    {
        public List<GameDefine.ACTOR> playableCharaList = new();

        public PlayerCharaInfo playerCharaInfo = new();
        public EnemyCharaInfo enemyCharaInfo = new();

        [SerializeField]
        private string mn; // マップ名
        [SerializeField]
        private int ot; // 操作対象

        public string MapName { get => mn; set => mn = value; }
        /// <summary>
        /// The value is stored as an int and cast back, so any int round-trips unchanged, even one
        /// with no named ACTOR member.
        /// </summary>
        public GameDefine.ACTOR OperatingTarget { get => (GameDefine.ACTOR)ot; set => ot = (int)value; }

        /// <summary>
        /// Adds the first character to playableCharaList without clearing it, so the list should be
        /// empty beforehand. The player and enemy info objects are recreated and reset.
        /// </summary>
        public void SetFirstData(SearchPointController.DestinationAreaData first_map_data, GameDefine.ACTOR first_playable_chara) 
        {
            MapName = first_map_data.destinationMapName;
            OperatingTarget = first_playable_chara;
            playableCharaList.Add(first_playable_chara);

            playerCharaInfo = new();
            playerCharaInfo.Initialize(first_map_data.appearanceDirection);

            enemyCharaInfo = new();
            enemyCharaInfo.Initialize();
        }

        public void UpdateData(string map_name, 
            GameDefine.ACTOR operating_target, 
            List<GameDefine.ACTOR> playable_chara_list, 
            PlayerCharaInfo player_chara_info,
            EnemyCharaInfo enemy_chara_info)
        {
            MapName = map_name;
            OperatingTarget = operating_target;
            // Copies the list so later changes to the source list do not reach this snapshot.
            playableCharaList = new List<GameDefine.ACTOR>(playable_chara_list);
            // Updating in place keeps any outside references to playerCharaInfo and enemyCharaInfo
            // valid.
            playerCharaInfo.UpdateData(player_chara_info);
            enemyCharaInfo.UpdateData(enemy_chara_info);
        }

        public void Apply(SearchMapInfo src_data)
        {
            UpdateData(src_data.MapName, src_data.OperatingTarget, src_data.playableCharaList, src_data.playerCharaInfo, src_data.enemyCharaInfo);
        }
    }

    [System.Serializable]
    public class PlayerCharaInfo
    {
        [SerializeField]
        private float px; // X座標
        [SerializeField]
        private float py; // Y座標
        [SerializeField]
        private int dir; // 向き

        [SerializeField]
        private int ilo; // ライトを出しているかどうか

        public float PosX { get => px; set => px = value; }
        public float PosY { get => py; set => py = value; }

        public GameDefine.SEARCH_CHARA_DIRECTION Direction { get => (GameDefine.SEARCH_CHARA_DIRECTION)dir; set => dir = (int)value; }

        /// <summary>
        /// Stored as 1 or 0. Any other stored value reads as false.
        /// </summary>
        public bool IsLightOn { get => ilo == 1; set => ilo = value ? 1 : 0; }

        public void Initialize(GameDefine.SEARCH_CHARA_DIRECTION direction)
        {
            PosX = 0f;
            PosY = 0f;
            Direction = direction;
            IsLightOn = false;
        }

        public void UpdateData(PlayerCharaInfo src_data)
        {
            // Math.Round works in double with half-to-even rounding, and the result is cast back
            // to float. For example, 12.34f becomes 12.3.
            PosX = (float)System.Math.Round(src_data.PosX, 1);
            PosY = (float)System.Math.Round(src_data.PosY, 1);
            Direction = src_data.Direction;
            IsLightOn = src_data.IsLightOn;
        }
    }

    [System.Serializable]
    public class EnemyCharaInfo
    {
        [SerializeField]
        private int act; // アクター
        [SerializeField]
        private float px; // X座標
        [SerializeField]
        private float py; // Y座標
        [SerializeField]
        private int dir; // 向き
        [SerializeField]
        private int abpi; // 待ち伏せしていた地点
        [SerializeField]
        private bool iczy; // 快感ゾーンによるワープ直後行動中かどうか

        public GameDefine.ACTOR Actor { get => (GameDefine.ACTOR)act; set => act = (int)value; }
        public float PosX { get => px; set => px = value; }
        public float PosY { get => py; set => py = value; }

        public GameDefine.SEARCH_CHARA_DIRECTION Direction { get => (GameDefine.SEARCH_CHARA_DIRECTION)dir; set => dir = (int)value; }

        public int AmBushPointIdx { get => abpi; set => abpi = value; }
        public bool IsCrayMode { get => iczy; set => iczy = value; }

        public void Initialize()
        {
            Actor = GameDefine.ACTOR.NONE;
            PosX = 0f;
            PosY = 0f;
            Direction = GameDefine.SEARCH_CHARA_DIRECTION.LEFT;
            AmBushPointIdx = 0;
            IsCrayMode = false;
        }

        public void UpdateData(EnemyCharaInfo src_data)
        {
            // A null source resets the enemy to the Initialize defaults, including Actor NONE,
            // instead of copying.
            if (src_data == null)
            {
                Initialize();
                return;
            }

            Actor = src_data.Actor;
            PosX = (float)System.Math.Round(src_data.PosX, 1);
            PosY = (float)System.Math.Round(src_data.PosY, 1);
            Direction = src_data.Direction;
            AmBushPointIdx = src_data.AmBushPointIdx;
            IsCrayMode = src_data.IsCrayMode;
        }
    }
}
