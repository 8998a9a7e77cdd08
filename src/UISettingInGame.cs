/*
 * Has no members; Scene attaches it to the settings object for GameController.
 */
using UnityEngine;

public class UISettingInGame : MonoBehaviour
{
}
