// Stand-in for Unity's MonoBehaviour (engine; not rebuilt): coroutines; magic methods are found by reflection.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal bool startPending;

        /// <summary>
        /// Unlike Unity, no overload takes a method name; coroutines start only from an IEnumerator
        /// here.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (gameObject_ == null || !gameObject_.activeInHierarchy || destroyed || gameObject_.isAsset)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) Coroutines.Stop(routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }
    }
}
