/*
 * Serializable settings for one level, edited in Unity's inspector: a boss prefab with its
 * rotation direction and speed scale, a food-piece template, the level ids to unlock when this one
 * is completed, and an ordered array of stage entries. Every field is private and read through a
 * getter, except isUnlocked, which is public and writable.
 */
using System;
using UnityEngine;

namespace LevelsData
{
    [Serializable]
    public class LevelData
    {
        [SerializeField]
        private String name;
        /// <summary>
        /// Public so it can be changed at runtime, unlike the other settings.
        /// </summary>
        public bool isUnlocked;

        [SerializeField]
        private GameObject _bossPrefab;
        [SerializeField]
        private GamePlayManager.Direction _rotatingDirection;
        [SerializeField]
        private float _bossSpeedScale;

        [SerializeField]
        private FoodPieceTemplate _foodPieceTemplate;
        [SerializeField]
        private int[] _unlockingLevelsOnComplete;
        [SerializeField]
        private StageData[] _stageData;


        public GameObject BossPrefab { get { return _bossPrefab; } }
        public GamePlayManager.Direction BossRotatingDirection { get { return _rotatingDirection; } }
        public float BossSpeedScale { get { return _bossSpeedScale; } }
        public FoodPieceTemplate FoodPieceTemplate { get { return _foodPieceTemplate; } }
        /// <summary>
        /// The getter returns the array reference, so callers can change its elements.
        /// </summary>
        public int[] UnlockingLevelsOnComplete { get { return _unlockingLevelsOnComplete; } }
        public StageData[] StageData { get { return _stageData; } }

    }
}
