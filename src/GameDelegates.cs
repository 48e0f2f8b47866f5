/*
 * Declares callback signatures for cracking, per-frame fill amounts, position queries, coroutine
 * loading and finished scene transitions.
 */
using UnityEngine;
using System.Collections;

public delegate void CrackHandler();

public delegate void FillEveryFrame(float fillAmount);

public delegate Vector3 GetPositionDelegate();

public delegate IEnumerator OnCustomLoading();

public delegate void OnSceneTransitionComplete();
