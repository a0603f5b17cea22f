// Stand-in for Unity's MonoBehaviour: StartCoroutine runs the enumerator through at once, nested
// enumerators included, with one short sleep for each "yield return null" frame.
using System.Collections;
using System.Threading;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        public GameObject gameObject { get; internal set; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator nested)
                {
                    StartCoroutine(nested);
                }
                else if (routine.Current == null)
                {
                    Thread.Sleep(1);
                }
            }

            return new Coroutine();
        }
    }
}
