/*
 * Config asset, creatable from the editor Create menu under Jam/Config, holding one serializable
 * data block.
 */
using System;
using UnityEngine;

namespace Jam.Config
{

    [CreateAssetMenu(menuName = k_Path, fileName = k_FileName)]
    public sealed class GlobalConfig : ScriptableObject
    {
        private const string k_Path = 
            "Jam/Config/" + nameof(GlobalConfig);
        private const string k_FileName =
            "SOD_Config~" + nameof(GlobalConfig);

        /// <summary>
        /// Serializable so Unity saves this struct's field inside the asset and shows it in the
        /// Inspector.
        /// </summary>
        [Serializable]
        public struct SomeData
        {
            public int value;
        }

        public SomeData someData;
    }
}
