/*
 * Makes a Light's range pulse between MinimumRange and MaximumRange forever. Each DOTween tween
 * lasts FadeDuration, and the coroutine waits that long before tweening back the other way.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Candle : MonoBehaviour {

	private Light _CandleLight;

	public float MinimumRange = 3;
	public float MaximumRange = 5;
	public float FadeDuration = 1;

	void Start () {
		_CandleLight = GetComponent<Light>();
		// Starting at the minimum means the first tween grows the light.
		_CandleLight.range = MinimumRange;
		StartCoroutine(CandleRoutine());
	}

	IEnumerator CandleRoutine() {
		while(true) {
			DOTween.To(() => _CandleLight.range , x => _CandleLight.range = x , MaximumRange, FadeDuration);
			yield return new WaitForSeconds(FadeDuration);
			DOTween.To(() => _CandleLight.range , x => _CandleLight.range = x , MinimumRange, FadeDuration);
			yield return new WaitForSeconds(FadeDuration);
		}
	}

}
