/*
 * Quits the application on any frame while Escape is held.
 */
using UnityEngine;

namespace Assets.Assets.Scripts
{
    public class QuitOnEscape : MonoBehaviour
    {
        private void Update()
        {
            // GetKey stays true every frame the key is down, not just the first.
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }
}
