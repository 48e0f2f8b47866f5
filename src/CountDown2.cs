/*
 * Plays an animated 3-2-1 countdown on a sprite and destroys its own object at the end. With
 * m_Is3S false it disables the collider, adds a GO step and then notifies the tutorial menu. With
 * m_Is3S true it stops after 1 and resumes the game with PauseImmediatelly(false). Both coroutines
 * run through CoroutineManager under fixed names, which ClearCoroutine uses to remove them.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CountDown2 : MonoBehaviour
{
    public UISprite sprite;

    //是否是3秒完倒数而不是一秒一次完3秒倒数
    public bool         m_Is3S = false;      

	void Start ()
	{
        if (!m_Is3S)
        {
            transform.GetComponent<BoxCollider>().enabled = false;

            CoroutineManager.StartCoroutine(CountDown(), "CountDown");
        }
        else
            CoroutineManager.StartCoroutine(CountDownWithoutGo(), "CountDownWithoutGo");
	}

    /// <summary>
    /// Removes both named coroutines, whichever one Start launched; the object itself is not
    /// destroyed here.
    /// </summary>
    public void ClearCoroutine()
    {
        CoroutineManager.RemoveCoroutine("CountDown");
        CoroutineManager.RemoveCoroutine("CountDownWithoutGo");
    }

    /// <summary>
    /// Each step sets the digit sprite, resizes it to its pixel size, then tweens the scale up to
    /// 1.5 and back to 1. Setting ignoreTimeScale to false ties the tweens to the game's time
    /// scale.
    /// </summary>
    IEnumerator CountDown()
    {
        sprite.spriteName = "Num_3";
        sprite.MakePixelPerfect();
        TweenScale.Begin(gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f)).ignoreTimeScale = false;
        yield return 0.1f;
        TweenScale.Begin(gameObject, 0.1f, new Vector3(1, 1, 1)).ignoreTimeScale = false;
        yield return 0.8f;

        sprite.spriteName = "Num_2";
        sprite.MakePixelPerfect();
        TweenScale.Begin(gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f)).ignoreTimeScale = false;
        yield return 0.1f;
        TweenScale.Begin(gameObject, 0.1f, new Vector3(1, 1, 1)).ignoreTimeScale = false;
        yield return 0.8f;

        sprite.spriteName = "Num_1";
        sprite.MakePixelPerfect();
        TweenScale.Begin(gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f)).ignoreTimeScale = false;
        yield return 0.1f;
        TweenScale.Begin(gameObject, 0.1f, new Vector3(1, 1, 1)).ignoreTimeScale = false;
        yield return 0.8f;

        sprite.spriteName = "Num_GO";
        sprite.MakePixelPerfect();
        TweenScale.Begin(gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f)).ignoreTimeScale = false;
        yield return 0.1f;
        TweenScale.Begin(gameObject, 0.1f, new Vector3(1, 1, 1)).ignoreTimeScale = false;
        yield return 0.8f;

        // The tutorial callback runs before the object is destroyed.
        OnCountDownGoOver();
        Destroy(gameObject);
    }

    /// <summary>
    /// Same three steps as CountDown, with no GO step and no collider change.
    /// </summary>
    IEnumerator CountDownWithoutGo()
    {
        sprite.spriteName = "Num_3";
        sprite.MakePixelPerfect();
        TweenScale.Begin(gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f)).ignoreTimeScale = false;
        yield return 0.1f;
        TweenScale.Begin(gameObject, 0.1f, new Vector3(1, 1, 1)).ignoreTimeScale = false;
        yield return 0.8f;

        sprite.spriteName = "Num_2";
        sprite.MakePixelPerfect();
        TweenScale.Begin(gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f)).ignoreTimeScale = false;
        yield return 0.1f;
        TweenScale.Begin(gameObject, 0.1f, new Vector3(1, 1, 1)).ignoreTimeScale = false;
        yield return 0.8f;

        sprite.spriteName = "Num_1";
        sprite.MakePixelPerfect();
        TweenScale.Begin(gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f)).ignoreTimeScale = false;
        yield return 0.1f;
        TweenScale.Begin(gameObject, 0.1f, new Vector3(1, 1, 1)).ignoreTimeScale = false;
        yield return 0.8f;

        // This path ends by unpausing the game instead of calling the tutorial.
        ssGame.Instance.PauseImmediatelly(false);

        Destroy(gameObject);
    }

    void OnCountDownGoOver()
    {
        MenuTutorialCombo.OnCountDown();
    }
}
