/*
 * Plays one of the Animation2D components on the same object, chosen by name, and reports whether
 * the last one started is still running.
 */
using UnityEngine;

public class Animation2DManager : MonoBehaviour
{
    Animation2D[] m_AnimationList;
    int m_nCurrentAnimationId = -1;

    // Start is called before the first frame update
    void Start()
    {
        m_AnimationList = GetComponents<Animation2D>();   
    }

    /// <summary>
    /// The first component with a matching name wins; an unknown name starts nothing and leaves the
    /// previous choice in place for IsPlaying.
    /// </summary>
    public void Play(string szAnimationName)
    {
        for (int nIndex = 0; nIndex < m_AnimationList.Length; ++nIndex)
        {
            if (m_AnimationList[nIndex].m_szAnimationName == szAnimationName)
            {
                m_nCurrentAnimationId = nIndex;
                m_AnimationList[nIndex].Play();
                return;
            }
        }
    }

    public bool IsPlaying()
    {
        if (m_nCurrentAnimationId < 0)
            return false;

        return m_AnimationList[m_nCurrentAnimationId].IsPlaying();
    }
}
