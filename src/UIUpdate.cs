/*
 * An empty MonoBehaviour with no fields or methods and no behaviour.
 */
using UnityEngine;

public class UIUpdate : MonoBehaviour
{
}
