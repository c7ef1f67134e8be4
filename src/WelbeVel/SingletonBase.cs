/*
 * Abstract MonoBehaviour base offering a protected constructor and an empty virtual Awake that
 * subclasses may override.
 */
using UnityEngine;

namespace WelbeVel
{
    public abstract class SingletonBase : MonoBehaviour
    {
        protected SingletonBase()
        {
        }

        protected virtual void Awake()
        {
        }
    }
}
