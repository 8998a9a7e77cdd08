/*
 * A MonoBehaviour declared with no members, so it does nothing.
 */
using UnityEngine;

public class UISetting : MonoBehaviour
{
}
