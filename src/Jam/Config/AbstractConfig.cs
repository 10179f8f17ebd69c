/*
 * Abstract ScriptableObject base for config assets; only subclasses can construct it.
 */
using UnityEngine;

namespace Jam.Config
{
    public abstract class AbstractConfig : ScriptableObject
    {
        protected AbstractConfig() { }
    }
}
