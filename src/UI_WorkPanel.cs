/*
 * Declares a panel component with no members, so it does nothing.
 */
using UnityEngine;

public class UI_WorkPanel : MonoBehaviour
{
}
