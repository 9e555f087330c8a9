/*
 * Serializable settings for one stage of a level: bomb count, speed scale, food prefab and
 * rotation direction, each read through a getter. The name field has no getter and serves only to
 * label entries in the inspector.
 */
using System;
using UnityEngine;

namespace LevelsData
{
    [Serializable]
    public class StageData
    {
        [SerializeField]
        private string name;
        [SerializeField]
        private int _bombsOnStage;
        [SerializeField]
        private float _speedScale;
        [SerializeField]
        private GameObject _foodPrefab;
        [SerializeField]
        private GamePlayManager.Direction _rotatingDirection;

        public GamePlayManager.Direction RotatingDirection { get { return _rotatingDirection; } }
        public int BombOnStage { get { return _bombsOnStage; } }
        /// <summary>
        /// Returns the stored speed scale unchanged.
        /// </summary>
        public float Speed { get { return _speedScale; } }
        public GameObject FoodPrefab { get { return _foodPrefab; } }
    }
}
