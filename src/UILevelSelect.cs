/*
 * Has no members; Scene adds it to the level select object for GameController.
 */
using UnityEngine;

public class UILevelSelect : MonoBehaviour
{
}
