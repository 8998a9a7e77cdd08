/*
 * A MonoBehaviour with no members, so it carries no behaviour.
 */
using UnityEngine;

public class UIBuyDialog : MonoBehaviour
{
}
