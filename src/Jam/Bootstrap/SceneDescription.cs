/*
 * Asset that maps a scene id to an Addressables key for the scene and to keys for extra scenes
 * loaded additively alongside it; SceneLoader indexes descriptions by Id and loads the
 * dependencies first.
 */
using System;
using Jam.Enumerators;
using UnityEngine;

namespace Jam.Bootstrap
{
    [CreateAssetMenu(menuName = k_Path, fileName = k_Name)]
    internal sealed class SceneDescription : ScriptableObject
    {
        private const string k_Path = "Jam/Bootstrap/SceneDescription";
        private const string k_Name = "Boostrap_SceneDescription_";

        public EScene Id => _SceneId;
        public string Scene => _SceneKey;
        public string[] Dependencies => _DepependencyKeys;

        [SerializeField] private EScene _SceneId = default;
        [SerializeField] private string _SceneKey = default;
        [SerializeField] private string[] _DepependencyKeys = Array.Empty<string>();
    }
}
