/*
 * Asset holding the list of level entries, which can be created from the editor's asset menu under
 * the name Levels.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LevelsData
{
    [CreateAssetMenu(fileName = "Levels", menuName = "Levels Data")]
    public class LevelDataStorage: ScriptableObject
    {
        [SerializeField]
        private List<LevelData> _levelData;

        public List<LevelData> LevelData { get { return _levelData; } }
    }
}
