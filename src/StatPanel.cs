/*
 * Holds the name and value labels for one statistics row prefab.
 */
using UnityEngine;

public class StatPanel : MonoBehaviour
{
    public UILabel statName;
    public UILabel statValue;
}
