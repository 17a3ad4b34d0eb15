/*
 * Spins the attached object clockwise in a one-second loop that starts slow and speeds up.
 */
using UnityEngine;

public class LoadingIcon : MonoBehaviour {

   
    float m_fRunTime = 0;
    float m_fAniValue = 0.0f;
    Vector3 m_EndRoateAngle = new Vector3(0, 0, -360);
    Vector3 m_RoateAngle = Vector3.zero;
    bool m_bOne = false;
    float m_fEndTime = 1.0f;
   

    void Update()
    {      
        // The angle eases quadratically: at 0.5 s it is 0.25 × -360 = -90 degrees.
        m_fAniValue = m_fEndTime * m_fRunTime * m_fRunTime;
        m_RoateAngle = m_fAniValue * m_EndRoateAngle;

        this.transform.rotation = Quaternion.Euler(m_RoateAngle);

        m_fRunTime += Time.deltaTime;

        if(m_fEndTime < m_fRunTime)
        {
            m_fRunTime -= m_fEndTime;
        }
    }
}
