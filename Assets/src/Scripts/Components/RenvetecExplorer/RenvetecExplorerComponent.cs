/*
 * A Unity component with no members of its own.
 */
using UnityEngine;

namespace Assets.Scripts.Components.RenvetecExplorer
{
    public class RenvetecExplorerComponent : MonoBehaviour
    {
    }
}
