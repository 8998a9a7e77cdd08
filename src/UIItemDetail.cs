/*
 * Declares an empty MonoBehaviour; attached, it neither stores nor does anything.
 */
using UnityEngine;

public class UIItemDetail : MonoBehaviour
{
}
