/*
 * Keeps one static instance for each type T, which a MonoBehaviour sets through SetStPointer;
 * Instance is null until that happens.
 */
using UnityEngine;

// 一个Mono加上C++风格的单件
public class SimpMonoSingleton<T> : MonoBehaviour {

    private static T m_pSinglet;
    public static T Instance
    {
        get
        {
            return m_pSinglet;
        }
    }
    public void SetStPointer( T pT )
    {
        m_pSinglet = pT;
    }
}
