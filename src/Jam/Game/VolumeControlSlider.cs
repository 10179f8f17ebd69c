/*
 * A Unity component whose Start and Update methods contain no code.
 */
using UnityEngine;

namespace Jam.Game
{
    public class VolumeControlSlider : MonoBehaviour
    {
        void Start()
        {

        }
        void Update()
        {

        }
    }
}
