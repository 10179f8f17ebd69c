/*
 * Declares an empty MonoBehaviour that adds no data or behavior.
 */
using Unity.Behavior.Example;
using UnityEngine;

namespace Unity.Behavior.Example
{
    public class Weapon : MonoBehaviour
    {
    }
}
