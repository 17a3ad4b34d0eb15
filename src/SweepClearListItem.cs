/*
 * Clear row shown after the battle rows; it reports a fixed height of 210 for stacking.
 */
using UnityEngine;

public class SweepClearListItem : MonoBehaviour
{
    private float m_fListItemHei = 210;
    public float listItemHei { get { return m_fListItemHei; } set { m_fListItemHei = value; } }
}
