using UnityEngine;

/// <summary>
/// Hosts the coroutines of classes that are not behaviours themselves.
/// </summary>
public class MonoBehaviourEmpty : MonoBehaviour
{
}
